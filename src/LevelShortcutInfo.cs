/// <summary>
/// A world's per-level entry: the controller loads prefabName, and PlayerData reads difficulty and
/// index.
/// </summary>
[System.Serializable]
public class LevelShortcutInfo
{
	public string prefabName;
	public string levelName;
	public string finalTexture;
	public Difficulty difficulty;
	public int index;
}
