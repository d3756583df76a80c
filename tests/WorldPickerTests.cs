/*
 * Tests of the world picker reached through ToWorlds. The arrows step through three worlds and are
 * hidden at the first and last. A click at the centre opens the level grid only if that world's
 * progression grants access. A tap on the neighbouring world only scrolls to it, and Back returns
 * to the menu. Waits of 40 or 60 frames let the scroll and scene changes finish.
 */
using Xunit;

public class WorldPickerTests : GameTest
{
	[Fact]
	public void ArrowsMoveBetweenWorldsWithinTheFirstAndLast()
	{
		ToWorlds();
		Assert.Equal("The Garden", Find("worldName").text);
		Assert.Null(Find("worldPrev"));
		Click("worldNext");
		Frames(40);
		Assert.Equal("The Harbour", Find("worldName").text);
		Click("worldNext");
		Frames(40);
		Assert.Equal("The Mountain", Find("worldName").text);
		Assert.Null(Find("worldNext"));
		Click("worldPrev");
		Frames(40);
		Assert.Equal("The Harbour", Find("worldName").text);
		// The score line shows the centred world's level count, 0 of 18 here.
		Assert.Equal("Levels : 0 / 18", Find("score").text);
	}

	[Fact]
	public void TheCentredWorldOpensItsGridAndAWorldWithoutAccessOpensNothing()
	{
		ToWorlds();
		// Removing access must show forbiddenTexture on the next frame and block the click.
		Player.getWorldProgression(0).setAccess(false);
		Frames(1);
		Assert.True(Shown("forbiddenTexture"));
		Click(640, 288);
		Frames(60);
		Assert.Null(Find("levelStyle"));

		Player.getWorldProgression(0).setAccess(true);
		Frames(1);
		Assert.False(Shown("forbiddenTexture"));
		Click(640, 288);
		Frames(60);
		Assert.NotNull(Find("levelStyle"));
		Assert.True(Shown("world0Background"));
	}

	[Fact]
	public void TappingTheNextWorldOnlyScrollsToIt()
	{
		ToWorlds();
		// Aims 50 px beyond the centre, shifted by voidSkin's x, so it lands on the next world.
		Click(Find("voidSkin").rect.x + 640 + 50, 288);
		Frames(60);
		Assert.Equal("The Harbour", Find("worldName").text);
		Assert.Null(Find("levelStyle"));
	}

	[Fact]
	public void BackReturnsToTheMenu()
	{
		ToWorlds();
		Click("backButton");
		WaitFor(() => Find("playButton") != null);
		// One more frame lets the picker's elements be removed after the menu appears.
		Frames(1);
		Assert.Null(Find("worldName"));
	}
}
