/*
 * Plays a list of full-screen splash images, each fading in, holding and fading out, then hands
 * control to the main menu. Awake loads an optional external image and then starts nextSplash,
 * which moves splashIndex forward and sets up each fade. Update runs the fade and hold timers and
 * calls nextSplash again when a fade to zero ends. OnGUI draws the current image at the computed
 * alpha. The game scene loads asynchronously while the last image waits.
 */
using UnityEngine;
using System.Collections;

public class SplashScreenManager : MonoBehaviour {

	/// <summary>
	/// A value of -1 marks no fade running; otherwise it holds the Time.time at which the current
	/// fade began.
	/// </summary>
	private float splashStartFadeTimer = -1.0f;
	private float splashFadeDuration = 1.0f;
	private float splashOldAlphaValue = 0.0f;
	private float splashNewAlphaValue = 1.0f;
	private float splashCurrentAlphaValue = 0.0f;

	public Texture2D[] splashesSetup;
	private Texture2D[] splashes;
	private int splashIndex = -1;
	/// <summary>
	/// Time.time when the last fade finished, or -1 when no hold is running.
	/// </summary>
	private float splashDisplayTimer = -1.0f;
	private float splashDisplayDuration = 2.0f;
	public bool splashDisplayed = false;
	public Texture2D blackPixel;

	private bool externLoadDone = false;
	
	public bool loadingOver = false;
	private AsyncOperation async;
	private bool launchedMainMenu = false;

	void Awake() {
		StartCoroutine(loadExternSplash());
	}
	
	public IEnumerator loadExternSplash() {

		// Optional image read from a Conf folder under the data path; if it fails to load, only
		// the inspector images play.
		string url = "file://" + Application.dataPath + "/Conf/Splash.jpg";
		WWW img = new WWW(url);
		yield return img;
		
		if(img.error == null)
			sortSplashes(img.texture);
		else
			splashes = splashesSetup;
		
		externLoadDone = true;
		// nextSplash runs synchronously up to its first yield, so splashIndex is already 0 when
		// OnGUI starts drawing.
		StartCoroutine(nextSplash());
	}

	public void sortSplashes(Texture2D externSplash) {

		// Puts the external image first; two setup images a and b give [extern, a, b].
		Texture2D[] splashesTmp = new Texture2D[splashesSetup.Length+1];
		splashesTmp[0] = externSplash;
		for(int i=1;i<splashesTmp.Length;i++) {
			splashesTmp[i] = splashesSetup[i-1];
		}
		splashes = new Texture2D[splashesTmp.Length];
		for(int i=0;i<splashesTmp.Length;i++) {
			splashes[i] = splashesTmp[i];
		}	
	}
	
	void Start () {
		
	}

	public IEnumerator loadGame() {
		async = Application.LoadLevelAsync("Calcomania - Game");
		yield return async;
		loadingOver = true;
	}
	
	void Update () {
		if(!splashDisplayed)
			checkSplashClick();

		//global fade in/out transition management
		if(splashStartFadeTimer != -1.0f && Time.time - splashStartFadeTimer < splashFadeDuration) {
			// With a 1 s fade, 0.25 s in gives t = 0.25, a quarter of the way from the old alpha
			// to the new.
			float t = (Time.time - splashStartFadeTimer)/splashFadeDuration;
			splashCurrentAlphaValue = Mathf.Lerp(splashOldAlphaValue, splashNewAlphaValue, t);
		}
		else if(splashStartFadeTimer != -1.0f && Time.time - splashStartFadeTimer >= splashFadeDuration) {
			// Starting the hold here makes each image stay for splashDisplayDuration after its
			// fade-in ends.
			splashDisplayTimer = Time.time;
			splashCurrentAlphaValue = splashNewAlphaValue;
			splashStartFadeTimer = -1.0f;
			
			// A finished fade-out moves to the next image, or ends the sequence after the last
			// one.
			if(splashCurrentAlphaValue == 0)
				StartCoroutine(nextSplash());
		}
		
		//try go to next splash after the display time of current
		if(splashDisplayTimer != -1.0f &&
		   Time.time - splashDisplayTimer >= splashDisplayDuration &&
		   splashIndex+1 < splashes.Length) {
			
			// The hold is over and more images remain, so the current image fades out.
			splashOldAlphaValue = 1.0f;
			splashNewAlphaValue = 0.0f;
			splashCurrentAlphaValue = splashOldAlphaValue;
			splashDisplayTimer = -1.0f;
			splashStartFadeTimer = Time.time;
			
		}

		if(loadingOver && splashDisplayTimer != -1.0f &&
		   Time.time - splashDisplayTimer >= splashDisplayDuration &&
		   splashIndex+1 == splashes.Length) {
			
			splashOldAlphaValue = 1.0f;
			splashNewAlphaValue = 0.0f;
			splashCurrentAlphaValue = splashOldAlphaValue;
			splashDisplayTimer = -1.0f;
			splashStartFadeTimer = Time.time;
		}	
	}
	
