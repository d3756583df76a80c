/*
 * Checks the stored progress: scores, stars, world access, jokers, unlocked difficulty steps and
 * the language are saved, a restart reads them back, and a difficulty step opens once the step
 * below is scored in every world or when it is unlocked.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
	[Fact]
	public void ProgressSurvivesARestart()
	{
		ToWorlds();
		// World 2 is closed, a level is scored in worlds 0 and 1, step 2 is unlocked and French is
		// chosen, then everything is saved and the game started again.
		Player.getWorldProgression(2).setAccess(false);
		Score(0, 0, 0, 100);
		Score(1, 4, 4);
		Player.DifficultyStepUnlock("2");
		Player.savedLanguage = "french";
		Texts.setCurrentLanguage(Camera.GetComponent<MainMenu>().getLanguage("french"));
		Player.saveProgression();

		ToMenu();
		Assert.Equal("Jouer", Find("playButton").text);
		Assert.True(Player.isTutorialDone());
		// 100 of 100 gives three stars, while the default 50 of 100 gives one.
		Assert.Equal((100, 3), (Player.getScoreLevel(0, 0), Player.getWorldProgression(0).levelScores[0].score.achievements));
		Assert.Equal((50, 1), (Player.getScoreLevel(1, 4), Player.getWorldProgression(1).levelScores[4].score.achievements));
		Assert.Equal(100, Player.getWorldProgression(0).worldScore);
		Assert.False(Player.getWorldProgression(2).hasAccess());
		Assert.True(Player.getWorldProgression(1).hasAccess());
		// The joker comes from the full score on level 0 of world 0.
		Assert.Equal(1, Player.getJokers());
		Assert.Equal(new[] { true, false, true }, Player.levelUnlocked);
		Assert.Equal(2, Player.getAchievedLevels().length);
	}

	[Fact]
	public void AStepOpensWhenTheStepBelowIsScoredEverywhereOrWhenUnlocked()
	{
		ToWorlds();
		Score(0, 0, 5);
		Score(1, 0, 5);
		Score(2, 0, 4);
		// Levels 0–5 of world 2 are not all scored yet, so step 1 and level 6 stay closed and the
		// grid shows two access messages.
		Assert.False(Player.hasAccessToDifficulty(1));
		Assert.False(Player.hasAccessToDifficultLevel(0, 6));
		ToGrid(0);
		Assert.Equal(2, Engine.drawn.Count(d => d.style == "levelAccessStyle"));

		Score(2, 5, 5);
		Assert.True(Player.hasAccessToDifficulty(1));
		Assert.True(Player.hasAccessToDifficultLevel(0, 6));
		Assert.False(Player.hasAccessToDifficulty(2));
		Frames(1);
		Assert.Equal("Score every medium level of every world to open these levels.", Find("levelAccessStyle").text);
		Assert.Equal("Button", Engine.drawn.First(d => d.style == "levelStyle" && d.text == "7").kind);

		Player.DifficultyStepUnlock("2");
		Assert.True(Player.hasAccessToDifficulty(2));
		Frames(1);
		Assert.Null(Find("levelAccessStyle"));
		// The unlock is written as one value per step.
		Assert.Equal("1,0,1", File.ReadAllText(Path.Combine(save, "lockedLevels")));
	}
}
