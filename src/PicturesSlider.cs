/*
 * Runs a horizontal picture slider drawn with Unity's immediate-mode GUI, either as help pages
 * built from fakeHelpContent or as a gallery of the player's achieved levels. display picks the
 * mode, and the matching load method fills currentLevels and currentTextureList and lays out the
 * picker, caption and arrow rects from the screen size. Each frame Update reads drag and back-key
 * state, then OnGUI runs handleEffects to advance the timed fades, zoom and slide before
 * drawSlider handles swipes, clicks and arrows that call move. Every timer uses -1 for idle, and a
 * finished timer can start the next one, so the full-screen view fades in, zooms, then fades out.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PicturesSlider : MonoBehaviour
{

    private bool displaySlider=false;

	/// <summary>
	/// Parallel to currentLevels: entry i is the texture drawn for level or help page i.
	/// </summary>
	private Texture2D[] currentTextureList;
	private LevelShortcutInfo[] currentLevels;
	
	/// <summary>
	/// Start time of the slide animation started by move, or -1 when idle; the arrow buttons ignore
	/// clicks until it returns to -1.
	/// </summary>
	private float translationStartTime=-1;
	public float translationDuration=2.0f;

	/// <summary>
	/// Moving strip holding every picture side by side; its x is shifted by swipes and slide
	/// animations.
	/// </summary>
	private Rect pickerArea;
	private Rect pickerStaticArea;

	private Rect prevRect,nextRect;
	/// <summary>
	/// Start and target x of the strip's slide. newPosition is where the strip rests, so a drag
	/// offsets from it and move adds whole steps to it.
	/// </summary>
	private float oldPosition,newPosition;
	
	private Rect parchmentRect;
	private Rect infoRect;
	public GUISkin customSkin;
	private int currentPicture;
	
	
	public Texture2D backgroundTextureToDraw;
	
	public Texture2D[] listForTest;
	
	/// <summary>
	/// Start of the open/close fade of the whole slider (globalAlpha from oldAlpha to newAlpha), or
	/// -1 when idle.
	/// </summary>
	private float fadeStart=-1;
	private float fadeDuration=1.0f;
	
	private float globalAlpha;
	private float oldAlpha;
	private float newAlpha=1;
	
	/// <summary>
	/// Start of the 1.2 second fade-out that leads back to the main menu, or -1 when idle.
	/// </summary>
	private float mainFadeStartTime=-1;
	
	private bool checkPickerDrag=false;
	
	Vector2 pickerDragPos;
	
	/// <summary>
	/// Horizontal drag distance in pixels, start x minus current x, so a drag to the left is
	/// positive.
	/// </summary>
	private int swipeOffset;
	private bool isDragging;
	
	/// <summary>
	/// Last swipe distance, kept after swipeOffset is reset so a release can tell a tap (under 30
	/// pixels) from a swipe.
	/// </summary>
	private int oldSwipeOffset;
	
	private WorldContent[] staticWorldContent;
	
	PlayerData playerData;
	
	private LocalizationManager localizationManager;
	
	/// <summary>
	/// The full-screen view runs in stages: this fade, then the scale timer, then stopFullScreen to
	/// close. Each uses -1 as idle.
	/// </summary>
	private float displayCurrentPictureFadeTimer=-1;
	private float displayCurrentPictureFadeDuration=0.5f;
	
	private float displayCurrentPictureScaleTimer=-1;
	private float displayCurrentPictureScaleDuration=0.5f;
	
	private bool displayCurrentPicture=false;
	
	private float displayPictureAlpha;
	
	public Texture2D blackTexture;
	
	/// <summary>
	/// Zoom runs from scaledRectStatic, the picture's size in the strip, to scaledRectToReach, a
	/// centred square 95% of the screen height.
	/// </summary>
	Rect scaledRectToReach;
	Rect scaledRectStatic;
	
	public AudioClip musicClip;
	
	private AudioSource audioSource;
	private AudioSource audioSourceSfx;
	
	public AudioClip swipeSound;
	public AudioClip clicSound;
	public AudioClip backSound;
	public AudioClip hoverClip;
	
	public void Start()
	{
		playerData=PlayerData.GetInstance();
		localizationManager=(LocalizationManager)GameObject.Find("LocalizationManager").GetComponent(typeof(LocalizationManager));

		audioSource=((EngineGUI)GetComponent(typeof(EngineGUI))).audioSource;
		audioSourceSfx=(AudioSource)GameObject.Find("AudioSfxSource").GetComponent(typeof(AudioSource));

		dirName=Application.persistentDataPath + "/melvedor/Shadomania";
	}

	public Texture2D[] helpPictures;
	
	private bool galleryMode;
	
	private string dirName;
	
	/// <summary>
	/// b shows or hides the slider and displayGallery picks the mode. The 0 to 1 fade is armed even
	/// when hiding.
	/// </summary>
	public void display(bool b,bool displayGallery)
	{
		displaySlider=b;
		oldAlpha=0;
		newAlpha=1;
		fadeStart=Time.time;
		
		// help decides in move whether the next item comes from fakeHelpContent or from a newly
		// instantiated level prefab.
		help=!displayGallery;
		
		if(b)
		{
			currentPicture=0;
			if(displayGallery)
				loadGalleryPictures();
			else
				loadHelpPictures();
			// Restarts the music only when it is stopped or playing another clip, so reopening the
			// slider does not restart a running track.
			if(!audioSource.isPlaying || audioSource.clip!=musicClip)
			{
				audioSource.clip=musicClip;
				audioSource.Play();
			}
		}
	}

	public void loadPictures()
	{
		
	}
	
	/// <summary>
	/// Builds one entry per fakeHelpContent element, so fakeHelpContent needs at least one element
	/// because entry 0 becomes currentLevel.
	/// </summary>
	public void loadHelpPictures()
	{
		galleryMode=false;
		currentLevels=new LevelShortcutInfo[fakeHelpContent.Length];
		
		for(int i=0;i<fakeHelpContent.Length;i++)
		{
			currentLevels[i]=new LevelShortcutInfo();
			
			currentLevels[i].levelName=fakeHelpContent[i].information.title;
			currentLevels[i].finalTexture=fakeHelpContent[i].information.finalTexture.name;
		}
		
		currentTextureList=new Texture2D[currentLevels.Length];
		
		for(int i=0;i<currentLevels.Length;i++)
		{
			// The texture is loaded by the name copied from the help content, then the caption is
			// replaced with the localized text "HELP_" plus the index.
			currentTextureList[i]=Resources.Load(currentLevels[i].finalTexture) as Texture2D;
			
			currentLevels[i].levelName=localizationManager.GetText("HELP_"+i);
		}
		
		// In help mode each page is a full screen wide, so the strip is Screen.width times the
		// page count and starts at x 0 with page 0 in view.
		pickerStaticArea=new Rect(Screen.width/2-(Screen.width/2),0,Screen.width*currentTextureList.Length,Screen.height);
		
		pickerArea=new Rect(pickerStaticArea);
		newPosition=pickerStaticArea.x;
		
		// Caption box is 15% of the screen height tall and six times as wide, centred at the
		// bottom; at 720 pixels high it is 648 by 108 at y 612.
		infoRect=new Rect(Screen.width/2-(Screen.height*.15f*6)/2,Screen.height*.85f,Screen.height*.15f*6,Screen.height*.15f);
		
		// The arrow buttons are squares of the caption's height, placed just left and just right
		// of the caption.
		prevRect=new Rect(infoRect.x-Screen.height*.15f,infoRect.y+infoRect.height/2-(Screen.height*.15f)/2,Screen.height*.15f,Screen.height*.15f);
		nextRect=new Rect(infoRect.x+infoRect.width,prevRect.y,Screen.height*.15f,Screen.height*.15f);
		
		currentLevel=fakeHelpContent[0];
		
		scaledRectToReach=new Rect(Screen.width/2-(Screen.height*.95f)/2,Screen.height/2-(Screen.height*.95f)/2,Screen.height*.95f,Screen.height*.95f);
		scaledRectStatic=new Rect(Screen.width/2-((pickerArea.height*.9f)/2),pickerArea.y,pickerArea.height*.9f,pickerArea.height*.9f);
	}

	public LevelContent[] fakeHelpContent;

	
	public void loadGalleryPictures()
	{
		galleryMode=true;
		
		// The achieved-levels collection is converted to a LevelShortcutInfo array, so its
		// elements must be of that type.
		currentLevels=(LevelShortcutInfo[])playerData.getAchievedLevels().ToBuiltin(typeof(LevelShortcutInfo));
		currentTextureList=new Texture2D[currentLevels.Length];
		
		for(int i=0;i<currentLevels.Length;i++)
			currentTextureList[i]=Resources.Load(currentLevels[i].finalTexture) as Texture2D;
		
		// Gallery items sit half a screen width apart, and x centres item 0: Screen.width/2 minus
		// half the 60%-of-height picture size.
		pickerStaticArea=new Rect(Screen.width/2-(Screen.height*.6f/2),(Screen.height-Screen.height*.3f)/4,Screen.width*(currentLevels.Length/2f),Screen.height*.6f);
		pickerArea=new Rect(pickerStaticArea);
		
		newPosition=pickerStaticArea.x;
		
		infoRect=new Rect(Screen.width/2-(Screen.width*.5f/2),pickerArea.y+pickerArea.height+Screen.height*.1f,Screen.width*.5f,Screen.height*.2f);
		
		parchmentRect=new Rect(infoRect.x+infoRect.width/2-(((infoRect.height+Screen.height*.1f)*2.898f)/2),infoRect.y-Screen.height*.025f,(infoRect.height+Screen.height*.1f)*2.898f,infoRect.height+Screen.height*.1f);
		
		prevRect=new Rect(parchmentRect.x+parchmentRect.width*.097f-Screen.height*.1f,pickerArea.y+pickerArea.height+Screen.height*.11f,Screen.height*.15f,Screen.height*.15f);
		nextRect=new Rect(parchmentRect.x+parchmentRect.width*.894f-Screen.height*.035f,prevRect.y,Screen.height*.15f,Screen.height*.15f);
		
		// With no achieved levels currentLevel is left unset, and OnGUI shows the empty-gallery
		// message instead.
		if(currentLevels.Length>0)
			currentLevel=(LevelContent)((GameObject)Instantiate(Resources.Load(currentLevels[0].prefabName) as GameObject,Vector3.zero,Quaternion.identity)).GetComponent(typeof(LevelContent));
		
		scaledRectToReach=new Rect(Screen.width/2-(Screen.height*.95f)/2,Screen.height/2-(Screen.height*.95f)/2,Screen.height*.95f,Screen.height*.95f);
		scaledRectStatic=new Rect(Screen.width/2-((pickerArea.height*.9f)/2),pickerArea.y,pickerArea.height*.9f,pickerArea.height*.9f);
	}
	
	public void Update()
	{
		// Computed from last frame's drag state; drawSlider uses it to decide whether a release
		// ends a swipe.
		isDragging=(swipeOffset != 0 && checkPickerDrag);

		//Si on appuie sur BACK au GUI d'inventaire, on retourne au menu principal
		if(Application.platform==RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape) && displaySlider && !displayCurrentPicture)
			if(GetComponent(typeof(EngineGUI))!=null && !((EngineGUI)GetComponent(typeof(EngineGUI))).enabled)
			{
				// With an EngineGUI present and disabled, the slider closes at once and the main
				// GUI and options panel come back. Otherwise the else below plays the back sound
				// and starts the 1.2 second fade that returns to the main menu.
				mainFadeStartTime=-1;
				displaySlider=false;

				oldAlpha=0;
				newAlpha=1;

				globalAlpha=0;
				
				((EngineGUI)GetComponent(typeof(EngineGUI))).enabled=true;

				((OptionsRollingPanel)GetComponent(typeof(OptionsRollingPanel))).displayPanel(true);
			}
			else
			{
				audioSourceSfx.PlayOneShot(backSound);
				
				mainFadeStartTime=Time.time;

				oldAlpha=1;
				newAlpha=0;
			}
	}
	
	bool help;
	
	private LevelContent currentLevel;
	
	public void OnGUI()
	{
		if(displaySlider)
		{
			// Lower depth draws in front, so the slider covers the other GUI layers.
			GUI.depth=-100;

			GUI.skin=customSkin;
			
			Color oldColor=GUI.color;
			// Everything drawn this frame uses the slider's current fade alpha.
			oldColor.a=globalAlpha;
			GUI.color=oldColor;

			//gestion des effets
			handleEffects();

			// The else below belongs to the inner EngineGUI check, so it runs only after the back
			// button is pressed while no disabled EngineGUI is found.
			drawSlider();

			//Retour menu principal
			if(!displayCurrentPicture && GUI.Button(new Rect(Screen.width*.025f,Screen.height*.025f,Screen.height*.1f,Screen.height*.1f),string.Empty,"backButton"))
				if(GetComponent(typeof(EngineGUI))!=null && !((EngineGUI)GetComponent(typeof(EngineGUI))).enabled)
			{
				mainFadeStartTime=-1;
				displaySlider=false;

				oldAlpha=0;
				newAlpha=1;

				globalAlpha=0;
				
				((EngineGUI)GetComponent(typeof(EngineGUI))).enabled=true;
				
				((OptionsRollingPanel)GetComponent(typeof(OptionsRollingPanel))).displayPanel(true);
			}
			else
			{
				audioSourceSfx.PlayOneShot(backSound);

				mainFadeStartTime=Time.time;

				oldAlpha=1;
				newAlpha=0;
			}

			//Affichage de l'image en grand
			if(displayCurrentPicture)
				displayCurrentPictureGUI();

			//Bouton mute son
			string skinName;
			// The style shows the action the button will take: the "off" icon while sound is on.
			if(!audioSource.mute)
				skinName="soundOffToggleAlt";
			else
				skinName="soundOnToggleAlt";
			
			if(GUI.Button(new Rect(Screen.width-Screen.height*.2f,Screen.height*.02f,Screen.height*.1f,Screen.height*.1f),string.Empty,skinName))
			{
                // Both sources are flipped together, so music and effects stay in the same mute
                // state.
                audioSource.mute = !audioSource.mute;
                audioSourceSfx.mute = !audioSourceSfx.mute;
            }
			
			//Si la gallerie est vide
			if(currentLevels.Length==0)
			{
				GUI.Box(new Rect(Screen.width*.5f-Screen.width*.6f/2,Screen.height*.35f,Screen.width*.6f,Screen.height*.15f),string.Empty,"helpTextBox");
				GUI.Label(new Rect(Screen.width*.5f-Screen.width*.6f/2,Screen.height*.35f+Screen.height*.15f/2-(Screen.height*.08f)/2,Screen.width*.6f,Screen.height*.08f),localizationManager.GetText("GALLERY_EMPTY"),"emptyGalleryStyle");
			}
		}
	}
	
	public void displayCurrentPictureGUI()
	{
		// The black backdrop and the picture are drawn at displayPictureAlpha, which handleEffects
		// fades in and out.
		Color oldColor=GUI.color;
		oldColor.a=displayPictureAlpha;
		GUI.color=oldColor;

		//Fond noir
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),blackTexture);
		
		//Image au centre
		GUI.DrawTexture(scaledRect,currentLevel.information.finalTexture);
		
		//Bouton d'enregistrement de l'image
		if(GUI.Button(new Rect(Screen.width*.05f,Screen.height*.45f,Screen.height*.13f,Screen.height*.13f),string.Empty,"recButton"))
		{
			StartCoroutine(writeFile());
			stopFullScreen=Time.time;
		}
		//Retour
		else if(displayCurrentPicture && GUI.Button(new Rect(Screen.width*.025f,Screen.height*.025f,Screen.height*.1f,Screen.height*.1f),string.Empty,"backButton"))
			stopFullScreen=Time.time;
		//stop le full screen en cours de route
		else if(galleryMode && displayCurrentPicture && Input.GetMouseButtonUp(0) && over)
			stopFullScreen=Time.time;
		else
		{
			// Restores the slider's alpha for the rest of OnGUI. When one of the buttons above
			// fires, this frame keeps the picture alpha instead.
			Color fixOldColor=GUI.color;
			fixOldColor.a=globalAlpha;
			GUI.color=fixOldColor;
		}
	}
	
	
	//ecriture du fichier
	public IEnumerator writeFile()
	{
		// Waiting for the end of the frame lets ReadPixels copy the fully rendered screen.
		yield return new WaitForEndOfFrame();
		
		Texture2D tex=new Texture2D((int)scaledRect.width,(int)scaledRect.height,TextureFormat.RGB24, false);
		
		tex.ReadPixels(scaledRect, 0, 0);
		tex.Apply();
		
		byte[] bytes=tex.EncodeToPNG();
		Object.Destroy(tex);
		
		string dirName=Application.persistentDataPath;
		
		// The level title gives the file name, with spaces turned into underscores and colons
		// dropped, so "Level 1: Start" becomes "Level_1_Start.png".
		System.IO.File.WriteAllBytes(dirName + "/" + currentLevel.information.title.Replace(" ","_").Replace(":",string.Empty) + ".png",bytes);
		StartCoroutine(ScreenshotManager.SaveExisting(dirName + "/" + currentLevel.information.title.Replace(" ","_").Replace(":",string.Empty) + ".png"));
		
		// Closing the full-screen view starts only after the image has been written.
		stopFullScreen=Time.time;
	}
	
	/// <summary>
	/// Called once per OnGUI pass. Each block checks its timer against its duration, interpolates
	/// while time remains, and on expiry resets the timer to -1 and applies the end action.
	/// </summary>
	public void handleEffects()
	{
		//Fade le background
		if(fadeStart!=-1 && Time.time-fadeStart<fadeDuration)
			globalAlpha=Interpolation.linearInterpolate(oldAlpha,newAlpha,fadeDuration,fadeStart);
		else if(fadeStart!=-1 && Time.time-fadeStart>=fadeDuration)
			fadeStart=-1;

		//Fade principal
		if(mainFadeStartTime!=-1 && Time.time-mainFadeStartTime<1.2f)
			globalAlpha=Interpolation.linearInterpolate(oldAlpha,newAlpha,1.2f,mainFadeStartTime);
		else if(mainFadeStartTime!=-1 && Time.time-mainFadeStartTime>=1.2f)
		{
			// When the fade-out ends the slider hides and the main menu opens. A player who has
			// not done the tutorial but asked to play is marked done and given forced level
			// access.
			mainFadeStartTime=-1;
			displaySlider=false;
			
			((MainMenu)GetComponent(typeof(MainMenu))).resetDisplayPopUp();

			bool forceLevelAccess=false;
			if(!PlayerData.GetInstance().isTutorialDone() && PlayerData.GetInstance().wantsToPlay)
			{
				forceLevelAccess=true;
				PlayerData.GetInstance().setTutorialDone(true);
				PlayerData.GetInstance().wantsToPlay=false;
			}

			((MainMenu)GetComponent(typeof(MainMenu))).displayMainMenu(true,forceLevelAccess);
		}
		
		//Fade pour l'image en grand
		if(displayCurrentPictureFadeTimer!=-1 && Time.time-displayCurrentPictureFadeTimer<displayCurrentPictureFadeDuration)
			displayPictureAlpha=Interpolation.linearInterpolate(0,1,displayCurrentPictureFadeDuration,displayCurrentPictureFadeTimer);
		else if(displayCurrentPictureFadeTimer!=-1 && Time.time-displayCurrentPictureFadeTimer>=displayCurrentPictureFadeDuration)
		{
			displayCurrentPictureFadeTimer=-1;
			// Chaining: the zoom starts only after the fade-in finishes, so the picture shows
			// first at strip size.
			displayCurrentPictureScaleTimer=Time.time;
		}
		
		//Zoom pour l'image en grand
		if(displayCurrentPictureScaleTimer!=-1 && Time.time-displayCurrentPictureScaleTimer<displayCurrentPictureScaleDuration)
		{
			scaledRect.x=Interpolation.linearInterpolate(scaledRectStatic.x,scaledRectToReach.x,displayCurrentPictureScaleDuration,displayCurrentPictureScaleTimer);
			scaledRect.y=Interpolation.linearInterpolate(scaledRectStatic.y,scaledRectToReach.y,displayCurrentPictureScaleDuration,displayCurrentPictureScaleTimer);
			scaledRect.width=Interpolation.linearInterpolate(scaledRectStatic.width,scaledRectToReach.width,displayCurrentPictureScaleDuration,displayCurrentPictureScaleTimer);
			scaledRect.height=Interpolation.linearInterpolate(scaledRectStatic.height,scaledRectToReach.height,displayCurrentPictureScaleDuration,displayCurrentPictureScaleTimer);
		}
		else if(displayCurrentPictureScaleTimer!=-1 && Time.time-displayCurrentPictureScaleTimer>=displayCurrentPictureScaleDuration)
		{
			displayCurrentPictureScaleTimer=-1;
			// over becomes true only after the zoom finishes, so a tap cannot close the gallery
			// picture while it is still growing.
			over=true;
		}
		
		//Sortie du mode full screen
		if(stopFullScreen!=-1 && Time.time-stopFullScreen<stopFullScreenDuration)
			displayPictureAlpha=Interpolation.linearInterpolate(1,0,stopFullScreenDuration,stopFullScreen);
		else if(stopFullScreen!=-1 && Time.time-stopFullScreen>=stopFullScreenDuration)
		{
			stopFullScreen=-1;
			displayCurrentPicture=false;
		}
	}
	
	private float stopFullScreen=-1;
	private float stopFullScreenDuration=0.5f;
	
	Rect scaledRect;
	
	public Texture2D shadowTexture;
	
	/// <summary>
	/// Draws and drives the strip. A press inside pickerArea records the start point, later frames
	/// drag the strip, and a release past 50 pixels moves one item.
	/// </summary>
	public void drawSlider()
	{
		//Affiche le texture pour le background
		if(galleryMode)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgroundTextureToDraw);

		//SWIPE
		if(pickerArea.Contains(Event.current.mousePosition) && Input.GetMouseButton(0))
			if(!checkPickerDrag)
		{
			checkPickerDrag=true;
			pickerDragPos=Event.current.mousePosition;
		}
		else
		{
			// pickerDragPos is a GUI position and the current x comes from Input, but x runs left
			// to right in both, so the difference is the drag distance.
			swipeOffset=(int)(pickerDragPos.x-Input.mousePosition.x);

			oldSwipeOffset=swipeOffset;

			pickerArea.x=newPosition-swipeOffset;
		}
		
		if(!Input.GetMouseButton(0))
		{
			checkPickerDrag=false;
			if(isDragging)
			{
				// A drag of more than 50 pixels to the right goes back one item and to the left
				// goes forward one, only while a neighbour exists in that direction.
				if(swipeOffset<-50 && currentPicture>0)
					move(1);
				else if(swipeOffset>50 && currentPicture+1<currentLevels.Length)
					move(-1);

				swipeOffset=0;
			}
		}
		
		// While a slide runs the strip eases from oldPosition to newPosition. Otherwise it snaps
		// to newPosition, except during a drag, when the drag sets the position.
		if(translationStartTime!=-1 && Time.time<translationStartTime+translationDuration)
			pickerArea.x=Interpolation.sqrtInterpolate(oldPosition,newPosition,translationDuration,translationStartTime);
		else if(!isDragging)
		{
			pickerArea.x=newPosition;
			translationStartTime=-1;
		}
		
		float oldAlphaAlt=GUI.color.a;
		//--------------Picker Effect
		GUI.BeginGroup(pickerArea);
		
		Rect rect=new Rect();
		
		for(int i=0;i<currentLevels.Length;i++)
		{
            if (galleryMode)
            {
                // Gallery items are squares 90% of the strip height, spaced half a screen apart,
                // with a shadow drawn 10% larger behind each.
                rect = new Rect(i * (Screen.width / 2) + (pickerArea.height * .1f) / 2, 0, pickerArea.height * .9f, pickerArea.height * .9f);
                GUI.DrawTexture(new Rect(rect.x, rect.y, rect.width * 1.1f, rect.height * 1.1f), shadowTexture);
            }
            else
            {
                // Help pages are full-width images kept at a 1.77 width-to-height ratio, centred
                // vertically and drawn at half alpha.
                rect = new Rect(i * Screen.width, Screen.height * .5f - Screen.width / 1.77f / 2, Screen.width, Screen.width / 1.77f);
                Color oldColor = GUI.color;
                oldColor.a = .5f;
                GUI.color = oldColor;
            }
			
			GUI.DrawTexture(rect,currentTextureList[i]);
			
			// Restores the alpha that was in force before the loop, undoing the help pages' half
			// alpha before the next item.
			Color oldColorAlt=GUI.color;
			oldColorAlt.a=oldAlphaAlt;
			GUI.color=oldColorAlt;
			
			//Click sur une image
            if (!displayCurrentPicture && galleryMode)
                if ((GUI.Button(rect, string.Empty, "voidSkin") && !isDragging) || (rect.Contains(Event.current.mousePosition) && oldSwipeOffset < 30 && oldSwipeOffset > -30 && Input.GetMouseButtonUp(0) && Event.current.type == EventType.MouseUp))
                    if (currentPicture < i)
                        move(-1);
                    else if (currentPicture != i)
                        move(1);
                    else if (currentPicture == i)
                    {
                        displayCurrentPictureFadeTimer = Time.time;
                        over = false;
                        displayCurrentPicture = true;

                        scaledRect = scaledRectStatic;

                        audioSourceSfx.PlayOneShot(clicSound);
                    }
		}
		GUI.EndGroup();
		
		//Flèches de déplacement
		if(currentPicture>0)
		{
			if(prevRect.Contains(Event.current.mousePosition) && !audioSourceSfx.mute && !hoverPrevRect)
			{
				audioSourceSfx.PlayOneShot(hoverClip);
				hoverPrevRect=true;
			}
			else if(!prevRect.Contains(Event.current.mousePosition))
				hoverPrevRect=false;
			
			// Arrow clicks are ignored while a slide is running, so one click moves only one item.
			if(GUI.Button(prevRect,string.Empty,"worldPrev") && translationStartTime==-1)
				move(1);
		}
		
		if(currentPicture<currentTextureList.Length-1)
		{
			if(nextRect.Contains(Event.current.mousePosition)&& !audioSourceSfx.mute && !hoverNextRect)
			{
				audioSourceSfx.PlayOneShot(hoverClip);
				hoverNextRect=true;
			}
			else if(!nextRect.Contains(Event.current.mousePosition))
				hoverNextRect=false;
			
			if(GUI.Button(nextRect,string.Empty,"worldNext") && translationStartTime==-1)
				move(-1);
		}
		
		//Affichage du nom, numéro de level, etc
		if(galleryMode)
		{
			GUI.Box(parchmentRect,string.Empty,"infoRectStyle");
			GUI.BeginGroup(infoRect);
			
			// Text is shown only when a level copy exists and its index is not -1.
			if(currentLevel && currentLevel.information.index!=-1)
			{
				GUI.Label(new Rect(0,Screen.height*.016f,infoRect.width,Screen.height*.08f),localizationManager.GetText("WORLD_"+playerData.getWorldIndex(currentLevel.information.title)+"_SUBTITLE"),"miniWorldName");
				GUI.Label(new Rect(0,Screen.height*.08f,infoRect.width,Screen.height*.02f),localizationManager.GetText("LEVEL")+" "+currentLevel.information.number+" : "+currentLevel.information.title,"miniSubName");
			}
			
			GUI.EndGroup();
		}
		else //Affichage de l'aide
		{
			GUI.Box(infoRect,string.Empty,"helpTextBox");
			GUI.BeginGroup(infoRect);
			
			// In help mode the caption is the localized text stored in levelName by
			// loadHelpPictures.
			GUI.Label(new Rect(0,0,infoRect.width,infoRect.height),currentLevels[currentPicture].levelName,"helpTextStyle");
			
			GUI.EndGroup();
		}
	}
	
	private bool hoverPrevRect=false;
	private bool hoverNextRect=false;

	//Déplacement de l'image ou texture
	public void move(int factor)
	{
		audioSourceSfx.PlayOneShot(swipeSound);
		
		currentPicture+=-factor;

		if(help)
			currentLevel=fakeHelpContent[currentPicture];
		else
		{
			// The gallery's copy of the level left behind is destroyed before the next one is made.
			Destroy(currentLevel.gameObject);
			currentLevel=(LevelContent)((GameObject)Instantiate(Resources.Load(currentLevels[currentPicture].prefabName) as GameObject,Vector3.zero,Quaternion.identity)).GetComponent(typeof(LevelContent));
		}

		// The slide starts from where the strip is now, which may be mid-drag or mid-slide, so it
		// eases on without a jump.
		oldPosition=pickerArea.x;

		if(galleryMode)
			newPosition+=factor*Screen.width/2;
		else
			newPosition+=factor*Screen.width;
		
		translationStartTime=Time.time;
	}
	
	/// <summary>
	/// Set when the zoom finishes and cleared when a picture opens; a tap closes the gallery view
	/// only while it is true.
	/// </summary>
	private bool over=false;
	
	public void Main()
	{
	}
}
