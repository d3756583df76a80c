/*
 * Drives a world-and-level selection screen drawn with Unity's immediate-mode GUI. It shows a
 * horizontal strip of world icons that slides by swipe or by arrow buttons, then a grid of the
 * chosen world's levels with star scores and lock states. Start computes the screen-relative
 * rectangles once, and displayWorldLevelPicker shows or hides the screen and rebuilds the strip's
 * target position from the player's current world. OnGUI runs the fades every frame; the midpoint
 * of the main fade swaps what is shown, and the end of the final fade hands control to EngineGUI.
 * Update, OnGUI, drawWorlds, drawLevels and move all share currentWorld, newPosition and the fade
 * start times, and a start time of -1 means that animation is idle.
 */
using UnityEngine;
using System;

[SerializableAttribute]
public class WorldLevelPicker : MonoBehaviour
{
	public GUISkin customSkin;
	
	public Texture2D backgroundTexture;
	public Texture2D frameTexture;
	public Texture2D emptyStarTexture;
	public Texture2D fullStarTexture;
	public Texture2D forbiddenTexture;
	public Texture2D umbrella;
	public Texture2D umbrellaHover;
	public Texture2D lockedUmbrella;
	public Texture2D lockedUmbrellaHover;

	/// <summary>
	/// Durations in seconds, since they are added to Time.time; mainFadeDuration is split into two
	/// equal halves around the content swap.
	/// </summary>
	public float translationDuration = 1;
	public float mainFadeDuration = 1;
	public float finalFadeDuration = 1;

	private Texture2D backgroundTextureToDraw;
	private Texture2D worldBackgroundTexture;

	private PlayerData playerData;
	
	private LevelShortcutInfo[] levelList;
	private WorldContent[] worlds;
	private Rect pickerArea;
	private Rect pickerStaticArea;
	private Rect levelsArea;
	private Rect levelsStaticArea;
	private Rect prevRect;
	private Rect nextRect;
	private Rect infoRect;
	private Rect parchmentRect;

	private int currentWorld;

	private float oldPosition;
	private float newPosition;

	private bool showWorlds;	 
	private bool showLevels;
	private bool restoreWorlds;

	/// <summary>
	/// Time.time is never negative, so -1 can mark "not running" without clashing with a real start
	/// time.
	/// </summary>
	private float translationStartTime = -1;
	private float mainFadeStartTime = -1;
	private float finalFadeStartTime = -1;

	/// <summary>
	/// At most maxColumns × maxLines = 18 levels are drawn; the row loop in drawLevels stops after
	/// maxLines rows even if levelList holds more.
	/// </summary>
	private int maxColumns = 6;
	private int maxLines = 3;
	private Rect levelRectDim;
	
	/// <summary>
	/// The first half of a main fade goes from oldAlpha to newAlpha and the second half goes back,
	/// so 1 and 0 give fade-out, swap, fade-in.
	/// </summary>
	private float oldAlpha;
	private float newAlpha = 1;
	
	private bool backToMenu;
	private bool backgroundFade;
	private bool levelPickerEnabled;
	private bool checkPickerDrag;
	
	/// <summary>
	/// pickerDragPos is the pointer at the start of a press. swipeOffset is positive when the
	/// pointer has moved left. oldSwipeOffset keeps the last offset after swipeOffset is cleared,
	/// so a release can still tell a tap from a swipe.
	/// </summary>
	private Vector2 pickerDragPos;
	private int swipeOffset;
	private bool isDragging;
	private int oldSwipeOffset;

	public WorldsCalcomania worldsPrefab;

	private AudioSource audioSource;
	private AudioSource audioSourceSfx;

	public AudioClip musicClip;
	public AudioClip swipeSound;
	public AudioClip clicSound;
	public AudioClip backSound;

	public Texture2D blockedLevelTexture;
	
	private LocalizationManager localizationManager;

	public AudioClip hoverClip;
	private bool hoverPrevRect;
	private bool hoverNextRect;
	private Rect currentHoverLevelRect;

