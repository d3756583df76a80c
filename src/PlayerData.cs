/*
 * Keeps the player's progress for the session: chosen world and level, per-world scores and
 * access, jokers, unlocked difficulty steps and the saved language, written to files through
 * EasySave. Awake runs init, publishes the object through GetInstance and keeps it across scene
 * loads. init builds one WorldProgression per world of worldsPrefab, then loads saved files over
 * those defaults. Scores enter through setCurrentLevelScore, which saves only when a level's best
 * rises. Difficulty access is worked out on demand: a step is finished when every level of that
 * difficulty in every world has a nonzero score.
 */
using System;

[System.Serializable]
public class PlayerData : UnityEngine.MonoBehaviour
{
	[NonSerialized]
	private static PlayerData instance;
	private bool dataLoaded;
	private int worldChosen;
	private int levelChosen;
	[NonSerialized]
	private static WorldProgression[] worldProgression;
	private ScoreAchieved currentLevelScore;
	private WorldContent[] worldList;
	private Joker[] jokers;
	private int nbJokers;
	private bool initialized;
	private int lastWonJokers;
	public string savedLanguage = "english";
	public WorldsCalcomania worldsPrefab;
	private int listLength;
	/// <summary>
	/// Indexed by difficulty step. Step 0 starts open, while steps 1 and 2 start locked and are set
	/// by DifficultyStepUnlock or the lockedLevels file.
	/// </summary>
	public bool[] levelUnlocked;
	public bool isFreemium;
	public bool wantsToPlay;

	public virtual string getSavedLanguage()
	{
		return savedLanguage;
	}

	public virtual void Start()
	{
		init();
	}

	public static PlayerData GetInstance()
	{
		return instance;
	}

	public virtual void init()
	{
		if (!initialized)
		{
			levelUnlocked = new bool[3];
			levelUnlocked[0] = true;
			levelUnlocked[1] = false;
			levelUnlocked[2] = false;
			// With no worldsPrefab there are no worlds and no progression entries.
			listLength = (worldsPrefab != null) ? worldsPrefab.worldsAssets.Length : 0;
			worldProgression = new WorldProgression[listLength];
			for (int i = 0; i < listLength; i++)
			{
				worldProgression[i] = new WorldProgression(worldsPrefab.worldsAssets[i].levelShortcutInfo.Length);
			}
			if (worldProgression != null && worldProgression.Length > 0)
			{
				// Only the first world starts accessible; saved worldaccess files may change this
				// in loadProgression.
				worldProgression[0].setAccess(true);
			}
			initialized = true;
			// EasySave's paths and encryption are set before loadProgression reads any file.
			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/melvedor/Shadomania";
			EasySave.osxDataPath = folderPath;
			EasySave.windowsDataPath = folderPath;
			EasySave.encryptionOn = true;
			EasySave.encryptionPassword = "ENCRYPTION_PASSWORD_PLACEHOLDER";
			loadProgression();
		}
	}

	public virtual void reset()
	{
		// Clearing the flag makes init rebuild all defaults and read the saved files again.
		initialized = false;
		init();
	}

	public virtual void Awake()
	{
		init();
		// init runs before instance is set, so during init GetInstance still returns the earlier
		// value, which is null on first load.
		instance = this;
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}

	public virtual void setCurrentLevelScore(ScoreAchieved score)
	{
		WorldProgression wp = worldProgression[worldChosen];
		// Only a strictly higher score counts; matching the best gives no jokers and no save. A
		// new best with 3 achievements adds one joker, and any other new best sets lastWonJokers
		// to 0.
		bool newScore = wp.levelScores[levelChosen].score.achievedLevelScore < score.achievedLevelScore;
		currentLevelScore = score;
		if (newScore)
		{
			wp.levelScores[levelChosen].setScore(score);
			wp.updateScores();
			if (score.achievements == 3)
			{
				updateJokers(1);
			}
			else
			{
				updateJokers(0);
			}
			saveProgression();
		}
		else
		{
			lastWonJokers = 0;
		}
	}

