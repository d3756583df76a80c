/*
 * Describes one world: its index, art, music, levels and level entries. Compare lets an
 * IComparer-based sort order worlds by index, treating any pair that is not two WorldContent
 * objects as equal. The name and subtitle come from LocalizationManager under keys built from the
 * index.
 */
using System.Collections;

[System.Serializable]
public class WorldContent : IComparer
{
	public int index;
	public string worldName = string.Empty;
	public string subTitle = string.Empty;
	public UnityEngine.Texture2D icon;
	public UnityEngine.Texture2D background;
	public UnityEngine.AudioClip audioClip;
	public LevelContent[] levels;
	public LevelShortcutInfo[] levelShortcutInfo;

	public virtual int Compare(object a, object b)
	{
		if (!(a is WorldContent) || !(b is WorldContent))
		{
			return 0;
		}
		return ((WorldContent) a).index.CompareTo(((WorldContent) b).index);
	}

	public virtual string getWorldName()
	{
		// For index 2 the key is WORLD_2_NAME, and before the main menu finishes loading the
		// result is an empty string.
		return ((LocalizationManager) ((UnityEngine.GameObject.Find("LocalizationManager")).GetComponent(typeof(LocalizationManager)))).GetText("WORLD_" + index + "_NAME");
	}

	public virtual string getWorldSubTitle()
	{
		return ((LocalizationManager) ((UnityEngine.GameObject.Find("LocalizationManager")).GetComponent(typeof(LocalizationManager)))).GetText("WORLD_" + index + "_SUBTITLE");
	}

	public virtual void Main()
	{}
}
