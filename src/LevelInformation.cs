/// <summary>
/// Serializable data for one level, held in LevelContent's information field.
/// </summary>
[System.Serializable]
public class LevelInformation
{
	public string title;
	public string instruction;
	public int number;
	public int index;
	public UnityEngine.Texture2D thumbnail;
	public int totalAchievements;
	public UnityEngine.Texture2D finalTexture;

	public virtual void Main()
	{}
}