	public virtual void addJokerByVideo(int nb)
	{
		// Unlike updateJokers, this leaves lastWonJokers unchanged and saves nothing.
		nbJokers = nbJokers + nb;
	}

	public virtual void updateJokers(int add)
	{
		nbJokers += add;
		lastWonJokers = add;
	}

	public virtual void updateJokers(string add)
	{
		// The string must be an integer, or int.Parse throws.
		nbJokers += int.Parse(add);
		lastWonJokers = int.Parse(add);
	}

	public virtual Joker takeJoker()
	{
		if (nbJokers <= 0)
		{
			return Joker.Null;
		}
		// Random.value lies between 0 and 1, so scaling by 2.9 and flooring gives 0, 1 or 2. For
		// example, 0.8 gives 2.32, floored to 2, which is ResolvePiece. With an empty picker the
		// 1.9 scale limits r to 0 or 1, so ResolvePiece is never drawn.
		float randomValue = 2.9f;
		if (((PickerArea) ((UnityEngine.GameObject.Find("Main Camera")).GetComponent(typeof(PickerArea)))).getPiecesInPicker().Length == 0)
		{
			randomValue = 1.9f;
		}
		int r = (int) UnityEngine.Mathf.Floor(UnityEngine.Random.value * randomValue);
		Joker joker = default(Joker);
		switch (r)
		{
		case 0:
			joker = Joker.RevealArea;
			break;
		case 1:
			joker = Joker.SignalPiece;
			break;
		case 2:
			joker = Joker.ResolvePiece;
			break;
		}
		nbJokers -= 1;
		// The options file holds two ints: 1 for sound on or 0 for muted, then the joker count.
		// loadProgression accepts it only with exactly two entries.
		EasySave.save(new int[]{((((UnityEngine.AudioSource) (UnityEngine.GameObject.Find("AudioSfxSource")).GetComponent(typeof(UnityEngine.AudioSource))).mute) ? 0 : 1), nbJokers}, "options", EasySave.Mode.Off);
		return joker;
	}

	public virtual void saveProgression()
	{
		EasySave.save(new int[]{((((UnityEngine.AudioSource) (UnityEngine.GameObject.Find("AudioSfxSource")).GetComponent(typeof(UnityEngine.AudioSource))).mute) ? 0 : 1), nbJokers}, "options", EasySave.Mode.Off);
		EasySave.saveString(((LocalizationManager) ((UnityEngine.GameObject.Find("LocalizationManager")).GetComponent(typeof(LocalizationManager)))).chosenLanguage, "language", EasySave.Mode.Off);
		for (int worldNumber = 0; worldNumber < worldProgression.Length; worldNumber++)
		{
			// Each world writes three files suffixed with its number: score with access, level
			// scores, and level achievements, in level order.
			EasySave.save(new int[]{worldProgression[worldNumber].worldScore, (!worldProgression[worldNumber].access) ? 0 : 1}, "worldaccess" + worldNumber, EasySave.Mode.Off);
			int[] scores = new int[worldProgression[worldNumber].levelScores.Length];
			int[] levelAchievements = new int[worldProgression[worldNumber].levelScores.Length];
			for (int levelNumber = 0; levelNumber < worldProgression[worldNumber].levelScores.Length; levelNumber++)
			{
				scores[levelNumber] = worldProgression[worldNumber].levelScores[levelNumber].score.achievedLevelScore;
				levelAchievements[levelNumber] = worldProgression[worldNumber].levelScores[levelNumber].score.achievements;
			}
			EasySave.save(scores, "worldscores" + worldNumber, EasySave.Mode.Off);
			EasySave.save(levelAchievements, "worldachievements" + worldNumber, EasySave.Mode.Off);
		}
	}