	public void Start ()
	{
		localizationManager = (LocalizationManager)GameObject.Find("LocalizationManager").GetComponent(typeof(LocalizationManager));
		// With no worldsPrefab the worlds array is left empty.
		int length =  worldsPrefab != null ? worldsPrefab.worldsAssets.Length : 0;
		
		audioSource = ((EngineGUI)GetComponent(typeof(EngineGUI))).audioSource;
		audioSourceSfx = GameObject.Find("AudioSfxSource").GetComponent(typeof(AudioSource)) as AudioSource;
		// Music is started only when nothing is already playing on the shared source, so a track
		// carried over from another screen is not restarted.
		if (!audioSource.isPlaying)
		{
			audioSource.clip = musicClip;
			audioSource.Play();
		}
		
		worlds = new WorldContent[length];
		for (var i = 0; i < length; i++)
			worlds[i] = worldsPrefab.worldsAssets[i];
		
		playerData = PlayerData.GetInstance();

		// The x value centres one square icon of side 0.45 × screen height, and the width spans
		// the worlds at half-screen spacing. At 1920×1080 the side is 486, x = 960 − 243 = 717, y
		// = (1080 − 324) / 4 = 189, and with 4 worlds the width is 3840.
		pickerStaticArea = new Rect(Screen.width / 2 - Screen.height * 0.45f / 2, (Screen.height-Screen.height*0.3f)/4, Screen.width * (worlds.Length/2f), Screen.height * 0.45f);
		pickerArea = new Rect (pickerStaticArea);
		newPosition = pickerStaticArea.x;
		
		levelsArea = new Rect(Screen.width*0.2f/2, Screen.height*0.3f/2, Screen.width * 0.8f, Screen.height * 0.7f);
		levelsStaticArea = levelsArea;
		levelRectDim = new Rect(0, 0, Screen.height * 0.18f, Screen.height * 0.18f);
		
		infoRect = new Rect(Screen.width/2 - Screen.width*0.7f/2, pickerArea.y + pickerArea.height + Screen.height*0.1f, Screen.width*0.7f, Screen.height*0.3f);
		// The parchment keeps a 2.898:1 aspect and is 10% of screen height taller than infoRect,
		// starting that much higher. At a height of 1080, infoRect is 324 high, so the parchment
		// is 432 high and about 1252 wide, centred on infoRect.
		parchmentRect = new Rect(infoRect.x + infoRect.width/2 - (infoRect.height+Screen.height*0.1f)*2.898f/2, infoRect.y - Screen.height*0.1f, (infoRect.height + Screen.height*0.1f)*2.898f, (infoRect.height+Screen.height*0.1f));
		// The arrows sit at fixed fractions of the parchment's width, so they follow its size on
		// any screen.
		prevRect = new Rect(parchmentRect.x + parchmentRect.width*0.097f - Screen.height*0.13f, pickerArea.y + pickerArea.height + Screen.height*0.13f, Screen.height * 0.2f, Screen.height * 0.2f);
		nextRect = new Rect(parchmentRect.x + parchmentRect.width*0.894f - Screen.height*0.05f, prevRect.y, Screen.height * 0.2f, Screen.height * 0.2f);
		
		backgroundTextureToDraw = backgroundTexture;
	}

	/// <summary>
	/// Resets the picker to the world strip, whether it is showing or hiding. When enabling, it
	/// re-reads the current world and starts a 0→1 fade-in. The strip's target x shifts left by
	/// half a screen (integer division) per world. For example, with world 2 on a 1920-wide screen:
	/// 717 − 2 × 960 = −1203, which puts icon 2 (at 1920 inside the group) at screen x 717.
	/// </summary>
	public void displayWorldLevelPicker(bool b)
	{
		levelPickerEnabled = b;
		showLevels = false;
		showWorlds = true;
		pickerArea = pickerStaticArea;
		translationStartTime = -1;
		
		if(b)
		{
			// Only read when enabling; hiding keeps the previous value.
			currentWorld = playerData.getCurrentWorld();
			
			mainFadeStartTime = Time.time;
			backgroundTextureToDraw = backgroundTexture;
			oldAlpha = 0;
			newAlpha = 1;
		}
		newPosition = pickerStaticArea.x;
		for(int i = 0; i < currentWorld; i++)
			newPosition -= Screen.width/2;
		backToMenu = false;
		if (!audioSource.isPlaying)
		{
			audioSource.clip = musicClip;
			audioSource.Play();
		}
	}
	
