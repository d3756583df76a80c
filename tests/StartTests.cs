/*
 * Tests of the startup sequence, driven through GameTest helpers. Start launches the game, WaitFor
 * advances frames until a condition holds, and Splash reads the first drawn texture other than
 * blackPixel. They check that the splashes play in order, that the main camera exists only once
 * splash1 is done, that a Conf/Splash.jpg image plays before the built-in splashes, and that a
 * click skips only a fully opaque splash.
 */
using System.IO;
using System.Linq;
using StbImageWriteSharp;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	private static string Splash()
	{
		// Gives null while nothing but blackPixel, or nothing at all, has been drawn.
		return Engine.drawn.Where(d => d.texture != null && d.texture != "blackPixel").Select(d => d.texture).FirstOrDefault();
	}

	[Fact]
	public void SplashesInTurnThenGameSceneAndMenu()
	{
		Start();
		WaitFor(() => Splash() == "splash0");
		Assert.Null(GameObject.Find("Main Camera"));
		WaitFor(() => Splash() == "splash1");
		Frames(1);
		Assert.NotNull(GameObject.Find("Main Camera"));
		WaitFor(() => Find("playButton") != null);
		Assert.Equal("Play", Find("playButton").text);
		Assert.DoesNotContain(Engine.drawn, d => d.texture == "splash1");
	}

	[Fact]
	public void ConfSplashComesFirst()
	{
		Directory.CreateDirectory(Path.Combine(Application.dataPath, "Conf"));
		using (FileStream file = File.Create(Path.Combine(Application.dataPath, "Conf", "Splash.jpg")))
			new ImageWriter().WriteJpg(new byte[8 * 6 * 3], 8, 6, ColorComponents.RedGreenBlue, file, 90);
		Start();
		WaitFor(() => Splash() != null);
		// The Conf image is drawn under its file name without the extension.
		Assert.Equal("Splash", Splash());
		WaitFor(() => Splash() == "splash0");
		WaitFor(() => Splash() == "splash1");
	}

	[Fact]
	public void ClickSkipsOnlyAFullyShownSplash()
	{
		Start();
		WaitFor(() => Splash() == "splash0");
		// This click comes while splash0 is still fading in, so splash0 must stay.
		Click(640, 360);
		WaitFor(() => Engine.drawn.Any(d => d.texture == "splash0" && d.alpha == 1));
		Frames(5);
		Assert.Equal("splash0", Splash());
		// Once splash0 is fully opaque, a click must advance to splash1 within 35 frames.
		Click(640, 360);
		Frames(35);
		Assert.Equal("splash1", Splash());
	}
}
