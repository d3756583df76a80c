/*
 * Builds the splash and game scenes in code. Start registers one build action per scene name, then
 * loads the splash. The game build puts the menu and game GUI components on one camera object. The
 * objects that scripts look up by name, such as LocalizationManager and AudioSfxSource, are made
 * on their own. The controller, player data and world picker all point at one WorldsCalcomania
 * whose worlds are built first. Each level is a prefab registered as an asset under its own name,
 * and its picture is registered the same way, so loading by those names finds them.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the engine's scene files would hold for this game: the splash scene and the game scene,
/// with generated content (three worlds of 18 levels, help pages). Textures, skins and clips are
/// blank placeholders named after what they stand for.
/// </summary>
public static class Scenes
{
	public const string Splash = "Splash";
	/// <summary>The name SplashScreenManager loads.</summary>
	public const string Game = "Calcomania - Game";
	public const int PieceSide = 64;

	private static readonly string[] worldNames = { "Garden", "Harbour", "Mountain" };

	/// <summary>Registers both scenes and loads the splash, as the engine does at start.</summary>
	public static void Start(bool freemium)
	{
		Engine.RegisterScene(Splash, BuildSplash);
		// The lambda captures freemium, so every build of the game scene passes the flag given at
		// start on to PlayerData.
		Engine.RegisterScene(Game, () => BuildGame(freemium));
		// LoadScene runs BuildSplash and only then wakes the new components, so each of them sees
		// every field set by the build.
		Engine.LoadScene(Splash);
	}

	private static void BuildSplash()
	{
		GameObject splash = new GameObject("SplashScreen");
		SplashScreenManager manager = splash.AddComponent<SplashScreenManager>();
		manager.splashesSetup = new[] { Blank("splash0", 16, 9), Blank("splash1", 16, 9) };
		manager.blackPixel = Blank("blackPixel");
		splash.AddComponent<StaticGameObject>();
	}

	private static void BuildGame(bool freemium)
	{
		// The worlds are built before any scene object. Their level prefabs come from
		// Engine.Prefab and stay out of the scene's objects, so a later scene load does not
		// destroy them.
		WorldContent[] worlds = { World(0), World(1), World(2) };

		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<AudioSource>();
		EngineGUI engineGUI = camera.AddComponent<EngineGUI>();
		engineGUI.baseScoreText = "Base score: X";
		engineGUI.bonusJokerText = "Joker bonus: X";
		engineGUI.bonusManipText = "Moves bonus: X";
		engineGUI.bonusRot = "Rotations bonus: X";
		engineGUI.bonusTimeText = "Time bonus: X";
		engineGUI.newJokersText = "New jokers: X";
		PickerArea pickerArea = camera.AddComponent<PickerArea>();
		OptionsRollingPanel panel = camera.AddComponent<OptionsRollingPanel>();
		WorldLevelPicker worldLevelPicker = camera.AddComponent<WorldLevelPicker>();
		MainMenu mainMenu = camera.AddComponent<MainMenu>();
		// The ids 0 and 1 follow each language's place in the array.
		mainMenu.languages = new[] { Language(0, "english"), Language(1, "french") };
		camera.AddComponent<ScoringController>();
		PicturesSlider slider = camera.AddComponent<PicturesSlider>();
		// Help pages reuse LevelContent with index -1, set apart from the 0 to 17 of real levels.
		slider.fakeHelpContent = new[] { HelpPage(0), HelpPage(1), HelpPage(2) };
		camera.AddComponent<TutoBehaviour>();

		CalcomaniaController controller = new GameObject("CalcomaniaController").AddComponent<CalcomaniaController>();
		PlayerData playerData = new GameObject("PlayerData").AddComponent<PlayerData>();
		playerData.isFreemium = freemium;
		new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
		new GameObject("AudioSfxSource").AddComponent<AudioSource>();
		new GameObject("Fade").AddComponent<Fade>();
		WorldsCalcomania worldsCalcomania = new GameObject("Worlds").AddComponent<WorldsCalcomania>();
		worldsCalcomania.worldsAssets = worlds;

		controller.mainCamera = camera;
		// The chained assignment gives all three the same instance.
		controller.worldsPrefab = playerData.worldsPrefab = worldLevelPicker.worldsPrefab = worldsCalcomania;
		// This runs after the fields above are set, so only fields still null get placeholders.
		// ScoringController, TutoBehaviour and the objects outside the camera get none.
		foreach (Component c in new Component[] { engineGUI, pickerArea, panel, worldLevelPicker, mainMenu, slider })
			Placeholders(c);
	}

	private static WorldContent World(int w)
	{
		WorldContent world = new WorldContent
		{
			index = w,
			icon = Blank("world" + w + "Icon"),
			background = Blank("world" + w + "Background"),
			audioClip = new AudioClip { name = "world" + w + "Music" },
			levelShortcutInfo = new LevelShortcutInfo[18]
		};
		for (int l = 0; l < 18; l++)
		{
			// Three lines of six by difficulty; two to four pieces.
			string title = worldNames[w] + " " + (l + 1);
			// The picture is registered under the same string as its name, so the finalTexture
			// name stored at the end of the loop finds it again.
			Texture2D picture = Asset("picture_" + w + "_" + l, Blank("picture_" + w + "_" + l));
			GameObject prefab = Engine.Prefab("level_" + w + "_" + l);
			LevelContent level = prefab.AddComponent<LevelContent>();
			level.information = new LevelInformation { title = title, number = l + 1, index = l, finalTexture = picture };
			// Integer division gives difficulty 0 for levels 0 to 5, 1 for 6 to 11 and 2 for 12 to
			// 17.
			level.difficulty = (Difficulty)(l / 6);
			level.timeFactor = 1;
			// For example, world 1 level 4 gives (1 + 4) % 3 = 2, so it has 4 pieces; world 0
			// level 0 has 2.
			level.pieces = new PieceInformation[2 + (w + l) % 3];
			// Piece k starts at 90 * ((k + l + 1) % 4) degrees. In level 0, piece 0 starts at 90
			// and piece 3 at 0.
			for (int k = 0; k < level.pieces.Length; k++)
				level.pieces[k] = new PieceInformation
				{
					texture = Band(prefab.name + "_piece" + k, k, level.pieces.Length),
					thumbnailContent = Blank(prefab.name + "_thumb" + k),
					initialRotation = 90 * ((k + l + 1) % 4),
					index = k
				};
			// The prefab is registered under its own name, which the shortcut stores as
			// prefabName.
			Asset(prefab.name, prefab);
			world.levelShortcutInfo[l] = new LevelShortcutInfo { prefabName = prefab.name, levelName = title, finalTexture = picture.name, difficulty = level.difficulty, index = l };
		}
		return world;
	}

	/// <summary>
	/// Piece k of n is opaque on the k-th of n square rings around the board's centre and clear
	/// elsewhere, so a click picks the piece under it whatever its quarter turn.
	/// </summary>
	private static Texture2D Band(string name, int k, int n)
	{
		Texture2D texture = Blank(name, PieceSide, PieceSide);
		for (int y = 0; y < PieceSide; y++)
			for (int x = 0; x < PieceSide; x++)
			{
				// This is the Chebyshev distance of the pixel centre from the board centre, scaled
				// to just under 1. Pixel (32, 32) gives 0.5 * 2 / 64 ≈ 0.016, so with 3 pieces it
				// falls in ring 0. Pixel (0, 32) gives 31.5 * 2 / 64 ≈ 0.98, and 0.98 * 3 ≈ 2.95
				// falls in ring 2.
				float ring = System.Math.Max(System.Math.Abs(x + 0.5f - PieceSide / 2), System.Math.Abs(y + 0.5f - PieceSide / 2)) * 2 / PieceSide;
				// Because ring stays below 1, ring * n stays below n. Each pixel is therefore
				// opaque in exactly one of the n pieces. Square rings map onto themselves under
				// quarter turns, so a rotation never changes which pixels are opaque.
				texture.SetPixel(x, y, (int)(ring * n) == k ? Color.white : Color.clear);
			}
		return texture;
	}

	private static LevelContent HelpPage(int i)
	{
		GameObject page = Engine.Prefab("help_" + i);
		LevelContent content = page.AddComponent<LevelContent>();
		// The help picture is registered as an asset under the same name as the texture.
		content.information = new LevelInformation { title = "Help " + (i + 1), index = -1, finalTexture = Asset("help_" + i, Blank("help_" + i)) };
		return content;
	}

	private static LanguageInformation Language(int id, string identifier)
	{
		return new LanguageInformation { id = id, identifier = identifier, flagTexture = Blank(identifier + "Flag"), flagTextureSelected = Blank(identifier + "FlagSelected") };
	}

	/// <summary>
	/// The asset is returned so that registering it can wrap its construction inline.
	/// </summary>
	private static T Asset<T>(string path, T asset) where T : Object
	{
		Engine.Register(path, asset);
		return asset;
	}

	/// <summary>
	/// Textures are 1 by 1 unless a size is given; their pixels start as the default Color.
	/// </summary>
	private static Texture2D Blank(string name, int width = 1, int height = 1)
	{
		return new Texture2D(width, height) { name = name };
	}

	/// <summary>Every texture, skin and clip field left empty gets a blank one named after it.</summary>
	private static void Placeholders(Component c)
	{
		// Only public instance fields are looked at. A null field of any other type stays null,
		// and each placeholder takes the field's name as its own.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (f.GetValue(c) == null)
			{
				if (f.FieldType == typeof(Texture2D))
					f.SetValue(c, Blank(f.Name));
				else if (f.FieldType == typeof(GUISkin))
					f.SetValue(c, new GUISkin { name = f.Name });
				else if (f.FieldType == typeof(AudioClip))
					f.SetValue(c, new AudioClip { name = f.Name });
			}
	}
}