	public void Update()
	{
		// Computed once per frame before OnGUI, so every GUI pass of the frame agrees on whether a
		// swipe is in progress.
		isDragging = (swipeOffset != 0 && checkPickerDrag);
		// The back key is the picker's only while it is shown and no fade runs, so the press that
		// just opened it from the game's panel does not also leave it.
		if (levelPickerEnabled && mainFadeStartTime == -1 && Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
		{
			// From the world strip, back fades out to the main menu. From the level grid, it
			// mirrors the grid's back button.
			if (showWorlds)
			{
				audioSourceSfx.PlayOneShot(backSound);
				mainFadeStartTime = Time.time;
				oldAlpha = 1;
				newAlpha = 0;
				backToMenu = true;
			}
			else if (showLevels)
			{
				audioSourceSfx.PlayOneShot(backSound);
				restoreWorlds = true;
				// The strip's real x target is rebuilt from currentWorld in drawWorlds once the
				// fade has ended.
				oldPosition = -(Screen.height*0.5f);
				newPosition = (Screen.height-Screen.height*0.45f)/4;
				
				mainFadeStartTime = Time.time;
				useBackgroundFade(true);
				oldAlpha = 1;
				newAlpha = 0;
			}
		}
	}

	public void OnGUI()
	{
		if(levelPickerEnabled)
		{
			GUI.skin = customSkin;

			float alpha;

			// The final fade takes the whole GUI from 1 to 0. On its first frame past the end, it
			// hides the picker and shows the game view.
			if(finalFadeStartTime != -1 && Time.time < finalFadeStartTime + finalFadeDuration)
			{
				float interpolatedAlpha = Interpolation.linearInterpolate(1, 0, finalFadeDuration, finalFadeStartTime);
				Color c = GUI.color;
				c.a = interpolatedAlpha;
				GUI.color = c;
			}
			else if(finalFadeStartTime != -1)
			{
				finalFadeStartTime = -1;
				displayWorldLevelPicker(false);
				((EngineGUI)GetComponent("EngineGUI")).displayGameEngine(true);
			}

			// First half of the main fade, eased cubically.
			if(mainFadeStartTime != -1 && Time.time < mainFadeStartTime + mainFadeDuration/2)
			{
				float interpolatedAlpha = Interpolation.cubicInterpolate(oldAlpha, newAlpha, mainFadeDuration/2, mainFadeStartTime);
				Color c = GUI.color;
				c.a = interpolatedAlpha;
				GUI.color = c;
			}
			else
			{
				// The second half runs these steps on every frame until it ends. Entering levels,
				// restoreWorlds is false, so the worlds are hidden and the world's own background
				// is used. Going back, it is true, so the worlds return with the default
				// background.
				if(mainFadeStartTime != -1 && Time.time < mainFadeStartTime + mainFadeDuration && (showLevels || restoreWorlds || backToMenu))
				{
					if(backToMenu)
					{
						displayWorldLevelPicker(false);
						((MainMenu)GetComponent(typeof(MainMenu))).useBackgroundFade(false);
						((MainMenu)GetComponent(typeof(MainMenu))).displayMainMenu(true, false);
					}
					
					if(showLevels)
					{
						showWorlds = restoreWorlds;
						if(!showWorlds)
							backgroundTextureToDraw = worldBackgroundTexture;
						else
							backgroundTextureToDraw = backgroundTexture;
					}
					
					// Arguments are swapped relative to the first half, so the alpha climbs back
					// linearly, for example 0→1 after a 1→0 fade-out.
					float interpolatedAlpha = Interpolation.linearInterpolate(newAlpha, oldAlpha, mainFadeDuration/2, mainFadeStartTime+mainFadeDuration/2);
					Color c = GUI.color;
					c.a = interpolatedAlpha;
					GUI.color = c;
				}
				else if(mainFadeStartTime != -1)
				{
					mainFadeStartTime = -1;
					backgroundFade = false;
				}
			}
			

			// Outside a background or final fade, the background is drawn fully opaque and the
			// fading alpha is restored afterwards, so only the content fades.
			if(!backgroundFade && finalFadeStartTime == -1)
			{
				alpha = GUI.color.a;
				
				Color c = GUI.color;
				c.a = 1;
				GUI.color = c;
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgroundTextureToDraw);

				c = GUI.color;
				c.a = alpha;
				GUI.color = c;
			}
			else
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgroundTextureToDraw);
			// sons
			string name = !audioSource.mute ? "soundOffToggle" : "soundOnToggle";
			// The button style is picked from the music source's mute state.
			if(GUI.Button(new Rect(Screen.width - Screen.height*0.2f, Screen.height*0.04f, Screen.height*0.15f, Screen.height*0.15f), string.Empty, name))
				((EngineGUI)GetComponent("EngineGUI")).toggleSoundOn();
			
			if (showWorlds)
				drawWorlds();
			else if (showLevels)
				drawLevels();

			// The frame is drawn after the content so it overlays it, with the same opacity rule
			// as the background.
			if(!backgroundFade && finalFadeStartTime == -1)
			{
				alpha = GUI.color.a;
				
				Color c = GUI.color;
				c.a = 1;
				GUI.color = c;
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), frameTexture);
				
