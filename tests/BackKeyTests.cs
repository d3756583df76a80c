using UnityEngine;
using Xunit;

public class BackKeyTests : GameTest
{
	[Fact]
	public void OnTheGridItReturnsToTheWorlds()
	{
		// Android is chosen because the last test shows that other platforms ignore the back key.
		ToWorlds(platform: RuntimePlatform.Android);
		ToGrid(0);
		Key();
		WaitFor(() => Find("worldName") != null);
		Frames(30);
		Assert.Null(Find("levelStyle"));
	}

	[Fact]
	public void OnTheWorldPickerItReturnsToTheMenuLeavingTheGamesPanelAsItWas()
	{
		ToWorlds(platform: RuntimePlatform.Android);
		Key();
		WaitFor(() => Find("playButton") != null);
		Click("playButton");
		// Waits until the back button draws at full alpha before opening the grid.
		WaitFor(() => Find("worldName") != null && Find("backButton").alpha == 1);
		ToGrid(0);
		ToLevel(0);
		Assert.NotNull(Find("pauseButton"));
	}

	[Fact]
	public void InTheGameItRollsThePanelUpThenLeavesForLevelSelection()
	{
		ToWorlds(platform: RuntimePlatform.Android);
		ToGrid(0);
		ToLevel(0);
		Key();
		Frames(40);
		// The first press pauses: the resume button and the overlay show over the level.
		Assert.NotNull(Find("resumeButton"));
		Assert.True(Shown("pauseOverlayTexture"));
		Key();
		WaitFor(() => Find("worldName") != null);
		// The jokers button is gone right after the second press, before the grid has settled.
		Assert.Null(Find("jokersButton"));
		Frames(60);
		Assert.NotNull(Find("worldName"));
	}

	[Fact]
	public void OnHelpOverTheGameItReturnsToTheGame()
	{
		ToWorlds(platform: RuntimePlatform.Android);
		ToGrid(0);
		ToLevel(0);
		Key();
		Frames(40);
		Click("helpButton");
		Frames(2);
		// Back from help goes to the paused game, not to the worlds.
		Key();
		Frames(2);
		Assert.Null(Find("helpTextStyle"));
		Assert.NotNull(Find("jokersButton"));
		Assert.NotNull(Find("resumeButton"));
		Assert.Null(Find("worldName"));
	}

	[Fact]
	public void OnTheSliderItReturnsToTheMenu()
	{
		ToMenu(platform: RuntimePlatform.Android);
		Click("helpButton");
		Frames(2);
		Key();
		WaitFor(() => Find("playButton") != null);
		Assert.Null(Find("helpTextStyle"));
	}

	[Fact]
	public void OnOtherPlatformsItDoesNothing()
	{
		ToWorlds();
		Key();
		Frames(60);
		Assert.NotNull(Find("worldName"));
	}
}
