/*
 * Opens the options panel over a running level with a click at the bottom centre, then checks what
 * each of its buttons leads to: resume, retry, level selection, help and sound.
 */
using Xunit;

public class OptionsPanelTests : GameTest
{
	/// <summary>
	/// With place set, one piece is on the board first, so retry has something to undo.
	/// </summary>
	private void RollUp(bool place = false)
	{
		ToWorlds();
		ToGrid(0);
		ToLevel(0);
		if (place)
			Place();
		Click(640, 660);
		Frames(40);
		Assert.NotNull(Find("resumeButton"));
	}

	[Fact]
	public void RollingUpPausesTheGameAndThePickerRollingDownResumes()
	{
		RollUp();
		Assert.True(Shown("pauseOverlayTexture"));
		Assert.Null(Find("Thumbnails"));
		// A click in the panel's upper area rolls it back down.
		Click(640, 540);
		Frames(40);
		Assert.NotNull(Find("pauseButton"));
		Assert.False(Shown("pauseOverlayTexture"));
		Assert.NotNull(Find("Thumbnails"));
	}

	[Fact]
	public void RetryRestartsTheLevelWithThePanelDown()
	{
		RollUp(true);
		Click("retryButton");
		Frames(40);
		// Retry puts both pieces of level 1 back into the picker.
		Assert.Equal(2, Picker.Length);
		Assert.Empty(Level.getCurrentPlayedPieces());
		Assert.NotNull(Find("pauseButton"));
		Assert.False(Shown("pauseOverlayTexture"));
		Assert.NotNull(Find("Thumbnails"));
	}

	[Fact]
	public void LevelSelectionLeavesForTheWorldPicker()
	{
		RollUp();
		Click("levelSelectionButton");
		WaitFor(() => Find("worldName") != null);
		Assert.Null(Find("jokersButton"));
		ToGrid(0);
		ToLevel(0);
		Assert.NotNull(Find("pauseButton"));
		Assert.False(Shown("pauseOverlayTexture"));
		Assert.NotNull(Find("Thumbnails"));
	}

	[Fact]
	public void HelpOpensOverTheGameAndItsBackButtonReturnsToTheGame()
	{
		RollUp();
		Click("helpButton");
		Frames(2);
		Assert.NotNull(Find("helpTextStyle"));
		Assert.Null(Find("jokersButton"));
		Click("backButton");
		Frames(2);
		Assert.Null(Find("helpTextStyle"));
		Assert.NotNull(Find("jokersButton"));
		Frames(40);
		Assert.NotNull(Find("Thumbnails"));
	}

	[Fact]
	public void TheSoundButtonTurnsSoundOffAndOn()
	{
		RollUp();
		Click("soundOnButton");
		Frames(1);
		Assert.False(Game.getSoundOn());
		Assert.NotNull(Find("soundOffButton"));
		Assert.NotNull(Find("resumeButton"));
		Click("soundOffButton");
		// Turning sound back on takes effect within the click, without an extra frame.
		Assert.True(Game.getSoundOn());
	}
}
