using UnityEngine;

/// <summary>
/// The main menu: Play, Help, Gallery and Language over a background. Help and Gallery open
/// PicturesSlider as a popup, which calls displayMainMenu again when its back fade ends; Language
/// shows one flag per entry of languages. It also holds the languages the build offers.
/// </summary>
[System.Serializable]
public class MainMenu : MonoBehaviour
{
	public GUISkin customSkin;
	public Texture2D backgroundTexture;
	public Texture2D logoTexture;
	public AudioClip musicClip;
	public AudioClip clicSound;
	public float mainFadeDuration = 1;

	public LanguageInformation[] languages;
	/// <summary>
	/// A build with one language sets its identifier; otherwise it stays empty and the saved
	/// language is used.
	/// </summary>
	public LanguageInformation singleLanguage;
	public bool externLoadDone;

	private bool displayMenu;
	private bool backgroundFade;
	private float mainFadeStartTime = -1;
	private PopUp displayPopUp = PopUp.None;

	private PlayerData playerData;
	private LocalizationManager localizationManager;
	private WorldLevelPicker worldLevelPicker;
	private PicturesSlider picturesSlider;
	private AudioSource audioSource;
	private AudioSource audioSourceSfx;

	public void Start()
	{
		playerData = PlayerData.GetInstance();
		localizationManager = (LocalizationManager)GameObject.Find("LocalizationManager").GetComponent(typeof(LocalizationManager));
		worldLevelPicker = (WorldLevelPicker)GetComponent(typeof(WorldLevelPicker));
		picturesSlider = (PicturesSlider)GetComponent(typeof(PicturesSlider));
		audioSource = ((EngineGUI)GetComponent(typeof(EngineGUI))).audioSource;
		audioSourceSfx = (AudioSource)GameObject.Find("AudioSfxSource").GetComponent(typeof(AudioSource));
		// LocalizationManager loads the saved language once this is set.
		externLoadDone = true;
	}

	public LanguageInformation getLanguage(string identifier)
	{
		for (int i = 0; i < languages.Length; i++)
			if (languages[i].identifier == identifier)
				return languages[i];
		return null;
	}

	/// <summary>
	/// Shows the menu, fading in, or hides it. With forceLevelAccess the world picker opens
	/// instead of the menu.
	/// </summary>
	public void displayMainMenu(bool b, bool forceLevelAccess)
	{
		displayPopUp = PopUp.None;
		if (b && forceLevelAccess)
		{
			displayMenu = false;
			worldLevelPicker.displayWorldLevelPicker(true);
			return;
		}
		displayMenu = b;
		if (b)
		{
			mainFadeStartTime = Time.time;
			if (!audioSource.isPlaying || audioSource.clip != musicClip)
			{
				audioSource.clip = musicClip;
				audioSource.Play();
			}
		}
	}

	public void useBackgroundFade(bool b)
	{
		backgroundFade = b;
	}

	/// <summary>
	/// Help asked from the game's options panel: the game and its panel give way to the help
	/// slider, whose back button brings them back.
	/// </summary>
	public void displayHelpExtern()
	{
		((EngineGUI)GetComponent(typeof(EngineGUI))).enabled = false;
		((OptionsRollingPanel)GetComponent(typeof(OptionsRollingPanel))).displayPanel(false);
		picturesSlider.display(true, false);
	}

	public void resetDisplayPopUp()
	{
		displayPopUp = PopUp.None;
	}

	public void OnGUI()
	{
		if (!displayMenu)
			return;
		GUI.skin = customSkin;

		float alpha = 1;
		if (mainFadeStartTime != -1 && Time.time < mainFadeStartTime + mainFadeDuration)
			alpha = Interpolation.linearInterpolate(0, 1, mainFadeDuration, mainFadeStartTime);
		else if (mainFadeStartTime != -1)
		{
			mainFadeStartTime = -1;
			backgroundFade = false;
		}

		// Unless the background fades too, it is drawn opaque and only the rest fades in.
		Color c = GUI.color;
		c.a = backgroundFade ? alpha : 1;
		GUI.color = c;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgroundTexture);
		c.a = alpha;
		GUI.color = c;
		GUI.DrawTexture(new Rect(Screen.width * 0.3f, Screen.height * 0.05f, Screen.width * 0.4f, Screen.width * 0.4f / 3.84f), logoTexture);

		// While a popup is open the menu draws no buttons of its own.
		if (displayPopUp == PopUp.None)
		{
			// The column keeps clear of the world icon and gallery pictures that a button opens,
			// which also answer to the release of the same click.
			Rect button = new Rect(Screen.width * 0.06f, Screen.height * 0.3f, Screen.width * 0.28f, Screen.height * 0.1f);
			if (GUI.Button(button, localizationManager.GetText("MENU_PLAY"), "playButton"))
			{
				audioSourceSfx.PlayOneShot(clicSound);
				play();
			}
			button.y += Screen.height * 0.13f;
			if (GUI.Button(button, localizationManager.GetText("MENU_HELP"), "helpButton"))
			{
				audioSourceSfx.PlayOneShot(clicSound);
				displayPopUp = PopUp.Help;
				picturesSlider.display(true, false);
			}
			button.y += Screen.height * 0.13f;
			if (GUI.Button(button, localizationManager.GetText("MENU_GALLERY"), "galleryButton"))
			{
				audioSourceSfx.PlayOneShot(clicSound);
				displayPopUp = PopUp.Gallery;
				picturesSlider.display(true, true);
			}
			button.y += Screen.height * 0.13f;
			if (GUI.Button(button, localizationManager.GetText("MENU_LANGUAGE"), "languageButton"))
			{
				audioSourceSfx.PlayOneShot(clicSound);
				displayPopUp = PopUp.ChooseLanguage;
			}
		}
		else if (displayPopUp == PopUp.ChooseLanguage)
		{
			float side = Screen.height * 0.15f;
			for (int i = 0; i < languages.Length; i++)
			{
				Rect flag = new Rect(Screen.width / 2 - languages.Length * side * 1.2f / 2 + i * side * 1.2f, Screen.height * 0.5f, side, side);
				GUI.DrawTexture(flag, languages[i].identifier == localizationManager.chosenLanguage ? languages[i].flagTextureSelected : languages[i].flagTexture);
				if (GUI.Button(flag, string.Empty, "voidSkin"))
				{
					audioSourceSfx.PlayOneShot(clicSound);
					chooseLanguage(languages[i]);
				}
			}
		}
	}

	/// <summary>
	/// Before the tutorial is done, Play shows the help first; PicturesSlider then marks the
	/// tutorial done and opens the world picker when the help closes.
	/// </summary>
	public void play()
	{
		if (playerData.isTutorialDone())
			displayMainMenu(true, true);
		else
		{
			playerData.wantsToPlay = true;
			displayPopUp = PopUp.Help;
			picturesSlider.display(true, false);
		}
	}

	/// <summary>The pick is loaded at once and saved, so the next start uses it.</summary>
	public void chooseLanguage(LanguageInformation lang)
	{
		localizationManager.setCurrentLanguage(lang);
		playerData.savedLanguage = lang.identifier;
		playerData.saveProgression();
		displayPopUp = PopUp.None;
	}
}
