using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's statics are global, as in the engine: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class DrawnExtensions
{
	extension(Drawn control)
	{
		public Vector2 centre => new Vector2(control.rect.x + control.rect.width / 2, control.rect.y + control.rect.height / 2);
	}
}

/// <summary>
/// Drives the scenes the start builds, from a fresh engine and a save folder of the test's own.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string save = Directory.CreateTempSubdirectory("game-test").FullName;
	private readonly CultureInfo culture = CultureInfo.CurrentUICulture;

	protected GameTest()
	{
		Application.persistentDataPath = save;
		Application.dataPath = Path.Combine(save, "data");
		InAppStore.answerPaid = false;
		RewardedVideo.answerCompleted = false;
	}

	public void Dispose()
	{
		CultureInfo.CurrentUICulture = culture;
		Directory.Delete(save, true);
	}

	protected static PlayerData Player => PlayerData.GetInstance();
	protected static GameObject Camera => GameObject.Find("Main Camera");
	protected static EngineGUI Game => Camera.GetComponent<EngineGUI>();
	protected static LevelContent Level => GameObject.Find("CalcomaniaController").GetComponent<CalcomaniaController>().getLevelContent();
	protected static PieceInformation[] Picker => Camera.GetComponent<PickerArea>().getPiecesInPicker();
	protected static LocalizationManager Texts => GameObject.Find("LocalizationManager").GetComponent<LocalizationManager>();

	/// <summary>A start of the game on this test's save folder, as far as the splash.</summary>
	protected void Start(bool freemium = false, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		Engine.Reset();
		Application.platform = platform;
		Scenes.Start(freemium);
	}

	protected static void Frames(int count)
	{
		Engine.Frames(count);
	}

	protected static Drawn Find(string style)
	{
		return Engine.drawn.FirstOrDefault(d => d.style == style);
	}

	protected static bool Shown(string texture)
	{
		return Engine.drawn.Any(d => d.texture == texture);
	}

	protected static void Click(float x, float y)
	{
		Engine.Press(x, y);
		Engine.Frame();
		Engine.Release();
		Engine.Frame();
	}

	/// <summary>Clicks the centre of the control drawn first with that style.</summary>
	protected static void Click(string style)
	{
		Drawn control = Find(style);
		Assert.True(control != null, style + " is not drawn");
		Click(control.centre.x, control.centre.y);
	}

	protected static void Key()
	{
		Engine.Escape();
		Engine.Frame();
	}

	protected static void WaitFor(Func<bool> condition, int frames = 600)
	{
		for (int i = 0; i < frames; i++)
		{
			if (condition())
				return;
			Engine.Frame();
		}
		Assert.True(condition(), "still waiting after " + frames + " frames");
	}

	/// <summary>From the start to the main menu, its buttons fully shown.</summary>
	protected void ToMenu(bool freemium = false, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		Start(freemium, platform);
		WaitFor(() => Find("playButton")?.alpha == 1);
	}

	/// <summary>From the start through the menu to the world picker, the tutorial done.</summary>
	protected void ToWorlds(bool freemium = false, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		ToMenu(freemium, platform);
		Player.setTutorialDone(true);
		Click("playButton");
		WaitFor(() => Find("worldName") != null && Find("backButton").alpha == 1);
	}

	/// <summary>Centres the world with the arrows and opens its level grid.</summary>
	protected static void ToGrid(int world)
	{
		for (int w = 0; w < world; w++)
		{
			Click("worldNext");
			Frames(40);
		}
		Click(640, 288);
		WaitFor(() => Find("levelStyle") != null && Find("backButton").alpha == 1);
	}

	/// <summary>Picks the level on the open grid and waits for the game.</summary>
	protected static void ToLevel(int level)
	{
		Drawn button = Engine.drawn.First(d => d.style == "levelStyle" && d.text == (level + 1).ToString());
		Click(button.centre.x, button.centre.y);
		WaitFor(() => Find("Thumbnails") != null && Find("jokersButton").alpha == 1);
	}

	/// <summary>Taps the first thumbnail of the picker and waits until its piece is on the board.</summary>
	protected static PieceInformation Place()
	{
		PieceInformation piece = Picker[0];
		Click("Thumbnails");
		WaitFor(() => Level.getCurrentPlayedPieces().Contains(piece));
		Frames(1);
		return piece;
	}

	/// <summary>Gives levels from..to of a world a score, as a finished level does.</summary>
	protected static void Score(int world, int from, int to, int score = 50)
	{
		for (int level = from; level <= to; level++)
		{
			Player.setCurrentWorld(world);
			Player.setCurrentLevel(level);
			Player.setCurrentLevelScore(new ScoreAchieved(0, 0, 0, 0, 100, 0, 0, 0, 0, score));
		}
		Player.setCurrentWorld(0);
	}

	protected static void Rotate(int times)
	{
		for (int i = 0; i < times; i++)
			Click("RotateButton");
	}

	/// <summary>Places every piece and turns each to its correct rotation, then waits for the score screen.</summary>
	protected static void Solve()
	{
		while (Picker.Length > 0)
		{
			PieceInformation piece = Place();
			Rotate((int)((360 - piece.newRotation % 360) / 90) % 4);
		}
		WaitFor(() => Engine.drawn.Count(d => d.texture == "starTexture" || d.texture == "starTextureEmpty") == 3, 900);
	}
}
