/*
 * Checks how the text language is chosen: picked from the flags that the menu's language button
 * shows, saved for the next start, or, with nothing saved, taken from the system UI culture when
 * the menu offers it.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class LanguageTests : GameTest
{
	[Fact]
	public void APickFromTheMenuChangesTheTextsAndIsUsedAtTheNextStart()
	{
		ToMenu();
		Assert.Equal("Level", Texts.GetText("LEVEL"));
		Click("languageButton");
		Frames(1);
		// The language panel replaces the menu buttons, and the selected flag shows the current
		// language.
		Assert.Null(Find("playButton"));
		Assert.True(Shown("englishFlagSelected") && Shown("frenchFlag"));
		Drawn french = Engine.drawn.First(d => d.texture == "frenchFlag");
		Click(french.centre.x, french.centre.y);
		Frames(1);
		Assert.Equal("Jouer", Find("playButton").text);
		Assert.Equal("Niveau", Texts.GetText("LEVEL"));

		// A second start on the same save folder, which keeps the French pick.
		ToMenu();
		Assert.Equal("Jouer", Find("playButton").text);
		Click("languageButton");
		Frames(1);
		Assert.True(Shown("frenchFlagSelected") && Shown("englishFlag"));
	}

	[Theory]
	[InlineData("fr-FR", "Jouer")]
	[InlineData("de-DE", "Play")]
	public void WithNothingSavedTheSystemLanguageIsUsedWhenTheMenuListsIt(string culture, string play)
	{
		// German is not offered, so the menu stays in English. The base class restores the culture
		// after each test.
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		ToMenu();
		Assert.Equal(play, Find("playButton").text);
	}
}