	public virtual void loadProgression()
	{
		bool optionsLoaded = false;
		if (EasySave.fileExists("options"))
		{
			int[] jokersData = EasySave.loadIntArray("options");
			if (jokersData != null && jokersData.Length == 2)
			{
				nbJokers = jokersData[1];
				optionsLoaded = true;
			}
		}
		if (EasySave.fileExists("sound"))
		{
			// sound is written by EngineGUI.toggleSoundOn, which mutes both sources.
			int sound = EasySave.loadInt("sound");
			bool b = sound == 1;
			((UnityEngine.AudioSource) (UnityEngine.GameObject.Find("AudioSfxSource")).GetComponent(typeof(UnityEngine.AudioSource))).mute = !b;
			((UnityEngine.AudioSource) (UnityEngine.GameObject.Find("Main Camera")).GetComponent(typeof(UnityEngine.AudioSource))).mute = !b;
			((EngineGUI) ((UnityEngine.GameObject.Find("Main Camera")).GetComponent(typeof(EngineGUI)))).initSound(b);
		}
		// Without a valid options file the joker count resets to 0 and sound starts on, unless the
		// sound file turned it off.
		if (!optionsLoaded)
		{
			jokers = null;
			nbJokers = 0;
			((EngineGUI) ((UnityEngine.GameObject.Find("Main Camera")).GetComponent(typeof(EngineGUI)))).initSound(!EasySave.fileExists("sound") || EasySave.loadInt("sound") == 1);
		}
		if (EasySave.fileExists("language"))
		{
			string tempSavedData = EasySave.loadString("language");
			if (tempSavedData != string.Empty)
			{
				savedLanguage = tempSavedData;
			}
		}
		else
		{
			// Without a saved language, the lower-cased system language name, such as english, is
			// used when a MainMenu language has that identifier. Otherwise savedLanguage keeps its
			// default.
			string tempLang = UnityEngine.Application.systemLanguage.ToString().ToLower();
			var languages = ((MainMenu) ((UnityEngine.GameObject.Find("Main Camera")).GetComponent(typeof(MainMenu)))).languages;
			for (int index = 0; index < languages.Length; index++)
			{
				if (languages[index].identifier == tempLang)
				{
					savedLanguage = tempLang;
					break;
				}
			}
		}
		for (int worldNumber = 0; worldNumber < worldProgression.Length; worldNumber++)
		{
			if (EasySave.fileExists("worldaccess" + worldNumber))
			{
				int[] tempWorldData = EasySave.loadIntArray("worldaccess" + worldNumber);
				if (tempWorldData != null && tempWorldData.Length == 2)
				{
					worldProgression[worldNumber].worldScore = tempWorldData[0];
					worldProgression[worldNumber].access = tempWorldData[1] == 1;
				}
			}
			if (EasySave.fileExists("worldscores" + worldNumber))
			{
				var scores = EasySave.loadIntArray("worldscores" + worldNumber);
				var scoresAchievements = EasySave.loadIntArray("worldachievements" + worldNumber);
				// Entries are copied up to the saved array's length, so both saved arrays must
				// have no more entries than the world has levels.
				for (int levelNumber = 0; levelNumber < scores.Length; levelNumber++)
				{
					worldProgression[worldNumber].levelScores[levelNumber].score.achievedLevelScore = scores[levelNumber];
					worldProgression[worldNumber].levelScores[levelNumber].score.achievements = scoresAchievements[levelNumber];
				}
			}
		}
		if (EasySave.fileExists("lockedLevels"))
		{
			var unlockedLevels = (int[]) EasySave.loadIntArray("lockedLevels");
			// The lockedLevels file must hold at least three entries, one per difficulty step.
			for (int i = 0; i < 3; i++)
			{
				levelUnlocked[i] = unlockedLevels[i] == 1;
			}
		}
		dataLoaded = true;
	}

	public virtual bool isDataLoaded()
	{
		return dataLoaded;
	}

	/// <summary>
	/// Changing world resets the chosen level to the first.
	/// </summary>
	public virtual void setCurrentWorld(int w)
	{
		worldChosen = w;
		levelChosen = 0;
	}

	public virtual int getCurrentWorld()
	{
		return worldChosen;
	}

	public virtual WorldProgression getWorldProgression(int index)
	{
		return worldProgression[index];
	}

	public virtual int getCurrentLevel()
	{
		return levelChosen;
	}

	public virtual void setCurrentLevel(int index)
	{
		levelChosen = index;
	}