				c = GUI.color;
				c.a = alpha;
				GUI.color = c;
			}
			else
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), frameTexture);
		}
	}

	/// <summary>
	/// Handles dragging, sliding, taps and arrows for the world strip, then draws the icons, lock
	/// overlays and the info panel for currentWorld.
	/// </summary>
	public void drawWorlds()
	{
		
		if(pickerArea.Contains(Event.current.mousePosition) && Input.GetMouseButton(0))
		{
			if(!checkPickerDrag)
			{
				checkPickerDrag = true;
				pickerDragPos = Event.current.mousePosition;
			}
			else
			{
				// Only x is compared; Event and Input positions both measure x from the left edge
				// of the screen.
				swipeOffset = (int)(pickerDragPos.x - Input.mousePosition.x);
				oldSwipeOffset = swipeOffset;
				pickerArea.x = newPosition - swipeOffset;
			}
		}

		// On release, a finished swipe moves one world only. A leftward drag goes to the next
		// world and a rightward drag to the previous one, clamped to the ends of the list.
		if(!Input.GetMouseButton(0))
		{
			checkPickerDrag = false;
			if(isDragging)
			{
				if(swipeOffset < 0 && currentWorld > 0)
					move(1);
				else if (swipeOffset > 0 && currentWorld+1 < worlds.Length)
					move(-1);
				swipeOffset = 0;
			}
		}
		
		// While a slide is running, x eases from the old to the new position. Afterwards, it snaps
		// to the target unless the user is still dragging.
		if(!showLevels && translationStartTime != -1 && Time.time < translationStartTime + translationDuration)
			pickerArea.x = Interpolation.sqrtInterpolate(oldPosition, newPosition, translationDuration, translationStartTime);
		else
		{
			if(!showLevels && !isDragging)
			{
				pickerArea.x = newPosition;
				translationStartTime = -1;
			}
		}
		
		// Completes a return from the level grid once its fade is over: the strip goes back to its
		// rest row and is re-aimed at currentWorld.
		if(showLevels && restoreWorlds && mainFadeStartTime == -1)
		{
			showLevels = false;
			restoreWorlds = false;
			newPosition = pickerStaticArea.x;
			pickerArea.y = pickerStaticArea.y;
			for(int i = 0; i < currentWorld; i++)
				newPosition -= Screen.width/2;
		}
		
		if(GUI.Button(new Rect(Screen.width*0.025f, Screen.height*0.05f, Screen.height*0.1f, Screen.height*0.1f), string.Empty, "backButton"))
		{
			audioSourceSfx.PlayOneShot(backSound);
			mainFadeStartTime = Time.time;
			oldAlpha = 1;
			newAlpha = 0;
			backToMenu = true;
		}
		
		// Icons are laid out inside the group, so moving pickerArea.x slides them all together.
		// Each icon is pickerArea.height square and spaced half a screen apart.
		GUI.BeginGroup(pickerArea);
		
		Rect rect = new Rect();
		
		for(int i = 0; i < worlds.Length; i++)
		{
			rect = new Rect(i*(Screen.width/2), 0, pickerArea.height, pickerArea.height);
			GUI.DrawTexture(rect, worlds[i].icon);
			
			// A click is accepted either from the IMGUI button when no drag is active, or in the
			// mouse release's own pass when the last swipe stayed within 30 px, so small jitters
			// still count as taps and one tap acts once.
			if((GUI.Button(rect, string.Empty, "voidSkin") && !isDragging) || (rect.Contains(Event.current.mousePosition) && oldSwipeOffset < 30 && oldSwipeOffset > -30 && Input.GetMouseButtonUp(0) && Event.current.type == EventType.MouseUp))
			{
				// Tapping any off-centre icon moves just one step toward it, even if it is several
				// worlds away. Tapping the centred icon opens its levels only if the world is
				// accessible and has at least one level.
				if(currentWorld < worlds[i].index)
					move(-1);
				else if (currentWorld != worlds[i].index)
					move(1);
				else if(currentWorld == worlds[i].index && playerData.getWorldProgression(worlds[i].index).hasAccess() && !showLevels && worldsPrefab != null && worldsPrefab.worldsAssets[i].levelShortcutInfo.Length > 0)
				{
					playerData.setCurrentWorld(worlds[i].index);
					showLevels = true;
					levelList = worlds[i].levelShortcutInfo;
					
					mainFadeStartTime = Time.time;
					useBackgroundFade(true);
					worldBackgroundTexture = worlds[i].background;
					oldAlpha = 1;
					newAlpha = 0;
				}
			}
			
			// Locked worlds get a half-size overlay centred on their icon.
			if(!playerData.getWorldProgression(worlds[i].index).hasAccess())
				GUI.DrawTexture(new Rect(i*(Screen.width/2) + pickerArea.height/2 - pickerArea.height/2/2, pickerArea.height/2 - pickerArea.height/2/2, pickerArea.height/2, pickerArea.height/2), forbiddenTexture);
			
		}
		
		GUI.EndGroup();
		
		if(currentWorld > 0)
		{
			// The hover sound plays once on entering the arrow and re-arms when the pointer leaves
			// it.
			if(prevRect.Contains(Event.current.mousePosition) && !audioSourceSfx.mute && !hoverPrevRect)
			{
				audioSourceSfx.PlayOneShot(hoverClip);
				hoverPrevRect = true;
			}
			else if (!prevRect.Contains(Event.current.mousePosition))
				hoverPrevRect = false;
			// Arrow clicks are ignored while a slide is still running.
			if(GUI.Button(prevRect, string.Empty, "worldPrev") && translationStartTime == -1)
				move(1);
		}
		if(currentWorld < worlds.Length-1)
		{
			if(nextRect.Contains(Event.current.mousePosition) && !audioSourceSfx.mute && !hoverNextRect)
			{
				audioSourceSfx.PlayOneShot(hoverClip);
				hoverNextRect = true;
			}
			else if (!nextRect.Contains(Event.current.mousePosition))
				hoverNextRect = false;
			if(GUI.Button(nextRect, string.Empty, "worldNext") && translationStartTime == -1)
				move(-1);
		}
		
		GUI.Box(parchmentRect, string.Empty, "infoRectStyle");
		
		GUI.BeginGroup(infoRect);
		
		// The world name and the level count are shown only for worlds that contain levels; the
		// subtitle is always shown.
		if(worlds[currentWorld].levelShortcutInfo.Length > 0)
			GUI.Label(new Rect(0, 0, infoRect.width, Screen.height*0.08f), worlds[currentWorld].getWorldName(), "worldName");
		
		GUI.Label(new Rect(0, Screen.height*0.10f, infoRect.width, Screen.height*0.02f), worlds[currentWorld].getWorldSubTitle(), "subName");
		
		// A level counts as done when its achieved score is above zero.
		int nbLevelsDone = 0;
		for(int i = 0; i < playerData.getWorldProgression(currentWorld).levelScores.Length; i++)
			if(playerData.getWorldProgression(currentWorld).levelScores[i].score.achievedLevelScore > 0)
				nbLevelsDone++;
		
		if(worlds[currentWorld].levelShortcutInfo.Length > 0)
			GUI.Label(new Rect(0, Screen.height*0.21f, infoRect.width, Screen.height*0.02f), localizationManager.GetText("LEVELS") + " : " + nbLevelsDone + " / " + playerData.getWorldProgression(currentWorld).levelScores.Length, "score");
		
		GUI.EndGroup();
		
		// Restores full opacity so the frame that OnGUI draws next is not faded by this content's
		// alpha.
		Color c = GUI.color;
		c.a = 1;
		GUI.color = c;
	}

	/// <summary>
	/// Draws up to maxLines rows of level buttons with stars, and a banner or purchase button over
	/// each later row whose difficulty is not open.
	/// </summary>
	public void drawLevels()
	{
		if(GUI.Button(new Rect(Screen.width*0.025f, Screen.height*0.05f, Screen.height*0.1f, Screen.height*0.1f), string.Empty, "backButton"))
		{
			audioSourceSfx.PlayOneShot(backSound);
			restoreWorlds = true;
			oldPosition = -(Screen.height*0.5f);
			newPosition = (Screen.height-Screen.height*0.45f)/4;
			
			mainFadeStartTime = Time.time;
			useBackgroundFade(true);
			oldAlpha = 1;
			newAlpha = 0;
		}

		GUI.BeginGroup(levelsArea);

		int index = 0;

		// Lists of six or more levels start near the top. Shorter lists sit vertically centred,
		// and center lays their single row out with equal slots.
		float ypos = (levelList.Length >= maxColumns) ? Screen.height * 0.08f : levelsArea.height/2 - levelRectDim.height/2;
		bool center = (levelList.Length <= maxColumns);
		for (int line = 0; line < maxLines && index < levelList.Length; line++)
		{
			ypos += (line != 0) ? levelRectDim.height * 1.1f : 0;
			int levelsLeft = levelList.Length - index;
			for (int column = 0; column < maxColumns && index < levelList.Length; column++, index++)
			{
				// A short final row spreads its buttons evenly over the whole width. Full rows use
				// maxColumns + 1 equal gaps; for example, a width of 800 with 6 buttons of 100
				// leaves gaps of about 28.6.
				float xTempPos = levelsArea.width/levelsLeft * column + (levelsArea.width/levelsLeft - levelRectDim.width)/2;
				float xpos = column * levelRectDim.width + (column + 1) * (levelsArea.width - maxColumns * levelRectDim.width) / (maxColumns + 1);
				float xLayPos = (center) ? xTempPos : xpos;
				
				// check if accessible
				bool isAccessible = (index == 0 || (playerData.getScoreLevel(currentWorld, index-1) > 0 && playerData.hasAccessToDifficultLevel(currentWorld, index)));

				if (playerData.isFreemium)
				{
					// In freemium mode the row must also be unlocked, since levelUnlocked is
					// indexed by row number.
					isAccessible = (playerData.levelUnlocked[line] && isAccessible);
				}

				if (isAccessible)
				{
					// levelStyle lives in the shared skin, so its textures are set again for every
					// button; the locked branch below sets its hover state on a copy.
					customSkin.GetStyle("levelStyle").normal.background = umbrella;
					customSkin.GetStyle("levelStyle").hover.background = umbrellaHover;
				}
				else
				{
					customSkin.GetStyle("levelStyle").normal.background = lockedUmbrella;
					customSkin.GetStyle("levelStyle").hover.background = lockedUmbrellaHover;
				}
				
				Rect buttonPosition = new Rect(xLayPos, ypos, levelRectDim.width, levelRectDim.height);
				
				// currentHoverLevelRect remembers the hovered button, so the hover sound plays
				// once per entry rather than every frame.
				if(isAccessible && buttonPosition.Contains(Event.current.mousePosition) && !audioSourceSfx.mute && currentHoverLevelRect != buttonPosition)
				{
					audioSourceSfx.PlayOneShot(hoverClip);
					currentHoverLevelRect = buttonPosition;
				}
				else if (isAccessible && !buttonPosition.Contains(Event.current.mousePosition) && buttonPosition == currentHoverLevelRect)
					currentHoverLevelRect = new Rect(0,0,0,0);
				
				GUIStyle tempStyleLevel = null;
				
				if(isAccessible)
				{
					// The label shows the one-based level number, and the level's name is passed
					// as the tooltip.
					if(GUI.Button(buttonPosition, new GUIContent(string.Empty + (levelList[index].index+1), levelList[index].levelName), "levelStyle"))
					{
						audioSourceSfx.PlayOneShot(clicSound);
						loadLevel(levelList[index].index);
					}
				}
				else
				{
					// Locked levels are drawn as a Box whose hover look matches its normal look,
					// so they give no visual feedback.
					tempStyleLevel = new GUIStyle(customSkin.GetStyle("levelStyle"));
					tempStyleLevel.hover.background = tempStyleLevel.normal.background;
					tempStyleLevel.hover.textColor = tempStyleLevel.normal.textColor;
					GUI.Box(buttonPosition, new GUIContent(string.Empty + (levelList[index].index+1), levelList[index].levelName), tempStyleLevel);
				}
				LevelProgression levelProgression = playerData.getWorldProgression(currentWorld).levelScores[index];
				
				// Stars are hidden during the final fade.
				if(finalFadeStartTime == -1)
				{
					// The star strip is 0.8 × the button width, nudged left by half the strip of
					// maximum stars. At a height of 1080 the button is 194.4, the strip 155.5
					// wide, and with 3 stars each slot is 51.8 for a 43.2 star.
					Rect scorePos = new Rect(xLayPos + levelRectDim.width/2 - levelRectDim.width*0.07f - levelProgression.score.getAchievementsMax()*Screen.height*0.04f/2, ypos + levelRectDim.height*0.8f, levelRectDim.width*0.8f, Screen.height*0.045f);
					
					GUI.BeginGroup(scorePos);

					// Earned stars fill the first slots, then grey empty stars fill the rest up to
					// the maximum.
					for(int i = 0; i < levelProgression.score.achievements; i++)
						GUI.DrawTexture(new Rect(i*scorePos.width/levelProgression.score.getAchievementsMax() + (scorePos.width/levelProgression.score.getAchievementsMax() - Screen.height*0.04f)/2, 0, Screen.height*0.04f, Screen.height*0.04f), fullStarTexture);
					
					Color oldColor = GUI.color;
					// Empty stars are tinted grey at the fade's alpha, and the previous colour is
					// restored afterwards.
					GUI.color = new Color(0.6f, 0.6f, 0.6f, oldColor.a);
					
					for(int i = levelProgression.score.achievements; i < levelProgression.score.getAchievementsMax(); i++)
						GUI.DrawTexture(new Rect(i*scorePos.width/levelProgression.score.getAchievementsMax() + (scorePos.width/levelProgression.score.getAchievementsMax() - Screen.height*0.04f)/2, 0, Screen.height*0.04f, Screen.height*0.04f), emptyStarTexture);
					GUI.color = oldColor;
					
					GUI.EndGroup();
				}
			}
			// Rows after the first check their difficulty. The banner is drawn only when blocked
			// is false, meaning no access, and the message key is the prefix plus the row number.
			if(line > 0)
			{
				bool blocked = playerData.hasAccessToDifficulty(line);
				string difficultyMessage = "LEVEL_ACCESS_";
				if (playerData.isFreemium)
				{
					blocked = playerData.levelUnlocked[line];
					difficultyMessage = "LEVEL_ACCESS_FREEMIUM_";
				}
				
				if(!blocked)
				{
					if (playerData.isFreemium)
					{
						// The button keeps a 7.52:1 aspect at 80% of the grid width and is centred
						// vertically on the row.
						if (GUI.Button(new Rect(levelsArea.width *0.1f, ypos + (levelRectDim.height/2) - levelsArea.width * 0.8f / 7.52f / 2f, levelsArea.width*0.8f, levelsArea.width * 0.8f / 7.52f), string.Empty, "UnlockLevels"))
						{
							// The store answers for this line's block; only a paid purchase unlocks it.
							if (InAppStore.Purchase("levels_block_" + line))
								playerData.DifficultyStepUnlock(string.Empty + line);
						}
					}
					else
						GUI.DrawTexture(new Rect(0, ypos + (levelRectDim.height/4), levelsArea.width, levelRectDim.height/2), blockedLevelTexture);
					
					GUI.Label(new Rect(0, ypos + (levelRectDim.height/4), levelsArea.width, levelRectDim.height/2), localizationManager.GetText(difficultyMessage + line), "levelAccessStyle");
				}
				
			}
		}
		
		// Restores full opacity for the frame drawn afterwards.
		GUI.EndGroup();
		Color c = GUI.color;
		c.a = 1;
		GUI.color = c;
	}

	/// <summary>
	/// Records the chosen level and starts the final fade; OnGUI switches to the game once that
	/// fade ends.
	/// </summary>
	public void loadLevel(int index)
	{
		playerData.setCurrentLevel(index);
		finalFadeStartTime = Time.time;
	}

	public void useBackgroundFade(bool b)
	{
		backgroundFade = b;
	}

	/// <summary>
	/// factor +1 goes to the previous world and −1 to the next one, and nothing happens in the
	/// level view. Starting from pickerArea.x lets a slide continue from wherever a drag left the
	/// strip. For example, move(−1) from world 1 on a 1920-wide screen gives world 2 and lowers
	/// newPosition by 960.
	/// </summary>
	public void move(int factor)
	{
		if (!showLevels)
		{
			audioSourceSfx.PlayOneShot(swipeSound);
			currentWorld += -factor;
			oldPosition = pickerArea.x;
			newPosition += factor * Screen.width/2;
			translationStartTime = Time.time;
		}
	}
}
