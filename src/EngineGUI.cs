/*
 * Runs the in-level screen of a piece-rotation puzzle through Unity's immediate-mode GUI. Each
 * OnGUI pass draws the background, the placed pieces rotated around the play area's center, the
 * level title, the rotate and joker controls, a pause overlay and a tutorial arrow, and once the
 * level is cleared it draws the animated score screen instead. Update turns clicks recorded by
 * OnGUI into piece selection through checkCursor, detects double clicks, and clears the level when
 * every expected piece is placed at a rotation whose remainder by its correct rotation is zero or
 * below. Animations run on start-time fields that hold -1 when idle and are compared with
 * Time.time each frame. resetEngine must run before any drawing, because it finds the controllers
 * and player data and lays out every screen rectangle; displayGameEngine(true) calls it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EngineGUI : MonoBehaviour {
	public GUISkin titleCustomSkin;
	public GUISkin levelCustomSkin;
	public GUISkin hintsCustomSkin;
	public GUISkin playCustomSkin;
	public GUISkin achievementsCustomSkin;
	public GUISkin optionsCustomSkin;
	public GUISkin controlsCustomSkin;
	public GUISkin scoreScreenCustomSkin;

	public Texture2D interfaceTexture;
	public Texture2D backgroundTexture;
	public Texture2D scoreScreenTexture;
	public Texture2D pauseOverlayTexture;
	public Texture2D starTexture;
	public Texture2D starTextureEmpty;
	public Texture2D logoTexture;
	public Texture2D bgTexture;
	public Texture2D leftTreeTexture;
	public Texture2D cacheTexture;
	public Texture2D calcoLogo;
	public GameObject playerDataPrefab;

	/// <summary>
	/// The selection border is made by drawing the piece texture four times, shifted this many
	/// pixels left, right, up and down, in selectionBorderColor; 0 draws no border.
	/// </summary>
	public int selectionBorderWidth = 2;
	public Color defaultBackgroundColor = Color.black;
	public Color selectionBackgroundColor = new Color (0.2f, 0.2f, 0.2f);
	public Color selectionBorderColor = Color.white;

	/// <summary>
	/// When true, the selected piece is skipped in the main drawing loop and drawn again after all
	/// others, so it shows on top.
	/// </summary>
	public bool selectionOnFront = false;
	public float initialFadeDuration = 0.6f;
	public float displayBigTitleDuration = 2.0f;
	public float pieceFadeDuration = 0.3f;
	public float pieceRotationDuration = 1f;
	public float buttonRotationDuration = 1;
	public float finalFadeDuration = 3.0f;
	public float finalTextureFreezeDuration = 1.0f;
	public float translationDuration = 1.0f;
	public float revealDuration = 1.5f;

	/// <summary>
	/// A held selected piece turns into a drag only after the button has been held at least
	/// dragDelay seconds and the cursor has moved more than dragDistance pixels from where the hold
	/// began.
	/// </summary>
	public float dragDelay = 1.0f;
	public float dragDistance = 30.0f;

	/// <summary>
	/// Score templates whose "X" is replaced by the matching value in displayScreenScore.
	/// </summary>
	public string scoreText = string.Empty;
	public string bonusJokerText = string.Empty;
	public string bonusManipText = string.Empty;
	public string bonusRot = string.Empty;
	public string bonusTimeText = string.Empty;
	public string baseScoreText = string.Empty;
	public string newJokersText = string.Empty;
	public string jokersButtonTooltipText = string.Empty;
	public string rotateButtonTooltipText = "Faire pivoter la piece";
	public string mainScreenButtonTooltipText = "Retour au menu principal";
	public string worldChooseButtonTooltipText = "Selection du niveau";
	public string retryButtonTooltipText = "Recommencer le niveau";
	public string nextLevelButtonTooltipText = "Niveau suivant";

	private CalcomaniaController levelController;
	private PlayerData playerData;
	private ScoringController scoringController;

	private LevelContent currentlevelContent = null;
	private PieceInformation currentSelectedPiece;
	/// <summary>
	/// Pieces taken out of the picker by jokerRemovePiece; the win check in Update subtracts their
	/// count from the level's piece count.
	/// </summary>
	private PieceInformation[] removedPieces;

	private bool helpOn;
	public Texture2D helpTexture;

	private bool displayGame;
	private bool displayScore;
	private bool displayFinalPicture;

	/// <summary>
	/// Square of 0.75 screen height centered on screen; playAreaDim has the same size at the origin
	/// and is used for drawing inside the GUI group that starts at playArea.
	/// </summary>
	private Rect playArea;
	private Rect playAreaDim;
	private Rect rotateButtonRect;

	private Rect scoreScreenArea;
	private Rect scoreFinalTextureInitialArea;
	private Rect scoreFinalTextureMiniArea;
	private Rect scoreFinalTextureRect;

	private float thumbDim;

	/// <summary>
	/// Minimum texel alpha, 0 to 1, that counts as a click on a piece in checkCursor.
	/// </summary>
	public float clickedPieceAlphaThreshold = 0.8f;

	public AudioClip jokerUsed;
	public AudioClip piecePlaced;
	public AudioClip pieceRotated;
	public AudioClip levelFinished;

	/// <summary>
	/// Each of these timers holds -1 while its animation is idle and the Time.time of its start
	/// while it runs.
	/// </summary>
	private float initialFadeStartTime = -1;
	private float displayBigTitleStartTime = -1;
	private float pieceFadeStartTime = -1;
	private float buttonRotationStart = -1;
	private float pieceRotationStartTime = -1;
	private float finalFadeStartTime = -1;
	private float finalTextureFreezeStartTime = -1;
	private float translationFinalTextureStartTime = -1;
	/// <summary>
	/// Not initialized to -1 like the others; it is read only while displayFinalPicture is true,
	/// which jokerRevealArea sets together with it.
	/// </summary>
	private float revealStartTime;

	/// <summary>
	/// OnGUI writes each mouse-down position inside the play area to userClick; Update handles it
	/// once, when it differs from currentUserClick.
	/// </summary>
	private Vector2 userClick = Vector2.zero;
	private Vector2 currentUserClick = Vector2.zero;

	private float pieceDragStartTime;
	private Vector2 pieceDragStartCoordinates = Vector2.zero;

	/// <summary>
	/// Angle of the rotate button, eased toward newButtonRotation, which grows by 90 on each press.
	/// </summary>
	private float currentButtonRotation = 0;
	private float newButtonRotation = 0;

	private Rect draggingBackRect;
	private Texture2D draggingBackTexture;

	/// <summary>
	/// pauseStartTime is -1 when not paused; totalPauseTime adds up finished pauses so computeScore
	/// can remove them from the play time.
	/// </summary>
	private float pauseStartTime = -1;
	private float totalPauseTime = 0;

	private bool soundOn = true;

	public AudioSource audioSource;
	private AudioSource audioSfxSource;

	private LocalizationManager localizationManager;

	public AudioClip hoverClip;
	public AudioClip clicClip;

	private TutoBehaviour tutoBehaviour;
	private PickerArea pickerArea;

	/// <summary>
	/// Time of the last mouse release that could start a double click, or -1 when none.
	/// </summary>
	public float doubleClickStart = -1;

	/// <summary>
	/// Set by lockClicks for 0.4 s after a double click; mouseUp ignores releases while it is true.
	/// </summary>
	public bool disableClicks = false;

	public Texture2D arrowForPicker;
	public Texture2D arrowForButton;

	private float arrowPingPongStarted = -1;
	private float arrowPingPongDuration = 1f;

	/// <summary>
	/// Start time of the bouncing arrow over the rotate button, set in resetEngine during the
	/// tutorial level.
	/// </summary>
	private float arrowPingPong2Started = -1;
	private float arrowPingPong2Duration = 1f;

	/// <summary>
	/// True when the player has no achieved levels, which turns on the tutorial arrows over the
	/// picker and rotate button.
	/// </summary>
	private bool firstLevelPlayed = false;
	private bool clickedOnPicker = false;
	private bool clickedOnRotateButton = false;

	/// <summary>
	/// Holds the value returned by computeScore when the level is cleared and is shown as "+ N
	/// jokers" on the score screen.
	/// </summary>
	public int jokersWon = 0;

	private bool hoverMainMenu, hoverLevelSelection, hoverRetry, hoverNextLevel;

	/// <summary>
	/// Start time of the current star's fade on the score screen; currentStar counts the stars
	/// revealed so far, up to 3.
	/// </summary>
	private float scoreFadeAndScale = -1;
	private float scoreFadeDuration = 1.5f;
	private bool scoreIsDisplayed;
	private int currentStar;

	public virtual void Awake ()
	{
		// Components on this GameObject; pickerArea is needed by resetEngine and Update, so it
		// must be found here before the game is shown.
		audioSource = GetComponent (typeof(AudioSource)) as AudioSource;
		tutoBehaviour = GetComponent (typeof(TutoBehaviour)) as TutoBehaviour;
		pickerArea = GetComponent (typeof(PickerArea)) as PickerArea;
	}

	public virtual void Start ()
	{
		// Both objects are found by name, so a scene without an object named "AudioSfxSource" or
		// "LocalizationManager" makes these lines throw.
		audioSfxSource = GameObject.Find ("AudioSfxSource").GetComponent (typeof(AudioSource)) as AudioSource;
		localizationManager = (LocalizationManager)GameObject.Find ("LocalizationManager").GetComponent (typeof(LocalizationManager));
	}

	/// <summary>
	/// Two releases less than 0.4 s apart form a double click; the pair is then cleared and
	/// releases are ignored for 0.4 s. Example: releases at 10.0 and 10.3 give a double click, and
	/// one at 10.5 is dropped instead of starting a new pair.
	/// </summary>
	public virtual void mouseUp ()
	{
		if (disableClicks) return;
		if (doubleClickStart <= 0 || Time.time - doubleClickStart >= 0.4f) {
			doubleClickStart = Time.time;
		} else {
			OnDoubleClick ();
			doubleClickStart = -1;
			StartCoroutine (lockClicks ());
		}
	}

	/// <summary>
	/// Coroutine that blocks mouseUp for 0.4 s, so a third quick release does not begin another
	/// double click.
	/// </summary>
	public virtual IEnumerator lockClicks () {
		disableClicks = true;
		yield return new WaitForSeconds (0.4f);
		disableClicks = false;
	}

	/// <summary>
	/// Calls checkCursor with Click again, which reselects the topmost opaque piece under the last
	/// click, then removes the selected piece from the play area.
	/// </summary>
	public virtual void OnDoubleClick() {
		if (playArea.Contains (Input.mousePosition) 
			&& checkCursor (currentUserClick, CursorState.Click))
			currentlevelContent.removeSelectedPiece ();
	}

	public virtual void Update ()
	{	
		bool check = false;
		// A new click selects the topmost opaque piece under it; if no piece is hit while a piece
		// index is being dragged, the selection is dropped.
		if (userClick != currentUserClick) {
			currentUserClick = userClick;
			check = checkCursor (currentUserClick, CursorState.Click);
			if (!check && currentlevelContent != null && currentlevelContent.getCurrentIndexDragged () >= 0)
				deselect ();  
		}
		if (currentlevelContent != null) {
			// The win check runs only when every piece not removed by a joker is placed and no
			// rotation animation is under way, so a piece still turning is not judged at its
			// target angle early.
			if (currentlevelContent.getCurrentPlayedPieces ().Length == (currentlevelContent.getPieces ().Length - (removedPieces == null? 0 : removedPieces.Length))) {
				if (pieceRotationStartTime == -1 || Time.time - pieceRotationStartTime >= pieceRotationDuration) {
					PieceInformation[] pieces = currentlevelContent.getPieces ();
					PieceInformation[] currentPlayed = currentlevelContent.getCurrentPlayedPieces ();
					int count = 0;
					for (int i = 0; i < currentPlayed.Length; i++) {
						float currentRotation = currentPlayed [i].newRotation;
						float correctRotation = currentPlayed [i].correctRotation;
						// Counts pieces whose rotation leaves a positive remainder. Example with
						// correctRotation 180: newRotation 270 leaves 90 and counts as wrong, 360
						// leaves 0 and counts as right.
						if (!(currentRotation % correctRotation <= 0))
							count++;
					}
					if (count == 0) { // on a gagne
						currentlevelContent.setLevelCleared ();
						deselect ();
					}
				}
			}
		}

		// Releases are handled only while the game screen is shown.
		if (Input.GetMouseButtonUp (0) && displayGame) {
			mouseUp ();
		}
		// On the tutorial level, the picker arrow is hidden once any piece is on the board.
		if (firstLevelPlayed && currentlevelContent.getCurrentPlayedPieces ().Length > 0) {
			clickedOnPicker = true;
			pickerArea.displayTutoArrow (false);
		}
	}

	public virtual void OnGUI ()
	{	
		if (displayGame) {
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), bgTexture);
			if (!displayScore) {
				// For initialFadeDuration after the screen is shown, GUI.color alpha rises from 0
				// to 1; because GUI.color persists, every draw later in this pass uses that alpha.
				// The timer is reset to -1 once it has run out.
				if (initialFadeStartTime != -1 && Time.time < initialFadeStartTime + initialFadeDuration) {
					float opacity = Interpolation.linearInterpolate (0, 1f, initialFadeDuration, initialFadeStartTime);
					Color c = GUI.color;
					c.a = opacity;
					GUI.color = c;
				}	else if (initialFadeStartTime != -1) {
					initialFadeStartTime = -1;
				}

				// The selection is read again each pass, so drawing and controls follow changes
				// made by Update or by jokers.
				if (currentlevelContent != null)
					currentSelectedPiece = currentlevelContent.getSelectedPiece ();

				if (currentlevelContent != null)
					drawPlayArea ();

				// Covers the left, top and right of the screen around a frame 1.2 times the play
				// area with the background, hiding whatever is drawn outside it; skipped while the
				// final picture moves to the score screen so it is not covered.
				if (translationFinalTextureStartTime == -1) {
					GUI.DrawTexture (new Rect (0, 0, Screen.width / 2 - playAreaDim.width * 1.2f / 2, Screen.height), bgTexture);
					GUI.DrawTexture (new Rect (Screen.width / 2 - playAreaDim.width * 1.2f / 2, 0, playAreaDim.width * 1.2f, Screen.height / 2 - playAreaDim.height * 1.2f / 2), bgTexture);
					GUI.DrawTexture (new Rect (Screen.width / 2 + playAreaDim.width * 1.2f / 2, 0, Screen.width / 2 - playAreaDim.width * 1.2f / 2, Screen.height), bgTexture);
				}
				// The frame texture, 1.2 times the play area and centered, drawn over the pieces.
				GUI.DrawTexture (
					new Rect (
						Screen.width / 2 - playAreaDim.width * 1.2f / 2, 
						Screen.height / 2 - playAreaDim.height * 1.2f / 2, 
						playAreaDim.width * 1.2f, 
						playAreaDim.height * 1.2f), 
					cacheTexture);
				// Once the level is cleared, alpha falls from 1 to 0 over finalFadeDuration for
				// everything drawn after this point in the pass.
				if (finalFadeStartTime != -1) {
					float opacity = Interpolation.linearInterpolate (1f, 0, finalFadeDuration, finalFadeStartTime);
					Color c = GUI.color;
					c.a = opacity;
					GUI.color = c;
				}			
			
				if (!currentlevelContent.isLevelCleared () )
					drawLevelTitle ();

				if (finalFadeStartTime == -1)
					GUI.DrawTexture (new Rect (0, 0, Screen.height * 0.723f, Screen.height), leftTreeTexture);
			
				if (!currentlevelContent.isLevelCleared () )
					drawControlsArea ();


				// Only presses inside the play area are recorded; Update turns them into
				// selection.
				if (Input.GetMouseButtonDown (0) && playArea.Contains (Event.current.mousePosition)) {
					userClick = Event.current.mousePosition;
				}
				// PAUSE OVERLAY
				if (pauseStartTime != -1) {
					// The logo is drawn at 40% of screen width and centered vertically, its height
					// being its width divided by 3.949; the overlay texture is then drawn over the
					// whole screen.
					GUI.DrawTexture (
                        new Rect (
                            Screen.width * 0.30f,
                            Screen.height / 2 - Screen.width * 0.40f / 3.949f / 2,
                            Screen.width * 0.40f,
                            Screen.width * 0.40f / 3.949f),
                        logoTexture);
					GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), pauseOverlayTexture);
				}


				// Tutorial arrow over the rotate button, shown until the button is first pressed.
				// PingPong limited to 0.5 keeps the Lerp factor between 0 and 0.5, so with rect y
				// 100 and height 40 the arrow moves between y 80 and 90.
				if (firstLevelPlayed && !clickedOnRotateButton && currentSelectedPiece != null) {
					float position = Mathf.Lerp (rotateButtonRect.y - (rotateButtonRect.height / 2), rotateButtonRect.y, Mathf.PingPong ((Time.time - arrowPingPong2Started) / arrowPingPong2Duration, 0.5f));
					GUI.DrawTexture (new Rect (rotateButtonRect.x + rotateButtonRect.width / 2 - Screen.height * 0.1f / 2, position, Screen.height * 0.1f, Screen.height * 0.1f), arrowForButton);
				}
			} else {
				// Once displayScore is set, the score screen is drawn instead of the board.
				displayScreenScore ();
			}
		}
	}

	/// <summary>
	/// Hit test: the position is mapped into each piece's texture pixels, turned by the piece's
	/// rotation around the texture center, and the texel's alpha is compared with
	/// clickedPieceAlphaThreshold. Returns false when the level is cleared or no piece is hit.
	/// </summary>
	public virtual bool checkCursor (Vector2 pos, CursorState stateToCheck)
	{
		if (currentlevelContent.isLevelCleared ())
			return false;

		PieceInformation[] currentPlayed = currentlevelContent.getCurrentPlayedPieces ();

		bool hoverPiece = false;
		for (int i = currentPlayed.Length - 1; i >= 0 && !hoverPiece; i--) {
			if (currentPlayed [i] != null) {
				int textureWidth = currentPlayed [i].texture.width;
				int textureHeight = currentPlayed [i].texture.height;

				// Scales the GUI position to texture pixels and flips y, because GUI y grows
				// downward while GetPixel counts rows from the bottom. Example: play area at x 200
				// and 600 wide, texture 1024 wide, click at x 500 gives 300 * 1024 / 600 = 512,
				// the texture's center column.
				float newPosX = (pos.x - playArea.x) * textureWidth / playArea.width;
				float newPosY = textureHeight - ((pos.y - playArea.y) * textureHeight / playArea.height);

				float translatedX = newPosX - textureWidth / 2;
				float translatedY = newPosY - textureHeight / 2;
				// Polar form around the texture center, so the piece's rotation can be added to
				// the angle before going back to x and y.
				float angle = Mathf.Atan2 (translatedY, translatedX); 
				float amplitude = Mathf.Sqrt (translatedX * translatedX + translatedY * translatedY);

				angle += currentPlayed [i].currentRotation * Mathf.Deg2Rad;
				newPosX = Mathf.Cos (angle) * amplitude + textureWidth / 2;
				newPosY = Mathf.Sin (angle) * amplitude + textureHeight / 2;

				// Only texels at or above the alpha threshold count as a hit, so clicks on
				// transparent parts of a piece fall through to the pieces beneath. The loop runs
				// from the highest index, which drawing puts on top, and stops at the first hit.
				if (currentPlayed [i].texture.GetPixel (((int)newPosX), (int)newPosY).a >= clickedPieceAlphaThreshold) {
					if (stateToCheck == CursorState.Click) {
						// A click makes the hit piece the selection and passes its index, with the
						// value returned by setSelectedPiece, to the scoring controller.
						scoringController.updateNbClics (currentPlayed [i].index, currentlevelContent.setSelectedPiece (currentPlayed [i], i));
						hoverPiece = true;
					} else if (stateToCheck == CursorState.Hover) {
						hoverPiece = true;
					}
                    else {
                            // Any state other than Click or Hover reports no hit.
                            hoverPiece = false;
    
                    }
				} 
			}
		}

		return hoverPiece;
	}

	public virtual void deselect ()
	{
		// Clears the selection with the index -1.
		currentlevelContent.setSelectedPiece (null, -1);
	}

	public virtual void getLevelContent ()
	{
		// The content is fetched again only when it changed, and the scoring controller is told
		// about the new level; scoringController must be set first, as resetEngine does.
		if (currentlevelContent == null || currentlevelContent != ((CalcomaniaController)GameObject.Find ("CalcomaniaController").GetComponent (typeof(CalcomaniaController))).getLevelContent ()) {
			currentlevelContent = ((CalcomaniaController)GameObject.Find ("CalcomaniaController").GetComponent (typeof(CalcomaniaController))).getLevelContent ();
			scoringController.setCurrentLevel (currentlevelContent);
		}
	}

	/**
	 * Computes the player's score for the current level.
	 * @ReturnType		Int
	 * 					The player's score
	 */
	public virtual int computeScore ()
	{
		// Play time given to scoring is Time.time minus all finished pauses.
		scoringController.updateTime (Time.time - totalPauseTime);
		return scoringController.computeScore ();
	}

	#region reset
	/**
	 * Resets the engine, gathering the data of the CalcomaniaController object
	 * and resetting the current level, the score and the time played.
	 * @ReturnType	void
	 * @Group		reset
	 */
	public virtual void resetEngine ()
	{
		// Finds the level controller and scoring controller, then reuses the existing PlayerData
		// or creates one from the prefab; an angle of 0 gives no rotation.
		levelController = (CalcomaniaController)GameObject.Find ("CalcomaniaController").GetComponent (typeof(CalcomaniaController));
		scoringController = GetComponent (typeof(ScoringController)) as ScoringController;
		if (PlayerData.GetInstance ())
			playerData = PlayerData.GetInstance ();
		else {
			GameObject go = (GameObject)Instantiate (playerDataPrefab, Vector3.zero, Quaternion.AngleAxis (0, Vector3.zero));
			playerData = go.GetComponent (typeof(PlayerData)) as PlayerData;
		}
		if (playerData) {
			// Tutorial mode starts when the achieved-levels list exists and is empty, showing the
			// picker arrow and starting the rotate-button arrow.
			firstLevelPlayed = playerData.getAchievedLevels () != null && playerData.getAchievedLevels ().length == 0;
			if (firstLevelPlayed) {
				clickedOnPicker = false;
				clickedOnRotateButton = false;
				pickerArea.displayTutoArrow (true);
				arrowPingPong2Started = Time.time;
			}
		}

		// Layout from screen size. Example at 1920x1080: the play area side is 810, at x 555 and y
		// 135, and the thumbnail size is 288.
		thumbDim = Screen.width * 0.15f;  
		playArea = new Rect (Screen.width / 2 - Screen.height * 0.75f / 2, Screen.height / 2 - Screen.height * 0.75f / 2, Screen.height * 0.75f, Screen.height * 0.75f);
		playAreaDim = new Rect (0, 0, playArea.width, playArea.height);
		rotateButtonRect = new Rect (Screen.width * 0.032f, Screen.height * 0.6f - Screen.height * 0.26f / 2, Screen.height * 0.15f, Screen.height * 0.15f);
	
		scoreScreenArea = new Rect (0, 0, Screen.width, Screen.height);
		// The final picture moves on the score screen from the play area to a copy scaled to 35%,
		// centered horizontally with its top at 58% of screen height; at 1080 pixels high that is
		// 283.5 pixels square at y 626.4.
		scoreFinalTextureInitialArea = new Rect (playArea);
		scoreFinalTextureMiniArea = new Rect (Screen.width * 0.5f - scoreFinalTextureInitialArea.width * 0.35f / 2, Screen.height * 0.53f + Screen.height * 0.05f, scoreFinalTextureInitialArea.width * 0.35f, scoreFinalTextureInitialArea.height * 0.35f);
		scoreFinalTextureRect = new Rect (playArea);

		// Data is gathered and the level content fetched before the level and score are reset,
		// since resetScore and getLevelContent both need the scoring controller set above.
		levelController.gatherData ();
		getLevelContent ();
	
		displayScore = false;
		removedPieces = null;
		currentSelectedPiece = null;
		pieceRotationStartTime = -1;
		levelController.resetCurrentLevel ();

		resetScore ();
		pauseStartTime = -1;
		totalPauseTime = 0;
		OptionsRollingPanel panel = GetComponent (typeof(OptionsRollingPanel)) as OptionsRollingPanel;
		panel.displayPanel(true); 
		pickerArea.displayPicker(true);

		displayBigTitleStartTime = Time.time;

		currentStar = 0;
		scoreFadeAndScale = -1;
		scoreIsDisplayed = false;

		// Music starts again only when this level uses a different clip, so retrying a level keeps
		// its music playing.
		if (soundOn && audioSource.clip != levelController.getCurrentClipMusic()) {
            audioSource.clip = levelController.getCurrentClipMusic();
			audioSource.Play ();
		}
	}

	public virtual void resetScore ()
	{
		if (!scoringController)
			scoringController = GetComponent (typeof(ScoringController)) as ScoringController;
		scoringController.resetScore ();
	}
	#endregion

	public virtual void drawLevelTitle ()
	{
		// Draws the small title above the play area, then for displayBigTitleDuration a large
		// title over the board whose alpha falls from 1 to 0 on a cubic curve; the previous alpha
		// is restored afterwards so later draws keep the initial fade.
		GUI.skin = levelCustomSkin;
		Rect areaLabel = new Rect (playArea.x, Screen.height*0.06f, playArea.width, Screen.height * 0.05f);
		GUI.BeginGroup(areaLabel);
		GUI.Label(new Rect(0,0,playArea.width, Screen.height * 0.05f), localizationManager.GetText("LEVEL") + " " + currentlevelContent.information.number + " : " + currentlevelContent.information.title, "LevelTitle");
		GUI.EndGroup();
		if (displayBigTitleStartTime != -1 && Time.time < displayBigTitleStartTime + displayBigTitleDuration) {
			float oldOpacity = GUI.color.a;

			float opacity = Interpolation.cubicInterpolate (1f, 0, displayBigTitleDuration, displayBigTitleStartTime);
			Color c = GUI.color;
			c.a = opacity;
			GUI.color = c;
			GUI.Label (playArea, localizationManager.GetText("LEVEL") + " " + currentlevelContent.information.number + " : " + currentlevelContent.information.title, "bigLevelTitle");
			c = GUI.color;
			c.a = oldOpacity;
			GUI.color = c;
		} else if (displayBigTitleStartTime != -1)
			displayBigTitleStartTime = -1;
	}

	public virtual void drawPlayArea ()
	{
		// Draws above most GUI while a piece is dragged.
		if (levelController.isDraggingPiece ())
			GUI.depth = 1;
		else 
			GUI.depth = 5;
		GUI.skin = playCustomSkin;
		GUI.BeginGroup (playArea);   
		GUI.DrawTexture (playAreaDim, backgroundTexture);
		PieceInformation[] currentPlayed = currentlevelContent.getCurrentPlayedPieces ();
		if (currentPlayed != null) {
			// Pieces are drawn in array order, so a higher index lies on top; checkCursor searches
			// from the highest index to match.
			for (int i = 0; i < currentPlayed.Length; i++) {

				if (currentPlayed [i] != null) {
					// equals is set only when a piece is selected and is the same piece as this
					// one.
					bool equals = currentSelectedPiece != null && currentSelectedPiece.Equals (currentPlayed [i]);
					if (equals && selectionOnFront)
						continue;
					if (currentPlayed [i] != null) {
						// Eases currentRotation toward newRotation until pieceRotationDuration has
						// passed since the piece's rotation started, then sets it to newRotation
						// and marks the rotation as done.
						if (currentPlayed [i].startRotation != -1 && Time.time < currentPlayed [i].startRotation + pieceRotationDuration) {
							float t = Mathf.Sqrt ((Time.time - currentPlayed [i].startRotation) / pieceRotationDuration);
							currentPlayed [i].currentRotation = Mathf.SmoothDampAngle (currentPlayed [i].currentRotation, currentPlayed [i].newRotation, ref t, 0.1f);
						} else {
							currentPlayed [i].startRotation = -1;
							currentPlayed [i].currentRotation = currentPlayed [i].newRotation;
						}
					}
					// Draw a colored background for every piece and a border on pieces which are selected
					Matrix4x4 matrix = GUI.matrix;

					// Pieces turn around the center of the square play area.
					GUIUtility.RotateAroundPivot (currentPlayed [i].currentRotation, new Vector2 (playAreaDim.height / 2, playAreaDim.height / 2));
					if (equals && selectionBorderWidth > 0) {
						GUI.color = selectionBorderColor;
						GUI.DrawTexture (new Rect (playAreaDim.x - selectionBorderWidth, playAreaDim.y, playAreaDim.width, playAreaDim.height), currentPlayed [i].texture);
						GUI.DrawTexture (new Rect (playAreaDim.x + selectionBorderWidth, playAreaDim.y, playAreaDim.width, playAreaDim.height), currentPlayed [i].texture);
						GUI.DrawTexture (new Rect (playAreaDim.x, playAreaDim.y - selectionBorderWidth, playAreaDim.width, playAreaDim.height), currentPlayed [i].texture);
						GUI.DrawTexture (new Rect (playAreaDim.x, playAreaDim.y + selectionBorderWidth, playAreaDim.width, playAreaDim.height), currentPlayed [i].texture);
					}

					if (!equals || !selectionOnFront)
					{
						// A signalled piece is tinted dark red; the signal is turned off once its
						// newRotation is an exact multiple of its correct rotation.
						if (currentPlayed [i].isFaultSignaled ()) {
							if (currentPlayed [i].newRotation % currentPlayed [i].correctRotation == 0)
								currentPlayed [i].toggleSignalFault (false);
							GUI.color = new Color (0.345f, 0.027f, 0.027f);
						} else 
							GUI.color = equals ? selectionBackgroundColor : defaultBackgroundColor;
						GUI.DrawTexture (playAreaDim, currentPlayed [i].texture);
					}
					// Matrix and color are restored so the next piece is drawn unrotated and
					// untinted.
					GUI.matrix = matrix;
					GUI.color = Color.white;
				}
			}
			// Draw selected piece once again in order to be on front in case selectionOnFront is true
			if (currentSelectedPiece != null && selectionOnFront && !currentSelectedPiece.isDraggedBack ()) {
				if (currentSelectedPiece.startRotation != -1 && Time.time < currentSelectedPiece.startRotation + pieceRotationDuration) {
					float t = Mathf.Sqrt ((Time.time - currentSelectedPiece.startRotation) / pieceRotationDuration);
					currentSelectedPiece.currentRotation = Mathf.SmoothDampAngle (currentSelectedPiece.currentRotation, currentSelectedPiece.newRotation, ref t, 0.1f);
				} else {
					currentSelectedPiece.startRotation = -1;
					currentSelectedPiece.currentRotation = currentSelectedPiece.newRotation;
				}
				float newOpacity = -1;
				// Only the last placed piece fades in, from alpha 0 to 1 over pieceFadeDuration
				// after fadePiece; newOpacity stays -1 otherwise and the alpha is left as is.
				if (currentSelectedPiece.index == currentlevelContent.lastPlayedPiece)
					if (pieceFadeStartTime != -1 && Time.time < pieceFadeStartTime + pieceFadeDuration)
						newOpacity = Interpolation.linearInterpolate (0, 1f, pieceFadeDuration, pieceFadeStartTime);
					else if (pieceFadeStartTime != -1)
						pieceFadeStartTime = -1;
				Matrix4x4 matrix = GUI.matrix;
				GUIUtility.RotateAroundPivot (currentSelectedPiece.currentRotation, new Vector2 (playAreaDim.height / 2, playAreaDim.height / 2));
				if (selectionBorderWidth > 0) {
					GUI.color = selectionBorderColor;
					if (newOpacity != -1) {
						Color c = GUI.color;
						c.a = newOpacity;
						GUI.color = c;
					}
					GUI.DrawTexture (new Rect (playAreaDim.x - selectionBorderWidth, playAreaDim.y, playAreaDim.width, playAreaDim.height), currentSelectedPiece.texture);
					GUI.DrawTexture (new Rect (playAreaDim.x + selectionBorderWidth, playAreaDim.y, playAreaDim.width, playAreaDim.height), currentSelectedPiece.texture);
					GUI.DrawTexture (new Rect (playAreaDim.x, playAreaDim.y - selectionBorderWidth, playAreaDim.width, playAreaDim.height), currentSelectedPiece.texture);
					GUI.DrawTexture (new Rect (playAreaDim.x, playAreaDim.y + selectionBorderWidth, playAreaDim.width, playAreaDim.height), currentSelectedPiece.texture);
				}
				if (currentSelectedPiece.isFaultSignaled ()) {
					if (currentSelectedPiece.newRotation % currentSelectedPiece.correctRotation == 0)
						currentSelectedPiece.toggleSignalFault (false);
					GUI.color = new Color (0.345f, 0.027f, 0.027f);
				} else 
					GUI.color = selectionBackgroundColor;
				if (newOpacity != -1) {
					Color c = GUI.color;
					c.a = newOpacity;
					GUI.color = c;
				} 				
				GUI.DrawTexture (playAreaDim, currentSelectedPiece.texture);
				GUI.matrix = matrix;
				GUI.color = Color.white;
			}
		}

		// On the first pass after clearing, the panel and picker are hidden, the score is
		// computed, the final fade starts and the sound plays; once finalFadeDuration has passed,
		// the score screen takes over.
		if (currentlevelContent.isLevelCleared ()) {
			if (finalFadeStartTime == -1) {
				OptionsRollingPanel panel = GetComponent (typeof(OptionsRollingPanel)) as OptionsRollingPanel;
				panel.displayPanel(false);
				pickerArea.displayPicker(false);
				jokersWon = computeScore ();
				finalFadeStartTime = Time.time;
				audioSfxSource.PlayOneShot (levelFinished);
			}
			if ((finalFadeStartTime != -1) && (Time.time - finalFadeStartTime > finalFadeDuration)) {
				displayScore = true;
				finalTextureFreezeStartTime = Time.time;
			}

			StartCoroutine (Fade.use.GUIFade (playArea, currentlevelContent.information.finalTexture, 0, 1f, finalFadeDuration, EaseType.In));
		}
		GUI.EndGroup ();
		// With a selected piece held in the play area, or already dragged, and no thumbnail drag,
		// the piece becomes a drag back to the picker after dragDelay once the cursor is farther
		// than dragDistance from the start point. Example: moving from (100,100) to (120,125) is
		// about 32 pixels, beyond 30.
		bool dragHandled = false;
		if (currentSelectedPiece != null && currentlevelContent.getCurrentIndexDragged () >= 0 && Input.GetMouseButton (0) && !levelController.isDraggingThumb ()) {
			if (playArea.Contains (Event.current.mousePosition) || levelController.isDraggingPiece ()) { 
				if (!(Time.time - pieceDragStartTime < dragDelay)) {
					if (Mathf.Sqrt (Mathf.Pow (pieceDragStartCoordinates.x - Event.current.mousePosition.x, 2) + Mathf.Pow (pieceDragStartCoordinates.y - Event.current.mousePosition.y, 2)) > dragDistance) {
						levelController.setDraggingPiece (true);
						currentSelectedPiece.setDraggedBack (true);
						// The thumbnail is drawn at thumbDim size, centered on the cursor.
						draggingBackRect = new Rect (Event.current.mousePosition.x - thumbDim / 2, Event.current.mousePosition.y - thumbDim / 2, thumbDim, thumbDim);
						draggingBackTexture = currentSelectedPiece.thumbnailContent;
					}
				}
				dragHandled = true;
			} 
		}
		// When the button is released during a drag, the drag ends and the piece is removed if the
		// test against playArea fails; otherwise the start time and point follow the cursor, so
		// the delay and distance are measured from where a hold begins.
		if (!dragHandled) {
			if (currentSelectedPiece != null && !Input.GetMouseButton (0) && levelController.isDraggingPiece ()) { 
				currentSelectedPiece.setDraggedBack (false);
				if (!playArea.Contains (Input.mousePosition))
					currentlevelContent.removeSelectedPiece ();
				levelController.setDraggingPiece (false);
				pieceDragStartTime = Time.time;
			} else {
				pieceDragStartTime = Time.time;
				pieceDragStartCoordinates = Event.current.mousePosition;
			}
		}
		// Reveal joker: the final picture fades in during the first half of revealDuration and out
		// during the second, then the fade stops. Example with 1.5 s: in from 0 to 0.75 s, out
		// from 0.75 to 1.5 s.
		if (displayFinalPicture) {
			if (Time.time - revealStartTime < revealDuration / 2) {
				StartCoroutine (Fade.use.GUIFade (playArea, currentlevelContent.information.finalTexture, 0, 1f, revealDuration / 2, EaseType.In));
			} else if (Time.time < revealStartTime + revealDuration) {
				StartCoroutine (Fade.use.GUIFade (playArea, currentlevelContent.information.finalTexture, 1f, 0, revealDuration / 2, EaseType.Out));
			} else {
				displayFinalPicture = false;
				Fade.use.stopFade ();
			}
		}
	}

	public virtual void displayHelp (bool b)
	{
		// Opening help asks the MainMenu on the object named "Main Camera" to show it; the flag is
		// stored either way.
		if (b) {
			MainMenu menu = (MainMenu)GameObject.Find ("Main Camera").GetComponent (typeof(MainMenu));
			menu.displayHelpExtern();
		}
		helpOn = b;
	}

	public virtual void displayScreenScore ()
	{			
		// Score screen in phases: the picture stays hidden for finalTextureFreezeDuration, then
		// moves from the play area to the small rect over translationDuration while alpha rises,
		// then the three stars appear one after another, each fading over scoreFadeDuration.
		Fade.use.stopFade ();

		float textureScoreAlpha = 1f;
		if (finalTextureFreezeStartTime != -1 && Time.time < finalTextureFreezeStartTime + finalTextureFreezeDuration) {
			textureScoreAlpha = 0;
		} else if (finalTextureFreezeStartTime != -1){
			finalTextureFreezeStartTime = -1;
			translationFinalTextureStartTime = Time.time;
			finalFadeStartTime = -1;
		}
		if (translationFinalTextureStartTime != -1 && Time.time - translationFinalTextureStartTime < translationDuration) {
			textureScoreAlpha = Interpolation.linearInterpolate (0, 1f, translationDuration, translationFinalTextureStartTime);
			scoreFinalTextureRect = Interpolation.cubicRectangleInterpolate (
				scoreFinalTextureInitialArea, 
				scoreFinalTextureMiniArea, 
				translationDuration, 
				translationFinalTextureStartTime);
		} else if (translationFinalTextureStartTime != -1) {
			translationFinalTextureStartTime = -1;
			scoreFinalTextureRect = scoreFinalTextureMiniArea;
			scoreFadeAndScale = Time.time;

		}		
		float fadeAndScaleOpacity = 1f;
		if (scoreFadeAndScale != -1 && Time.time - scoreFadeAndScale < scoreFadeDuration) {
			fadeAndScaleOpacity = Interpolation.linearInterpolate (0, 1, scoreFadeDuration, scoreFadeAndScale); 
		} else if (scoreFadeAndScale != -1 && Time.time - scoreFadeAndScale >= scoreFadeDuration && currentStar < 3) {
			if(currentStar < playerData.getCurrentLevelAchievements()) audioSfxSource.PlayOneShot (clicClip);
			currentStar++;
			scoreFadeAndScale = Time.time;
			scoreIsDisplayed = true;
		}
		else {
			scoreFadeAndScale = -1;
		}
		GUI.skin = scoreScreenCustomSkin;

		// The frame is drawn only after the picture has finished moving.
		if (translationFinalTextureStartTime == -1) {
			GUI.DrawTexture (
				new Rect (
					Screen.width / 2 - playAreaDim.width * 1.2f / 2, 
					Screen.height / 2 - playAreaDim.height * 1.2f / 2, 
					playAreaDim.width * 1.2f, 
					playAreaDim.height * 1.2f), 
				cacheTexture);
		}		

		Color newColor = GUI.color;
		newColor.a = textureScoreAlpha;
		GUI.color = newColor;
		GUI.DrawTexture (new Rect (0, 0, scoreScreenArea.width, scoreScreenArea.height), scoreScreenTexture);
		GUI.DrawTexture(new Rect(Screen.width/2-Screen.width*0.25f/2, Screen.height*0.05f, Screen.width* 0.25f, Screen.width* 0.25f/3.84f), calcoLogo);
		GUI.BeginGroup (scoreScreenArea);
		Color newAlpha = GUI.color;
		newAlpha.a = textureScoreAlpha;
		GUI.color = newAlpha;

		GUI.Button (
			new Rect (Screen.width * 0.3f, Screen.height * 0.6f, Screen.height * 0.08f, Screen.height * 0.1f), 
			string.Empty,
			"RotateButton"); 
		GUI.Label (
			new Rect (Screen.width * 0.3f, Screen.height * 0.7f, Screen.height * 0.2f, Screen.height * 0.1f), 
			"+ " + jokersWon + " jokers",
			"RotateButtonLabel"); 

		// Each template has "X" replaced with the matching value of the current level's score.
		string score = localizationManager.GetText("SCORE_LABEL").Replace("X",string.Empty+playerData.getCurrentLevelScore().achievedLevelScore);
		string baseScore = baseScoreText.Replace ("X", string.Empty + playerData.getCurrentLevelScore ().baseScore);
		string bonusJoker = bonusJokerText.Replace ("X", string.Empty + playerData.getCurrentLevelScore ().achievedJokerPoints);
		string bonusManip = bonusManipText.Replace ("X", string.Empty + playerData.getCurrentLevelScore ().achievedManipPoints);
		string bonusRot = this.bonusRot.Replace ("X", string.Empty + playerData.getCurrentLevelScore ().achievedRotPoints);
		string bonusTime = bonusTimeText.Replace ("X", string.Empty + playerData.getCurrentLevelScore ().achievedTimePoints);
		string newJokers = newJokersText.Replace ("X", string.Empty + playerData.getLastWonJokers ());

		float yOffset = -Screen.height * 0.03f;

		GUI.Label (new Rect (Screen.width * 0.49f - Screen.width * 0.3f / 2, yOffset + scoreFinalTextureMiniArea.y - Screen.height * 0.06f, Screen.width * 0.3f, Screen.height * 0.04f), localizationManager.GetText("LEVEL") + " " + currentlevelContent.information.number + " : " + currentlevelContent.information.title, "levelTitle");

		float oldAlpha = GUI.color.a;
		// Stars up to currentStar are drawn, filled when their index is below the level's
		// achievements and empty otherwise; only the star being revealed uses the fade alpha.
		// Example at 1920 wide: the box is 288 wide and the stars are centered at 48, 144 and 240
		// inside it.
		if(scoreIsDisplayed || scoreFadeAndScale != -1) {
			float boxSide = Screen.height*0.06f;
			float boxWidth = Screen.width*0.15f;
			float boxSpace = boxWidth/3;

			Rect starBox = new Rect(Screen.width*0.5f-Screen.width*0.15f/2, yOffset + scoreFinalTextureMiniArea.y + scoreFinalTextureMiniArea.height + Screen.height * 0.03f, Screen.width*0.15f, Screen.height*0.06f);
			GUI.BeginGroup(starBox);
				
			for(int i = 0; i < 3; i++) {
				if(currentStar >= i) {
					Rect star = new Rect(boxSpace*(i+1)-boxSpace/2-boxSide/2,0, Screen.height*0.06f, Screen.height*0.06f);
					if(scoreFadeAndScale != -1 && currentStar == i) {
						Color c = GUI.color;
						c.a = fadeAndScaleOpacity;
						GUI.color = c;
					}
					GUI.DrawTexture(star, i>=playerData.getCurrentLevelAchievements() ? starTextureEmpty : starTexture);
				}
			}
			
			GUI.EndGroup();
		}
		// The alpha saved before the stars is restored.
		Color c2 = GUI.color;
		c2.a = oldAlpha;
		GUI.color = c2;

		GUI.EndGroup ();

		//"MenuButtons"
		float buttonW = Screen.width * 0.12109375f;
		float buttonH = Screen.height * 0.23125f;

		// The two left buttons go back to the menus, the two right ones replay or continue; all
		// sit at 42% of screen height.
		Rect btnMainMenu = new Rect (Screen.width * 0.08f, Screen.height * 0.42f, buttonW, buttonH);
		Rect btnLevelSelect = new Rect (Screen.width * 0.17f, Screen.height * 0.42f, buttonW, buttonH);
		Rect btnRetry = new Rect (Screen.width * 0.69f, Screen.height * 0.42f, buttonW, buttonH);
		Rect btnNextLevel = new Rect (Screen.width * 0.78f, Screen.height * 0.42f, buttonW, buttonH);


		//mainScreenButton
		if (btnMainMenu.Contains (Event.current.mousePosition) && !hoverMainMenu) {
			// The hover sound plays once when the cursor enters a button; the flag is cleared when
			// it leaves. Each button below acts only after scoreIsDisplayed is set.
			audioSfxSource.PlayOneShot (hoverClip);
			hoverMainMenu = true;
		} else if (!btnMainMenu.Contains (Event.current.mousePosition)) {
			hoverMainMenu = false;
		}
		if (GUI.Button (btnMainMenu, string.Empty, "mainScreenButton") && scoreIsDisplayed) {
			audioSfxSource.PlayOneShot (clicClip);
			displayGameEngine (false);
			((MainMenu)GetComponent (typeof(MainMenu))).useBackgroundFade (true);
			((MainMenu)GetComponent (typeof(MainMenu))).displayMainMenu (true, false);

		}

		//worldChooseButton
		if (btnLevelSelect.Contains (Event.current.mousePosition) && !hoverLevelSelection) {
			audioSfxSource.PlayOneShot (hoverClip);
			hoverLevelSelection = true;
		} else if (!btnLevelSelect.Contains (Event.current.mousePosition)) {
			hoverLevelSelection = false;
		}
		if (GUI.Button (btnLevelSelect, string.Empty, "worldChooseButton") && scoreIsDisplayed) { 
			audioSfxSource.PlayOneShot (clicClip);
			displayGameEngine (false);
			((WorldLevelPicker)GetComponent (typeof(WorldLevelPicker))).useBackgroundFade (true);
			((WorldLevelPicker)GetComponent (typeof(WorldLevelPicker))).displayWorldLevelPicker (true);

		}

		//retryButton
		if (btnRetry.Contains (Event.current.mousePosition) && !hoverRetry) {
			audioSfxSource.PlayOneShot (hoverClip);
			hoverRetry = true;
		} else if (!btnRetry.Contains (Event.current.mousePosition)) {
			hoverRetry = false;
		}
		if (GUI.Button (btnRetry, string.Empty, "retryButton") && scoreIsDisplayed) { 
			audioSfxSource.PlayOneShot (clicClip);
			resetEngine ();

		}
		
		//nextLevelButton
		if (btnNextLevel.Contains (Event.current.mousePosition) && !hoverNextLevel) {
			audioSfxSource.PlayOneShot (hoverClip);
			hoverNextLevel = true;
		} else if (!btnNextLevel.Contains (Event.current.mousePosition)) {
			hoverNextLevel = false;
		}
		if (GUI.Button (btnNextLevel, string.Empty, "nextLevelButton") && scoreIsDisplayed) { 
			audioSfxSource.PlayOneShot (clicClip);

			// Moves to the next level, and resets only if the game screen is still shown
			// afterwards.
			levelController.moveToNextLevel ();

			if (displayGame) {
				resetEngine ();                          
			} 

		}

		// The final picture is drawn last, at full alpha, over everything else on the score
		// screen.
		Color newScoreTextureColor = GUI.color;
		newScoreTextureColor.a = 1f;
		GUI.color = newScoreTextureColor;

		GUI.DrawTexture (scoreFinalTextureRect, currentlevelContent.information.finalTexture);				
	}

	public virtual void drawControlsArea ()
	{
		// Rotate button: shown only with a selected piece, before the level is cleared and while
		// the options panel is not rolling up. Each press adds 90 degrees to the piece's target
		// rotation and turns the button by 90 too.
		if(currentlevelContent.isLevelCleared())
			return;
		GUI.depth = 0;
		GUI.skin = controlsCustomSkin;
		GUI.BeginGroup (rotateButtonRect, string.Empty);
		if (currentSelectedPiece != null && !currentlevelContent.isLevelCleared() && !((OptionsRollingPanel)GetComponent (typeof(OptionsRollingPanel))).rollingUp) {
			if (buttonRotationStart != -1 && (Time.time - buttonRotationStart < buttonRotationDuration)) {
				float t = Mathf.Sqrt ((Time.time - buttonRotationStart) / buttonRotationDuration);
				currentButtonRotation = Mathf.SmoothDampAngle (currentButtonRotation, newButtonRotation, ref t, 0.1f);
			} else {
				currentButtonRotation = newButtonRotation;
				buttonRotationStart = -1;
			}
			Matrix4x4 matrix = GUI.matrix;
			GUIUtility.RotateAroundPivot (currentButtonRotation, new Vector2 (rotateButtonRect.height / 2, rotateButtonRect.height / 2));
			if (GUI.Button (new Rect (0, 0, rotateButtonRect.height, rotateButtonRect.width), new GUIContent (string.Empty, rotateButtonTooltipText), "RotateButton")) {
				if (firstLevelPlayed && !clickedOnRotateButton)
					clickedOnRotateButton = true;
				currentSelectedPiece.newRotation = currentSelectedPiece.newRotation + 90;
				currentSelectedPiece.startRotation = Time.time;
				// Setting pieceRotationStartTime holds the win check in Update until the rotation
				// animation has finished.
				pieceRotationStartTime = Time.time;
				buttonRotationStart = Time.time;
				newButtonRotation += 90;
				scoringController.updateNbRotations ();
				if (soundOn)
					audioSfxSource.PlayOneShot (pieceRotated);

			}
			GUI.matrix = matrix;
		}
		GUI.EndGroup ();
		GUIStyle buttonStyle = controlsCustomSkin.GetStyle ("jokersButton");
		// With no jokers left, the hover state shows the normal look, so the button does not seem
		// active. A copy is changed, so the shared skin style keeps its hover look.
		if (playerData.getJokers () == 0) {
			buttonStyle = new GUIStyle (buttonStyle);
			buttonStyle.hover.background = buttonStyle.normal.background;
		}


		// The add-jokers button exists only for freemium players.
		if (playerData.isFreemium && GUI.Button (new Rect (Screen.width * 0.05f, Screen.height * 0.26f, Screen.height * 0.13f * 1.062f, Screen.height * 0.13f), new GUIContent (string.Empty, jokersButtonTooltipText), "addJokersButton")) {
			// A joker is given only for a rewarded video watched to the end.
			if (RewardedVideo.Show ())
				playerData.addJokerByVideo (1);
		}
		// takeJoker returns the joker to apply or Joker.Null; only a real joker is reported to
		// scoring and applied, but the joker sound plays on every press.
		if (GUI.Button (new Rect (0, 0, (Screen.height * 0.25f) * 0.706f, Screen.height * 0.25f), new GUIContent (string.Empty, jokersButtonTooltipText), buttonStyle)) {		
			Joker jkr = playerData.takeJoker ();
			if (jkr != Joker.Null) {
				scoringController.updateJoker (true);
				switch (jkr) {
				case Joker.ResolvePiece:
					{
						jokerResolvePiece ();
						break;
					}
				case Joker.RevealArea:
					{
						jokerRevealArea ();
						break;
					}
				case Joker.SignalPiece:
					{
						jokerSignalPiece ();
						break;
					}
				}
			}
			if (soundOn)
				audioSfxSource.PlayOneShot (jokerUsed);
		}
		// Shows the count of jokers left.
		GUI.Label (new Rect (Screen.width * 0.05f, Screen.height * 0.16f, Screen.width * 0.15f, Screen.height * 0.15f), "X " + playerData.getJokers (), "jokersText");
	}

	#region joker-helper
	public virtual void jokerResolvePiece ()
	{
		// Asks the picker to move a piece automatically to the center of the play area.
		pickerArea.startAutoDrag (Time.time, new Vector2 (playArea.x + playArea.width / 2, playArea.y + playArea.height / 2), -1);
	}

	public virtual void jokerRevealArea ()
	{
		// Starts the fade in and out of the final picture run by drawPlayArea.
		displayFinalPicture = true;
		revealStartTime = Time.time;
	}

	public virtual void jokerRemovePiece ()
	{
		PieceInformation[] piecesInPicker = pickerArea.getPiecesInPicker ();
		if (piecesInPicker.Length > 0) {
			// Every piece in the picker has the same chance; a Random.value of exactly 1 picks the
			// last one.
			int randomIndex = (int)Mathf.Min (piecesInPicker.Length * Random.value, piecesInPicker.Length - 1);
			PieceInformation removeOne = piecesInPicker [randomIndex];
			pickerArea.removePieceFromPicker (randomIndex);
			// The removed piece is added by copying into an array one longer, so the win check in
			// Update expects one piece fewer on the board.
			if (removedPieces == null) {
				removedPieces = new PieceInformation[1];
				removedPieces [0] = removeOne;
			} else {
				PieceInformation[] newArray = new PieceInformation[removedPieces.Length + 1];
				for (int i = 0; i < removedPieces.Length; i++) {
					newArray [i] = removedPieces [i];
				}
				newArray [removedPieces.Length] = removeOne;
				removedPieces = newArray;
			}
		}
	}

	public virtual void jokerSignalPiece ()
	{
		PieceInformation[] piecesCurrentlyPlayed = currentlevelContent.getCurrentPlayedPieces ();
		int indice = -1;
		PieceInformation p = null;
		// Finds the first placed piece whose rotation leaves a positive remainder and is not yet
		// signalled.
		for (int i = 0; i < piecesCurrentlyPlayed.Length && indice == -1; i++) {
			p = piecesCurrentlyPlayed [i];
			if (!(p.newRotation % p.correctRotation <= 0) && !p.isFaultSignaled ()) {
				indice = i;
			}
		}
		
		if (indice == -1) {
			// When nothing can be signalled, a random joker is used instead: Floor of value * 1.9
			// gives 0 or 1, each with about half the chance.
			// With an empty picker, as in PlayerData.takeJoker, nothing can be resolved and the
			// picture is revealed.
			int jokerIndex = pickerArea.getPiecesInPicker ().Length == 0 ? 0 : (int)(Mathf.Floor (Random.value * 1.9f));
			// Example: a value of 0.5 gives Floor(0.95) = 0, revealing the picture; 0.6 gives
			// Floor(1.14) = 1, resolving a piece.
			switch (jokerIndex) {
			case 0: 
				{
					jokerRevealArea ();
					break;
				}
			case 1: 
				{
					jokerResolvePiece ();
					break;
				}
			}
		} else {
			p = piecesCurrentlyPlayed [indice];
			// The piece is marked and selected, so drawPlayArea tints it until it reaches a right
			// rotation.
			p.toggleSignalFault (true);
			currentlevelContent.setSelectedPiece (p, indice);
		}
	}
	#endregion

	public virtual void displayGameEngine (bool b)
	{
		// Hiding the game stops the music and sound effects; showing it resets the level and
		// starts the initial fade. The options panel and picker follow the same flag.
		if (!b) {
			audioSfxSource.Stop ();
			audioSource.Stop ();
		}

		displayGame = b;
		if (b) {
			resetEngine ();
			initialFadeStartTime = Time.time;
		}
		((OptionsRollingPanel)GetComponent (typeof(OptionsRollingPanel))).displayPanel (b);
		pickerArea.displayPicker (b);
	}

	public virtual bool gameEngineDisplayed ()
	{
		return displayGame;
	}

	public virtual void fadePiece ()
	{
		// Starts the fade-in that drawPlayArea applies to the last placed piece, with the
		// placement sound.
		pieceFadeStartTime = Time.time;
		if (soundOn)
			audioSfxSource.PlayOneShot (piecePlaced);
	}

	public virtual void togglePause ()
	{
		// The first call starts a pause; the second adds its length to totalPauseTime. Example:
		// paused at 20 s and resumed at 35 s adds 15 s, which computeScore removes from play time.
		if (pauseStartTime == -1)
			pauseStartTime = Time.time;
		else {
			totalPauseTime += Time.time - pauseStartTime;
			pauseStartTime = -1;
		}
	}

	public virtual bool getSoundOn ()
	{
		return soundOn;
	}

	public virtual void toggleSoundOn ()
	{
		// Turning sound off pauses the music and stops effects; turning it on plays the music
		// again. The choice is saved as 1 or 0 under "sound".
		soundOn = !soundOn;
		if (!soundOn) {
			audioSource.Pause ();
			audioSfxSource.Stop ();
		} else {
			audioSource.Play ();
		}
		audioSfxSource.mute = !soundOn;
		audioSource.mute = !soundOn;

		int soundOnSave = soundOn ? 1 : 0;
		EasySave.saveInt (soundOnSave, "sound", EasySave.Mode.Default);

	}

	public virtual void initSound (bool b)
	{
		// Sets only the flag, without touching the audio sources or saving the choice.
		soundOn = b;
	}


	// Getters & Setters
	public virtual Rect getDraggingBackRect ()
	{
		// Set when a drag back toward the picker begins, for drawing the thumbnail at the cursor.
		return draggingBackRect;
	}

	public virtual Texture2D getDraggingBackTexture ()
	{
		return draggingBackTexture;
	}

	// Main function
	public virtual void Main ()
	{
	}
}