	void OnGUI() {

		if(!externLoadDone)
			return;
		
		if(!splashDisplayed) {			
			// The black backdrop shows through wherever the image is faded or does not cover the
			// screen.
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),blackPixel);
			
			Color oldColor = GUI.color;
			Color newColor = GUI.color;
			newColor.a = splashCurrentAlphaValue;
			GUI.color = newColor;

			float imgRatio = ((float)splashes[splashIndex].height)/((float)splashes[splashIndex].width);
			float screenRatio = ((float)Screen.height)/((float)Screen.width);
			// On a 1920x1080 screen (0.5625), a 1000x600 image (0.6) is drawn 1920x1152 at y -36;
			// the variable named width holds that height.
			if(imgRatio > screenRatio && imgRatio < 1.0f) {
				float width = Screen.width*imgRatio;
			
				GUI.DrawTexture(new Rect(0,(Screen.height-width)*0.5f,Screen.width,width),splashes[splashIndex]);
			}
			else {
				float height = Screen.height/imgRatio;
				GUI.DrawTexture(new Rect((Screen.width-height)*0.5f,0,height,Screen.height),splashes[splashIndex]);	
			}
			GUI.color = oldColor;
		}
		else {
			// launchedMainMenu makes the hand-off happen once; until a Main Camera with MainMenu
			// exists, the lookup repeats on each GUI call.
			if(!launchedMainMenu) {
				if(GameObject.Find("Main Camera") != null && GameObject.Find("Main Camera").GetComponent<MainMenu>() != null) {
					launchedMainMenu = true;
					GameObject.Find("Main Camera").GetComponent<MainMenu>().displayMainMenu(true, false);
				}
			}
		}
	}	

	public IEnumerator nextSplash() {
		
		if(splashIndex+1 < splashes.Length) {
			splashIndex++;
			
			// The last image waits for the game scene to finish loading, then starts opaque and
			// fades out.
			if(splashIndex+1 == splashes.Length) {
				async = Application.LoadLevelAsync("Calcomania - Game");
				yield return async;
				loadingOver = true;
				splashOldAlphaValue = 1.0f;
				splashNewAlphaValue = 0.0f;
			}
			else {
				splashOldAlphaValue = 0.0f;
				splashNewAlphaValue = 1.0f;
			}
			
			splashCurrentAlphaValue = splashOldAlphaValue;
			splashStartFadeTimer = Time.time;
		}
		else {
			// With no images left, the sequence ends only after the scene load has completed.
			if(loadingOver) {
				splashStartFadeTimer = -1.0f;
				splashDisplayTimer = -1.0f;
				splashDisplayed = true;
			}
		}
	}

	public void checkSplashClick() {
		
		// A left click during a hold fades the image out early; clicks mid-fade or on the last
		// image do nothing.
		if(Input.GetMouseButtonUp(0) && splashDisplayTimer != -1.0f && splashIndex+1 < splashes.Length) {
		
			splashOldAlphaValue = 1.0f;
			splashNewAlphaValue = 0.0f;
			splashCurrentAlphaValue = splashOldAlphaValue;
			splashDisplayTimer = -1.0f;
			splashStartFadeTimer = Time.time;
		
		}
	}
}
