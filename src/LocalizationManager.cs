/*
 * Loads a language's text table from a Resources text asset and looks strings up by key. Start
 * finds the MainMenu. Once that menu reports externLoadDone, LateUpdate calls load a single time.
 * load uses the menu's single language when it has an identifier, and otherwise the language saved
 * in PlayerData. Until then, GetText returns an empty string for every key.
 */
using System.Collections;
using System.IO;

/// <summary>
/// One selectable language; its identifier is also the asset name looked up under Languages.
/// </summary>
[System.Serializable]
public class LanguageInformation
{
	public int id;
	public string identifier;
	public UnityEngine.Texture2D flagTexture;
	public UnityEngine.Texture2D flagTextureSelected;
}

[System.Serializable]
public class LocalizationManager : UnityEngine.MonoBehaviour
{
	private Hashtable textTable;
	public string locFileName;
	public string chosenLanguage;
	public LanguageInformation currentLanguage;
	private MainMenu mainMenu;
	private bool mainMenuLoaded;

	/// <summary>
	/// chosenLanguage is set here, then replaced with path by LoadLanguage.
	/// </summary>
	public LocalizationManager(string path)
	{
		chosenLanguage = "english";
		locFileName = path;
		LoadLanguage(locFileName);
	}

	public virtual void setCurrentLanguage(LanguageInformation lang)
	{
		currentLanguage = lang;
		LoadLanguage(lang.identifier);
	}

	public virtual bool LoadLanguage(string locFileName)
	{
		string fileToLoad = "Languages/" + locFileName;
		chosenLanguage = locFileName;
		var languageFile = (UnityEngine.TextAsset) UnityEngine.Resources.Load(fileToLoad, typeof(UnityEngine.TextAsset));
		if (languageFile == null)
		{
			UnityEngine.Debug.Log(fileToLoad + " file not found.");
			// GetText still needs a table, which then knows no key.
			if (textTable == null)
				textTable = new Hashtable();
			return false;
		}
		if (textTable == null)
		{
			textTable = new Hashtable();
		}
		textTable.Clear();
		var sr = new StringReader(languageFile.text);
		string key = null;
		string value = null;
		while (true)
		{
			// Lines alternate between a key and its text. Reading stops at the first missing key
			// or value, so an odd last line is dropped, and a repeated key makes Hashtable.Add
			// throw.
			key = sr.ReadLine();
			value = sr.ReadLine();
			if (key != null && value != null)
			{
				textTable.Add(key, value);
			}
			else
			{
				break;
			}
		}
		sr.Close();
		return true;
	}

	public virtual string GetText(string key)
	{
		// A key missing from the table gives null.
		return !mainMenuLoaded ? string.Empty : (string) textTable[key];
	}

	public virtual void Start()
	{
		mainMenu = ((MainMenu) UnityEngine.Object.FindObjectOfType(typeof(MainMenu)));
	}

	public virtual void load()
	{
		PlayerData pd = PlayerData.GetInstance();
		if (((MainMenu) ((UnityEngine.GameObject.Find("Main Camera")).GetComponent(typeof(MainMenu)))).singleLanguage.identifier != string.Empty)
		{
			LoadLanguage(((MainMenu) ((UnityEngine.GameObject.Find("Main Camera")).GetComponent(typeof(MainMenu)))).singleLanguage.identifier);
			currentLanguage = ((MainMenu) ((UnityEngine.GameObject.Find("Main Camera")).GetComponent(typeof(MainMenu)))).singleLanguage;
		}
		else
		{
			LoadLanguage(pd.savedLanguage);
			currentLanguage = ((MainMenu) ((UnityEngine.GameObject.Find("Main Camera")).GetComponent(typeof(MainMenu)))).getLanguage(pd.savedLanguage);
		}
	}

	public virtual void LateUpdate()
	{
		// mainMenuLoaded makes load run only once, and only after the menu finishes its own
		// loading.
		if (!mainMenuLoaded && ((mainMenu != null) && mainMenu.externLoadDone))
		{
			mainMenuLoaded = true;
			load();
		}
	}

	
}
