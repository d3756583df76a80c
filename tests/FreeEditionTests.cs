using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FreeEditionTests : GameTest
{
	private static void ScoreFirstBlocks()
	{
		// Every easy and medium level scored, so only the free edition's blocks keep lines locked.
		for (int world = 0; world < 3; world++)
			Score(world, 0, 11);
	}

	private static int OpenLevels()
	{
		// Only playable levels are drawn as buttons in this style; held ones are boxes, as the
		// checks on levels 13 and 7 show.
		return Engine.drawn.Count(d => d.style == "levelStyle" && d.kind == "Button");
	}

	[Fact]
	public void BlocksStayLockedWhenTheStoreAnswersUnpaid()
	{
		// true gives the free edition, which these tests need for its unlock blocks and video
		// button.
		ToWorlds(true);
		ScoreFirstBlocks();
		ToGrid(0);
		// Everything is scored, so the levels that stay closed are held only by the unpaid blocks.
		Assert.Equal(6, OpenLevels());
		Assert.Equal(2, Engine.drawn.Count(d => d.style == "UnlockLevels"));
		Assert.Equal("Unlock these six levels.", Find("levelAccessStyle").text);
		Click("UnlockLevels");
		Frames(1);
		Assert.Equal(6, OpenLevels());
		Assert.False(File.Exists(Path.Combine(save, "lockedLevels")));
	}

	[Fact]
	public void APaidAnswerUnlocksThatLineAndSavesIt()
	{
		ToWorlds(true);
		ScoreFirstBlocks();
		ToGrid(0);
		InAppStore.answerPaid = true;
		Click(Engine.drawn.Last(d => d.style == "UnlockLevels").centre.x, Engine.drawn.Last(d => d.style == "UnlockLevels").centre.y);
		Frames(1);
		Assert.Equal(new[] { true, false, true }, Player.levelUnlocked);
		// The file holds levelUnlocked as comma-separated 1 and 0 in the same order: { true,
		// false, true } gives "1,0,1".
		Assert.Equal("1,0,1", File.ReadAllText(Path.Combine(save, "lockedLevels")));
		// Level 13 opens, its line's next levels wait for its score; level 7 waits for its own block.
		Assert.Equal(7, OpenLevels());
		Assert.Equal("Button", Engine.drawn.First(d => d.style == "levelStyle" && d.text == "13").kind);
		Assert.Equal("Box", Engine.drawn.First(d => d.style == "levelStyle" && d.text == "7").kind);
	}

	[Fact]
	public void TheVideoButtonGivesAJokerOnlyForACompletedVideo()
	{
		ToWorlds(true);
		ToGrid(0);
		ToLevel(0);
		Click("addJokersButton");
		Assert.Equal(0, Player.getJokers());
		RewardedVideo.answerCompleted = true;
		Click("addJokersButton");
		Assert.Equal(1, Player.getJokers());
		// A frame passes before the label is read, so it can show the count the click set.
		Frames(1);
		Assert.Equal("X 1", Find("jokersText").text);
	}

	[Fact]
	public void TheFullEditionHasNoVideoButton()
	{
		// Without true, this is the full edition.
		ToWorlds();
		ToGrid(0);
		ToLevel(0);
		Assert.Null(Find("addJokersButton"));
	}
}
