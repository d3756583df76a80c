/// <summary>
/// Loads the playable level prefab and decides where play goes after a level ends. Start caches the
/// PlayerData singleton. gatherData then reads the chosen world and level from it, destroys the
/// previous LevelContent instance and instantiates the new one. Start must therefore run before
/// gatherData for the saved choice to be used. moveToNextLevel either advances PlayerData's level
/// and reloads through gatherData, or picks another world and switches the main camera from the
/// game view to the world and level picker. The two drag flags are only stored here, for other
/// components to read and set.
/// </summary>
[System.Serializable]
public class CalcomaniaController : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject mainCamera;
	private bool hasNewLevel = true;
	private bool draggingThumb;
	private bool draggingPiece;
	/// <summary>
	/// -1 means no level has been loaded yet, so the first setLevel call with any index of 0 or
	/// more reports a change.
	/// </summary>
	private int currentLevelIndex = -1;
	private int currentWorldIndex;
	private WorldContent currentWorld;
	private LevelContent currentLevel;
	public WorldsCalcomania worldsPrefab;
	private PlayerData playerData;
	private int listLength;

	public virtual void Start()
	{
		playerData = PlayerData.GetInstance();
		listLength = playerData.getWorldNumber();
	}

	public virtual void Update()
	{}

	/// <summary>
	/// Returns true only when the index differs from the current one. gatherData ignores the
	/// result, since the field ends up equal to index either way.
	/// </summary>
	public virtual bool setLevel(int index)
	{
		if (currentLevelIndex != index)
		{
			currentLevelIndex = index;
			return true;
		}
		return false;
	}

	public virtual void gatherData()
	{
		// This frees only assets already unreferenced, so the level destroyed further down is
		// freed on a later call, not this one.
		UnityEngine.Resources.UnloadUnusedAssets();
		if (playerData != null)
		{
			currentWorldIndex = playerData.getCurrentWorld();
			setLevel(playerData.getCurrentLevel());
		}
		else
		{
			// Without PlayerData the first level of the first world is shown.
			currentWorldIndex = 0;
			currentLevelIndex = 0;
		}
		if (currentLevel != null)
		{
			// DestroyImmediate removes the old level at once, so only one level exists in the
			// scene after this call.
			UnityEngine.Object.DestroyImmediate(currentLevel.gameObject);
		}
		currentWorld = worldsPrefab.worldsAssets[currentWorldIndex];
		// The prefab is found by name under a Resources folder. Both indices must be in range of
		// worldsAssets and of that world's levelShortcutInfo.
		UnityEngine.GameObject levelGameObject = UnityEngine.Resources.Load(currentWorld.levelShortcutInfo[currentLevelIndex].prefabName) as UnityEngine.GameObject;
		currentLevel = ((LevelContent) ((UnityEngine.GameObject) UnityEngine.Object.Instantiate(levelGameObject, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity)).GetComponent(typeof(LevelContent)));
	}

	public virtual LevelContent getLevelContent()
	{
		return currentLevel;
	}

	public virtual bool isDraggingThumb()
	{
		return draggingThumb;
	}

	public virtual bool isDraggingPiece()
	{
		return draggingPiece;
	}

	public virtual void setDraggingThumb(bool b)
	{
		draggingThumb = b;
	}

	public virtual void setDraggingPiece(bool b)
	{
		draggingPiece = b;
	}

	public virtual void resetCurrentLevel()
	{
		currentLevel.reset();
	}

	public virtual void moveToNextLevel()
	{
		// For free players the next index sets the gate: 0 to 5 are always open, 6 to 11 need
		// levelUnlocked[1], 12 to 17 need levelUnlocked[2], and 18 or more opens the picker. For
		// example, finishing index 5 gives 6, which reloads only when levelUnlocked[1] is set.
		// When the current level is the world's last, nothing happens.
		if (playerData.isFreemium)
		{
			if ((currentLevelIndex + 1) < currentWorld.levelShortcutInfo.Length)
			{
				if ((currentLevelIndex + 1) < 6)
				{
					playerData.setCurrentLevel((currentLevelIndex + 1));
					gatherData();
				}
				else if ((currentLevelIndex + 1) >= 6 && (currentLevelIndex + 1) < 12)
				{
					if (playerData.levelUnlocked[1])
					{
						playerData.setCurrentLevel((currentLevelIndex + 1));
						gatherData();
					}
					else
					{
						// Worlds cycle 0 to 1 to 2 and back to 0. setCurrentWorld also resets the
						// chosen level to 0, so the picker starts at that world's first level.
						if (currentWorldIndex == 0)
						{
							playerData.setCurrentWorld(1);
						}
						else if (currentWorldIndex == 1)
						{
							playerData.setCurrentWorld(2);
						}
						else
						{
							playerData.setCurrentWorld(0);
						}
						((EngineGUI) mainCamera.GetComponent("EngineGUI")).displayGameEngine(false);
						((WorldLevelPicker) mainCamera.GetComponent(typeof(WorldLevelPicker))).displayWorldLevelPicker(true);
					}
				}
				else if ((currentLevelIndex + 1) >= 12 && (currentLevelIndex + 1) <= 17)
				{
					if (playerData.levelUnlocked[2])
					{
						playerData.setCurrentLevel((currentLevelIndex + 1));
						gatherData();
					}
					else
					{
						if (currentWorldIndex == 0)
						{
							playerData.setCurrentWorld(1);
						}
						else if (currentWorldIndex == 1)
						{
							playerData.setCurrentWorld(2);
						}
						else
						{
							playerData.setCurrentWorld(0);
						}
						((EngineGUI) mainCamera.GetComponent("EngineGUI")).displayGameEngine(false);
						((WorldLevelPicker) mainCamera.GetComponent(typeof(WorldLevelPicker))).displayWorldLevelPicker(true);
					}
				}
				else
				{
					((EngineGUI) mainCamera.GetComponent("EngineGUI")).displayGameEngine(false);
					((WorldLevelPicker) mainCamera.GetComponent(typeof(WorldLevelPicker))).displayWorldLevelPicker(true);
				}
			}
		}
		else
		{
			// Full players move on only while a next level exists, its difficulty is open, and
			// some level of the current level's difficulty is still unscored.
			if ((currentLevelIndex + 1) < currentWorld.levelShortcutInfo.Length && playerData.hasAccessToDifficultLevel(currentWorld.index, currentLevelIndex + 1) && !playerData.hasFinishedDifficultyStep(((int) currentWorld.levelShortcutInfo[currentLevelIndex].difficulty)))
			{
				playerData.setCurrentLevel((currentLevelIndex + 1));
				gatherData();
			}
			else if (!playerData.hasFinishedDifficultyStep(((int) currentWorld.levelShortcutInfo[currentLevelIndex].difficulty)))
			{
				// The step is still open, but the next level is missing or its difficulty is
				// locked, so the world cycles and the picker opens.
				if (currentWorldIndex == 0)
				{
					playerData.setCurrentWorld(1);
				}
				else if (currentWorldIndex == 1)
				{
					playerData.setCurrentWorld(2);
				}
				else
				{
					playerData.setCurrentWorld(0);
				}
				((EngineGUI) mainCamera.GetComponent("EngineGUI")).displayGameEngine(false);
				((WorldLevelPicker) mainCamera.GetComponent(typeof(WorldLevelPicker))).displayWorldLevelPicker(true);
			}
			else if (playerData.hasFinishedDifficultyStep(((int) currentWorld.levelShortcutInfo[currentLevelIndex].difficulty)) && currentWorldIndex <= 2)
			{
				// Once every level of this difficulty has a score, the world advances, wrapping
				// from 2 back to 0.
				playerData.setCurrentWorld((currentWorldIndex != 2) ? (currentWorldIndex + 1) : 0);
				((EngineGUI) mainCamera.GetComponent("EngineGUI")).displayGameEngine(false);
				((WorldLevelPicker) mainCamera.GetComponent(typeof(WorldLevelPicker))).displayWorldLevelPicker(true);
			}
			else
			{
				((EngineGUI) mainCamera.GetComponent("EngineGUI")).displayGameEngine(false);
				((WorldLevelPicker) mainCamera.GetComponent(typeof(WorldLevelPicker))).displayWorldLevelPicker(true);
			}
		}
	}

	public virtual UnityEngine.AudioClip getCurrentClipMusic()
	{
		// Valid only after gatherData has set currentWorld.
		return currentWorld.audioClip;
	}

	public virtual void Main()
	{}

	
}
