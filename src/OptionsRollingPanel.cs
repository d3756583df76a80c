/*
 * Draws an options panel at the bottom of the screen that slides between a collapsed strip and an
 * open position, with retry, level selection, help and sound buttons. Start sizes every rect from
 * the screen size. rollPanel and disappear start the Roll coroutine, which animates
 * currentOptionsArea.y, and OnGUI draws from that moving rect. Each roll also toggles pause on
 * EngineGUI and on the PickerArea of "Main Camera". Nothing is drawn and the Android back key is
 * ignored until displayPanel(true) is called.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class OptionsRollingPanel : MonoBehaviour
{
	/// <summary>
	/// Stays false until the first rollPanel call; until then OnGUI draws only the background and
	/// the pause icon, with no buttons.
	/// </summary>
	public bool launchRolling;
	/// <summary>
	/// True while the panel is open or sliding open; it sets the direction of Roll and picks the
	/// pause or resume icon.
	/// </summary>
	public bool rollingUp;
	public float rollDuration = 1.0f;
	public GUISkin customSkin;
	public string retryButtonTooltipText = "Recommencer le niveau";
	public string levelSelectionButtonTooltipText = "Selection du niveau";
	public string helpButtonTooltipText = "Aide";
	public string soundOnButtonTooltipText = "Desactiver le son";
	public string soundOffButtonTooltipText = "Activer le son";
	public Texture2D bottomBg; //fond en bas de l'écran
		
	private Rect optionsArea;		
	private Rect buttonsDim;
	private Rect currentOptionsArea;
	private Rect arrowRect;
	private Rect pauseButtonRect;
	private Rect retryButtonRect;
	private Rect levelSelectionButtonRect;
	private Rect soundButtonRect;
	private Rect helpButtonRect;
	private Rect toolTipRect;
	private bool displayOptionsPanel;
	/// <summary>
	/// Minimum seconds between two accepted clicks, measured against lastClick.
	/// </summary>
	private float timeOffset = 0.3f;
	private float lastClick;
	private bool displayFullScreenButton = true;
	private Rect fullScreenButtonRect;
	private EngineGUI engineGUI;
	public GameObject moreGamesRequester;
	
	public virtual void Start()
	{
		engineGUI = GetComponent("EngineGUI") as EngineGUI;
		displayFullScreenButton = false;
		// Open panel: its height is 0.4 screen heights, its width 2.38 times that, it is centred
		// horizontally and its top sits at 0.7 screen heights. At 1024x768 this gives width
		// 731.136, height 307.2 and x 146.432.
		optionsArea = new Rect(Screen.width/2-(Screen.height*0.4f*2.38f)/2,Screen.height*0.7f,Screen.height*0.4f*2.38f, Screen.height*0.4f);
		
		currentOptionsArea.x = optionsArea.x;
		currentOptionsArea.width = optionsArea.width;
		// Collapsed start: only the top 0.12 screen heights of the panel show until the first
		// roll.
		currentOptionsArea.y = Screen.height*0.88f;
		currentOptionsArea.height = optionsArea.height;
		
		buttonsDim = new Rect(0,0,Screen.height*0.14f,Screen.height*0.14f);
	
		pauseButtonRect =  new Rect((optionsArea.width-Screen.height*0.07f)/2,Screen.height*0.009f,Screen.height*0.07f,Screen.height*0.07f);
		
		int i = 0;
		int buttonX = 0;
		float yOffset = optionsArea.height/2-buttonsDim.height/2;
		// Five equal bands across the panel after removing 0.05 screen widths. At 1024x768 a band
		// is (731.136-51.2)/5 ≈ 135.99 and a button 107.52, so the retry x is truncated from
		// 67.99-53.76+21.5 ≈ 35.73 to 35.
		float bandWidth = (optionsArea.width-Screen.width*0.05f)/5 ;
		
		buttonX = (int )(bandWidth*i + bandWidth*0.5f - buttonsDim.width/2 + Screen.width*0.021f);	
		retryButtonRect = new Rect(buttonX,yOffset,buttonsDim.height,buttonsDim.width);
		i++;
		buttonX = (int )(bandWidth*i + bandWidth*0.5f - buttonsDim.width/2 + Screen.width*0.021f);
		levelSelectionButtonRect = new Rect(buttonX,yOffset,buttonsDim.height,buttonsDim.width);
		i++;		
		buttonX = (int )(bandWidth*i + bandWidth*0.5f - buttonsDim.width/2 + Screen.width*0.021f);
		fullScreenButtonRect = new Rect(buttonX,yOffset,buttonsDim.height,buttonsDim.width);
		i++;		
		buttonX = (int )(bandWidth*i + bandWidth*0.5f - buttonsDim.width/2 + Screen.width*0.021f);
		soundButtonRect = new Rect(buttonX,yOffset,buttonsDim.height,buttonsDim.width);
		i++;	
		buttonX = (int )(bandWidth*i + bandWidth*0.5f - buttonsDim.width/2 + Screen.width*0.021f);
		helpButtonRect =  new Rect(buttonX,yOffset,buttonsDim.height,buttonsDim.width);
		i++;						
		toolTipRect = new Rect(Screen.width*0.08f,optionsArea.height/2+Screen.height*0.06f, optionsArea.width, optionsArea.height/2-Screen.height*0.03f);
		arrowRect = new Rect(Screen.width*0.06f,Screen.height*0.045f,Screen.width*0.01875f,Screen.height*0.052083332f);
	}
	
	/// <summary>
	/// Gates both the drawing in OnGUI and the Android back-key handling in Update.
	/// </summary>
	public virtual void displayPanel(bool b)
	{
		displayOptionsPanel = b;
	}
	
	public virtual void rollPanel()
	{		
		launchRolling = true;
		// Flipping here decides which way the Roll started next will slide.
		rollingUp = !rollingUp;
		StartCoroutine_Auto(Roll());
	}
	
	public virtual IEnumerator Roll()
	{
		( GetComponent("EngineGUI") as EngineGUI).togglePause();
		((PickerArea)GameObject.Find("Main Camera").GetComponent(typeof(PickerArea))).togglePause();
		// The two toggles above run once per roll, so a roll up followed by a roll down returns
		// both to their earlier pause state.
		float startRollTime = Time.time;		
		while(Time.time < startRollTime + rollDuration)
		{
			// Opening slides y from 0.88 screen heights to optionsArea.y and closing slides it
			// back, timed from startRollTime over rollDuration; yield return null resumes the loop
			// each frame.
			currentOptionsArea.y = Interpolation.sqrtInterpolate(!rollingUp?optionsArea.y:Screen.height*0.88f,!rollingUp?Screen.height*0.88f:optionsArea.y,rollDuration,startRollTime);
			yield return null;	
		}	
	}
	
	public virtual void Update()
	{
			// The if and else below both sit under this Android back-key check: a collapsed panel
			// rolls up, an open one closes and returns to level selection. The key is the panel's
			// only while it is shown.
			if(Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape) && displayOptionsPanel)		
			if(!rollingUp)
			{
				// Recording the time keeps a mouse release within timeOffset seconds from rolling
				// the panel again.
				lastClick = Time.time;
				rollPanel();
			}
			else
			{
				disappear();
				(GetComponent("EngineGUI") as EngineGUI).displayGameEngine(false);
				(GetComponent(typeof(WorldLevelPicker)) as WorldLevelPicker).useBackgroundFade(true);
				(GetComponent(typeof(WorldLevelPicker)) as WorldLevelPicker).displayWorldLevelPicker(true);
				((PickerArea)GameObject.Find("Main Camera").GetComponent(typeof(PickerArea))).togglePause();
			}				
	}

	public virtual void OnGUI()
	{
		if(displayOptionsPanel)
		{		
			// Full-width strip at the screen bottom whose height is the width divided by 14.545,
			// about 70.4 pixels on a 1024-wide screen.
			GUI.DrawTexture(new Rect(0, Screen.height - Screen.width/14.545f, Screen.width, Screen.width/14.545f), bottomBg);			
			GUI.skin = customSkin;
			GUI.depth = 0;
			GUI.BeginGroup(currentOptionsArea);
				GUI.Box(new Rect(0,0,currentOptionsArea.width,currentOptionsArea.height),"", "OptionsButton");				
				// The box is only an image; clicks on it reach the release check after the group.
				string s = !rollingUp?"pauseButton":"resumeButton";
				GUI.Box(pauseButtonRect,"",s);

				bool inButtonsArea = false;
				// The else-if chain draws each button only while the earlier ones report no click,
				// so in the event where a button is clicked, the buttons after it are not drawn.
				if(launchRolling)
					if(GUI.Button(retryButtonRect,new GUIContent("",retryButtonTooltipText), "retryButton"))
					{
						disappear();
						( (CalcomaniaController)GameObject.Find("CalcomaniaController").GetComponent(typeof(CalcomaniaController) )).resetCurrentLevel();
						( GetComponent("EngineGUI") as EngineGUI ).resetEngine();
					}
					else if(GUI.Button(levelSelectionButtonRect,new GUIContent("",levelSelectionButtonTooltipText), "levelSelectionButton"))
					{
						disappear();
						(GetComponent("EngineGUI") as EngineGUI).displayGameEngine(false);
						(GetComponent(typeof(WorldLevelPicker)) as WorldLevelPicker).useBackgroundFade(true);
						(GetComponent(typeof(WorldLevelPicker)) as WorldLevelPicker).displayWorldLevelPicker(true);
						((PickerArea)GameObject.Find("Main Camera").GetComponent(typeof(PickerArea))).togglePause();
					}	
					else if(GUI.Button(helpButtonRect,new GUIContent("",helpButtonTooltipText), "helpButton"))
						( GetComponent("EngineGUI") as EngineGUI ).displayHelp(true);
					else
					{
						// Style and tooltip follow the sound state: with sound on, the
						// soundOnButton style shows the text for turning sound off.
						bool b = ( GetComponent("EngineGUI") as EngineGUI ).getSoundOn();
						string name = !b?"soundOffButton":"soundOnButton";
						string tooltip = !b?soundOffButtonTooltipText:soundOnButtonTooltipText;
						if(GUI.Button(soundButtonRect,new GUIContent("",tooltip), name))
							( GetComponent("EngineGUI") as EngineGUI ).toggleSoundOn();
					}
				// Inside the group, Event.current.mousePosition is relative to currentOptionsArea,
				// matching the button rects; a click on a button must not also roll the panel, as
				// retry and level selection already slide it down.
				inButtonsArea = soundButtonRect.Contains(Event.current.mousePosition) || helpButtonRect.Contains(Event.current.mousePosition)
					|| retryButtonRect.Contains(Event.current.mousePosition) || levelSelectionButtonRect.Contains(Event.current.mousePosition);
			GUI.EndGroup();	
			
			// OnGUI runs several times per frame, and Input.GetMouseButtonUp stays true for that
			// whole frame, so the lastClick check keeps one release from rolling the panel more
			// than once. Outside the group, Event.current.mousePosition uses the same coordinates
			// as currentOptionsArea.
			if(!inButtonsArea)
				if(Input.GetMouseButtonUp(0))
					if(currentOptionsArea.Contains(Event.current.mousePosition))
					{
						if(Time.time - lastClick <= timeOffset)
							return;
						lastClick = Time.time;
						rollPanel();
					}
					else if(!currentOptionsArea.Contains(Event.current.mousePosition) && rollingUp )
					{
						if(Time.time - lastClick <= timeOffset)
							return;
						disappear();
					}
		}
	}
	
	/// <summary>
	/// Sends a Request message to moreGamesRequester when one is assigned and does nothing
	/// otherwise.
	/// </summary>
	public virtual void moreGamesRequest()
	{
		if(moreGamesRequester != null)
			moreGamesRequester.SendMessage("Request");
	}
	
	/// <summary>
	/// Hides help and forces the downward slide; unlike rollPanel, it sets rollingUp to false
	/// rather than flipping it, and it leaves launchRolling unchanged.
	/// </summary>
	public virtual void disappear()
	{
		(GetComponent("EngineGUI") as EngineGUI).displayHelp(false);	
		rollingUp = false;
		StartCoroutine_Auto(Roll());
	}
	
}
