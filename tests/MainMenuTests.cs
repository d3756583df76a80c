/*
 * Covers the main menu's play, help and gallery buttons, and how each screen they open returns
 * through its back button.
 */
using Xunit;

public class MainMenuTests : GameTest
{
	[Fact]
	public void PlayBeforeTheTutorialShowsHelpThenTheWorldPicker()
	{
		ToMenu();
		Click("playButton");
		Frames(5);
		Assert.Null(Find("playButton"));
		Assert.Equal(Texts.GetText("HELP_0"), Find("helpTextStyle").text);
		// The help shown before the first game does not yet mark the tutorial done. Leaving it
		// with back does, and goes on to the world picker.
		Assert.False(Player.isTutorialDone());
		Click("backButton");
		WaitFor(() => Find("worldName") != null);
		Assert.Null(Find("helpTextStyle"));
		Assert.True(Player.isTutorialDone());
	}

	[Fact]
	public void PlayAfterTheTutorialOpensTheWorldPicker()
	{
		ToMenu();
		Player.setTutorialDone(true);
		Click("playButton");
		Frames(2);
		Assert.Null(Find("helpTextStyle"));
		Assert.NotNull(Find("worldName"));
	}

	[Theory]
	[InlineData("helpButton", "helpTextStyle")]
	[InlineData("galleryButton", "emptyGalleryStyle")]
	public void HelpAndGalleryOpenAndReturnToTheMenu(string button, string content)
	{
		ToMenu();
		Click(button);
		Frames(2);
		Assert.NotNull(Find(content));
		Assert.Null(Find("playButton"));
		Click("backButton");
		WaitFor(() => Find("playButton") != null);
		Assert.Null(Find(content));
		// Back from help or the gallery returns to the menu and does not open the world picker.
		Assert.Null(Find("worldName"));
	}
}
