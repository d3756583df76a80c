/*
 * Walks the slider pages used by help and the gallery. Help has one page per entry, the gallery
 * one page per scored level, and each screen hides the arrow that has no page behind it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SliderTests : GameTest
{
	[Fact]
	public void HelpHasOnePagePerEntryWithItsTextAndMovesBothWays()
	{
		ToMenu();
		Click("helpButton");
		Frames(1);
		// Three help pages are drawn, and the first page has no previous arrow.
		Assert.Equal(3, Engine.drawn.Count(d => d.texture != null && d.texture.StartsWith("help_")));
		Assert.Equal("Tap a piece in the picker on the right to put it on the board.", Find("helpTextStyle").text);
		Assert.Null(Find("worldPrev"));
		Click("worldNext");
		// Each slide is given 61 frames, after which the centred page sits at x 0.
		Frames(61);
		Assert.Equal(Texts.GetText("HELP_1"), Find("helpTextStyle").text);
		Assert.Equal(0, (int)Engine.drawn.First(d => d.texture == "help_1").rect.x);
		Click("worldNext");
		Frames(61);
		Assert.Equal(Texts.GetText("HELP_2"), Find("helpTextStyle").text);
		// The last page has no next arrow.
		Assert.Null(Find("worldNext"));
		Click("worldPrev");
		Frames(61);
		Assert.Equal(Texts.GetText("HELP_1"), Find("helpTextStyle").text);
	}

	[Fact]
	public void TheGalleryShowsTheAchievedLevelsOrSaysItIsEmpty()
	{
		ToMenu();
		Click("galleryButton");
		Frames(1);
		Assert.Equal("Finish a level to see its picture here.", Find("emptyGalleryStyle").text);
		Click("backButton");
		WaitFor(() => Find("playButton") != null);

		// Two scored levels in different worlds each become a gallery page, with its world and
		// level names.
		Score(0, 0, 0);
		Score(1, 3, 3);
		Click("galleryButton");
		Frames(1);
		Assert.Null(Find("emptyGalleryStyle"));
		Assert.True(Shown("picture_0_0") && Shown("picture_1_3"));
		Assert.Equal("Flowers and leaves", Find("miniWorldName").text);
		Assert.Equal("Level 1 : Garden 1", Find("miniSubName").text);
		Click("worldNext");
		Frames(61);
		Assert.Equal("Boats and waves", Find("miniWorldName").text);
		Assert.Equal("Level 4 : Harbour 4", Find("miniSubName").text);
		// Browsing the gallery does not create the level object behind a picture.
		Assert.Null(GameObject.Find("level_0_0(Clone)"));
		// Tapping the picture beside the centred one slides to it and opens nothing.
		Click(100, Engine.drawn.Last(d => d.texture == "picture_0_0").centre.y);
		Frames(61);
		Assert.Equal("Level 1 : Garden 1", Find("miniSubName").text);
		Assert.False(Shown("blackTexture"));
	}

	[Fact]
	public void TheFullScreenViewSavesThePictureAndHandsItToThePhotoGallery()
	{
		ToMenu();
		Score(0, 0, 0);
		Click("galleryButton");
		Frames(1);
		Click("voidSkin");
		// A tap on the centred picture opens the full-screen view over a black background.
		Frames(35);
		Drawn picture = Engine.drawn.Last(d => d.texture == "picture_0_0");
		Assert.True(Shown("blackTexture"));
		// Zoomed from its place in the slider (389 px) towards 95% of the screen height.
		Assert.InRange(picture.rect.width, 650, 684);
		Assert.Equal(640, picture.centre.x, 0.5);
		Click("recButton");
		string file = Path.Combine(save, "Garden_1.png");
		Assert.True(File.Exists(file));
		// The saved file starts with the PNG signature, and the same bytes are written into the
		// Gallery folder.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file).Take(4));
		Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(save, "Gallery", "Garden_1.png")));
		// After saving, the full-screen view closes within 16 frames.
		Frames(16);
		Assert.False(Shown("blackTexture"));
		Assert.NotNull(Find("miniSubName"));
	}
}
