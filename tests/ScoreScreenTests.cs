/*
 * Solves levels through to the score screen and checks where its buttons lead: retry, world
 * choice, main menu and next level, for both the full and free editions. The next level can be the
 * following level, the next world's picker or a level opened by an unlocked step.
 */
using UnityEngine;
using Xunit;

public class ScoreScreenTests : GameTest
{
	[Fact]
	public void RetryLevelSelectionAndMainMenu()
	{
		ToWorlds();
		ToGrid(0);
		ToLevel(0);
		Solve();
		Click("retryButton");
		Frames(1);
		Assert.False(Level.isLevelCleared());
		Assert.Equal(2, Picker.Length);
		Assert.Equal("Level 1 : Garden 1", Find("LevelTitle").text);

		Solve();
		Click("worldChooseButton");
		WaitFor(() => Find("worldName") != null);
		Assert.Null(Find("jokersButton"));

		ToGrid(0);
		ToLevel(0);
		Solve();
		Click("mainScreenButton");
		WaitFor(() => Find("playButton") != null);
		Assert.Null(Find("jokersButton"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void NextLevelLoadsTheFollowingLevel(bool freemium)
	{
		ToWorlds(freemium);
		ToGrid(0);
		ToLevel(0);
		Solve();
		// A point of the button that the next level's third thumbnail also covers.
		Drawn next = Find("nextLevelButton");
		Click(next.rect.x + 100, next.rect.y + 100);
		Frames(30);
		Assert.Equal("Level 2 : Garden 2", Find("LevelTitle").text);
		Assert.Equal(Level.getPieces().Length, Picker.Length);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AfterTheLastOpenLevelOfALineTheNextWorldsPickerOpens(bool freemium)
	{
		ToWorlds(freemium);
		Score(0, 0, 4);
		ToGrid(0);
		// With levels 0–4 scored, level 6 is the last open level of its line, so the next button
		// leaves for the next world's picker rather than level 7.
		ToLevel(5);
		Solve();
		Click("nextLevelButton");
		Frames(1);
		Assert.Null(Find("LevelTitle"));
		Assert.Equal("The Harbour", Find("worldName").text);
	}

	[Fact]
	public void AFinishedStepSendsTheFullEditionToTheNextWorld()
	{
		ToWorlds();
		// Scoring levels 0–5 in all three worlds completes the first step.
		for (int world = 0; world < 3; world++)
			Score(world, 0, 5);
		ToGrid(0);
		ToLevel(2);
		Solve();
		Click("nextLevelButton");
		Frames(1);
		Assert.Equal("The Harbour", Find("worldName").text);
	}

	[Fact]
	public void AnUnlockedBlockLetsTheFreeEditionGoOnToItsFirstLevel()
	{
		ToWorlds(true);
		// Unlocking step 1 opens level 7 for the free edition, so the next button goes on to it.
		Player.DifficultyStepUnlock("1");
		Score(0, 0, 4);
		ToGrid(0);
		ToLevel(5);
		Solve();
		Click("nextLevelButton");
		Frames(1);
		Assert.Equal("Level 7 : Garden 7", Find("LevelTitle").text);
	}
}