	public virtual ScoreAchieved getCurrentLevelScore()
	{
		return currentLevelScore;
	}

	public virtual int getCurrentLevelAchievements()
	{
		return currentLevelScore.achievements;
	}

	public virtual int getScoreLevel(int world, int level)
	{
		return worldProgression[world].levelScores[level].score.achievedLevelScore;
	}

	public virtual int getJokers()
	{
		return nbJokers;
	}

	public virtual int getLastWonJokers()
	{
		return lastWonJokers;
	}

	public virtual int getWorldNumber()
	{
		return listLength;
	}

	public virtual bool hasAccessToDifficultLevel(int world, int level)
	{
		var difficult = worldsPrefab.worldsAssets[world].levelShortcutInfo[level].difficulty;
		return hasAccessToDifficulty((int) difficult);
	}

	public virtual bool hasAccessToDifficulty(int diff)
	{
		// Step 0 is always open. Step n opens when step n-1 is finished or levelUnlocked[n] is
		// set, so step 2 needs every difficulty-1 level scored or its unlock flag.
		return (diff != 0) ? (hasFinishedDifficultyStep(diff - 1) || levelUnlocked[diff]) : true;
	}

	public virtual bool hasFinishedDifficultyStep(int diff)
	{
		int world = 0;
		// One unscored level of that difficulty in any world gives false, while a difficulty no
		// level has counts as finished. Scores are looked up by each entry's own index field.
		while (world < worldProgression.Length)
		{
			var levels = worldsPrefab.worldsAssets[world].levelShortcutInfo;
			for (int i = 0; i < levels.Length; i++)
			{
				var level = levels[i];
				if ((int) level.difficulty == diff)
				{
					if (getScoreLevel(world, level.index) == 0)
					{
						return false;
					}
				}
			}
			world += 1;
		}
		return true;
	}

	public virtual void DifficultyStepUnlock(string diff)
	{
		// Only "1" and "2" change a flag, but the current flags are saved every time, as 1 for
		// unlocked and 0 for locked.
		if (diff == "1")
		{
			levelUnlocked[1] = true;
		}
		else if (diff == "2")
		{
			levelUnlocked[2] = true;
		}
		int[] lockedArray = new int[3];
		for (int i = 0; i < 3; i++)
		{
			lockedArray[i] = (!levelUnlocked[i]) ? 0 : 1;
		}
		EasySave.save(lockedArray, "lockedLevels", EasySave.Mode.Off);
	}

	public virtual UnityScript.Lang.Array getAchievedLevels()
	{
		UnityScript.Lang.Array table = new UnityScript.Lang.Array();
		// Collects the entries of every level scored above zero, in world order and then level
		// order.
		for (int w = 0; w < worldsPrefab.worldsAssets.Length; w++)
		{
			for (int l = 0; l < worldsPrefab.worldsAssets[w].levelShortcutInfo.Length; l++)
			{
				if (getScoreLevel(w, l) > 0)
				{
					table.Push(worldsPrefab.worldsAssets[w].levelShortcutInfo[l]);
				}
			}
		}
		return table;
	}

	public virtual int getWorldIndex(string levelName)
	{
		for (int w = 0; w < worldsPrefab.worldsAssets.Length; w++)
		{
			for (int l = 0; l < worldsPrefab.worldsAssets[w].levelShortcutInfo.Length; l++)
			{
				if (worldsPrefab.worldsAssets[w].levelShortcutInfo[l].levelName == levelName)
				{
					// Returns the world's own index field, not its array position; -1 when no
					// level has that name.
					return worldsPrefab.worldsAssets[w].index;
				}
			}
		}
		return -1;
	}

	public virtual void setTutorialDone(bool b)
	{
		EasySave.saveBool(b, "tutorial", EasySave.Mode.Off);
	}

	public virtual bool isTutorialDone()
	{
		// No tutorial file means the tutorial is not done.
		bool tutorial = EasySave.fileExists("tutorial");
		if (tutorial)
		{
			tutorial = EasySave.loadBool("tutorial");
		}
		return tutorial;
	}

	public virtual void Main()
	{}

	
}
