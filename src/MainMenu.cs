/*
 * Draws the main menu with immediate-mode GUI in a design layout scaled by the MainGame component
 * on ScriptMain, and stores every choice in PlayerPrefs. Four sidebar buttons toggle one panel at
 * a time: joining players and starting, volume and quality options, a controller picture, or
 * quitting. OnGUI arms a hover sound that Update then plays once. Update also polls eight
 * joysticks and passes A presses to AssignJoy, which fills or clears the Player1Joy to Player4Joy
 * slots that the play panel shows and counts.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	private enum MainWindow {
		M_None,
		M_Play,
		M_Options,
		M_HowToPlay,
		M_Exit
	}
	/// <summary>
	/// Hover sound cycle: WAIT means armed, PLAY asks Update to play, and STOP blocks replays until
	/// the pointer leaves every button.
	/// </summary>
	private enum SoundPlay {
		SOUND_PLAY,
		SOUND_STOP,
		SOUND_WAIT
	}

	public GUISkin Dustbusters;
	public Texture dbBackground;
	public Texture DB_Logo;
	public Texture playButton;
	public Texture optionsButton;
	public Texture howtoplayButton;
	public Texture exitButton;
	
	private Rect ButtonPlay;
	private Rect ButtonOptions;
	private Rect ButtonHowToPlay;
	private Rect ButtonExit;
	private Rect ButtonStart;
	private Rect ButtonIncreaseQuality;
	private Rect ButtonDecreaseQuality;

	public Texture2D controllerLayout;
	private Rect controllerLayoutRect;
	private Rect aButtonRect;

	public AudioClip myClip;

	/// <summary>
	/// Begins as SOUND_PLAY, the enum's zero value, so the first Update plays the clip once before
	/// any hover.
	/// </summary>
	private SoundPlay PLAY_SOUND;

	/// <summary>
	/// Starts as M_None, the enum's zero value, so no panel is open at first.
	/// </summary>
	MainMenu.MainWindow CurrentWindow;
	MainGame Main;
	// Use this for initialization
	void Start () {
		// Scene index 9 is loaded additively, so the current scene stays loaded.
		Application.LoadLevelAdditive (9);
		Main = GameObject.Find("ScriptMain").GetComponent<MainGame>();
		
		
		// These rects are computed once from Main.Scale, so ScriptMain's MainGame must exist by
		// Start, and the rects keep the scale seen then. They are in the coordinates of the
		// centered group opened in OnGUI.
		ButtonPlay = new Rect (220*Main.Scale, 348*Main.Scale, 225*Main.Scale, 113*Main.Scale);
		ButtonOptions = new Rect (220*Main.Scale, 540*Main.Scale, 225*Main.Scale, 113*Main.Scale);
		ButtonHowToPlay = new Rect (220*Main.Scale, 732*Main.Scale, 225*Main.Scale, 113*Main.Scale);
		ButtonExit = new Rect (220*Main.Scale, 924*Main.Scale, 225*Main.Scale, 113*Main.Scale);
		ButtonStart = new Rect (935*Main.Scale, 935*Main.Scale, 225*Main.Scale, 70*Main.Scale);
		ButtonIncreaseQuality = new Rect (1300*Main.Scale, 690*Main.Scale, 180*Main.Scale, 70*Main.Scale);
		ButtonDecreaseQuality = new Rect (1075*Main.Scale, 690*Main.Scale, 180*Main.Scale, 70*Main.Scale);
		
	}
	
	void OnGUI () {
		GUI.skin = Dustbusters;
		// The first group holds only the sidebar strip, drawn taller than the group so its top and
		// bottom edges are clipped off-screen.
		GUI.BeginGroup (new Rect ((Screen.width/2)-(786*Main.Scale), -5, 1580*Main.Scale, Screen.height+10));
		GUI.Box (new Rect (170*Main.Scale, -10, 320*Main.Scale, Screen.height+20), string.Empty);
		GUI.EndGroup ();
		// The second group centers the 1580-wide design area, and everything after this, buttons
		// included, is placed relative to its corner.
		GUI.BeginGroup (new Rect ((Screen.width/2)-(786*Main.Scale), (Screen.height/2)-(540*Main.Scale), 1580*Main.Scale, Main.OriginalY*Main.Scale));
		int buttonTextSize = (int)(Main.Scale*30);
		GUI.DrawTexture (new Rect (150*Main.Scale, 0, 340*Main.Scale, 340*Main.Scale), DB_Logo);
		// Inside a group Unity reports mousePosition in group coordinates, which lets the stored
		// rects be tested directly. Leaving all four buttons rearms the hover sound.
		if (ButtonPlay.Contains(Event.current.mousePosition) == false &&
		     ButtonOptions.Contains(Event.current.mousePosition) == false &&
		     ButtonHowToPlay.Contains(Event.current.mousePosition) == false &&
		     ButtonExit.Contains(Event.current.mousePosition) == false) {
			PLAY_SOUND = SoundPlay.SOUND_WAIT;
		}

		 // Only an armed state becomes PLAY, so resting on a button plays the sound once per
		 // entry, not every frame.
		 if (ButtonPlay.Contains(Event.current.mousePosition) == true ||
		     ButtonOptions.Contains(Event.current.mousePosition) == true ||
		     ButtonHowToPlay.Contains(Event.current.mousePosition) == true ||
		     ButtonExit.Contains(Event.current.mousePosition) == true) {
			if (PLAY_SOUND == SoundPlay.SOUND_WAIT) {
				PLAY_SOUND = SoundPlay.SOUND_PLAY;
			}
		}
		
		// Each sidebar button toggles: clicking the open panel's button closes it, and clicking
		// another button switches to that panel.
		if (GUI.Button (ButtonPlay, playButton)) {
			if (CurrentWindow != MainWindow.M_Play) {
				CurrentWindow = MainWindow.M_Play;
			} else {
				CurrentWindow = MainWindow.M_None;
			}
		}
		if (GUI.Button (ButtonOptions, optionsButton)) {
			if (CurrentWindow != MainWindow.M_Options) {
				CurrentWindow = MainWindow.M_Options;
			} else {
				CurrentWindow = MainWindow.M_None;
			}
		}
		if (GUI.Button (ButtonHowToPlay, howtoplayButton)) {
			if (CurrentWindow != MainWindow.M_HowToPlay) {
				CurrentWindow = MainWindow.M_HowToPlay;
			} else {
				CurrentWindow = MainWindow.M_None;
			}
		}
		if (GUI.Button (ButtonExit, exitButton)) {
			if (CurrentWindow != MainWindow.M_Exit) {
				CurrentWindow = MainWindow.M_Exit;
			} else {
				CurrentWindow = MainWindow.M_None;
			}
		}
		switch (CurrentWindow) {
		case MainWindow.M_Play:
			
			GUI.Box (new Rect (540*Main.Scale, 348*Main.Scale, 1033*Main.Scale, 659*Main.Scale), string.Empty);
			GUI.Box (new Rect (583*Main.Scale, 335*Main.Scale, 920*Main.Scale, 659*Main.Scale), "Play", Dustbusters.customStyles[5]);

			GUI.Box (new Rect (650*Main.Scale, 430*Main.Scale, 400*Main.Scale, 250*Main.Scale), string.Empty);
			GUI.Label(new Rect (650*Main.Scale, 440*Main.Scale, 400*Main.Scale, 250*Main.Scale), "Player 1", Dustbusters.customStyles[0]);
			// A slot value of 0 or below reads as empty; otherwise the stored joystick number is
			// shown.
			GUI.Label(new Rect (650*Main.Scale, 430*Main.Scale, 400*Main.Scale, 250*Main.Scale), PlayerPrefs.GetInt ("Player1Joy") <= 0 ? "Press A to join" : "Joystick "+PlayerPrefs.GetInt ("Player1Joy"), Dustbusters.customStyles[6]);

			GUI.Box (new Rect (1050*Main.Scale, 430*Main.Scale, 400*Main.Scale, 250*Main.Scale), string.Empty);
			GUI.Label(new Rect (1050*Main.Scale, 440*Main.Scale, 400*Main.Scale, 250*Main.Scale), "Player 2", Dustbusters.customStyles[1]);
			GUI.Label(new Rect (1050*Main.Scale, 430*Main.Scale, 400*Main.Scale, 250*Main.Scale), PlayerPrefs.GetInt ("Player2Joy") <= 0 ? "Press A to join" : "Joystick "+PlayerPrefs.GetInt ("Player2Joy"), Dustbusters.customStyles[6]);
			
			GUI.Box (new Rect (650*Main.Scale, 680*Main.Scale, 400*Main.Scale, 250*Main.Scale), string.Empty);
			GUI.Label(new Rect (650*Main.Scale, 690*Main.Scale, 400*Main.Scale, 250*Main.Scale), "Player 3", Dustbusters.customStyles[2]);
			GUI.Label(new Rect (650*Main.Scale, 680*Main.Scale, 400*Main.Scale, 250*Main.Scale), PlayerPrefs.GetInt ("Player3Joy") <= 0 ? "Press A to join" : "Joystick "+PlayerPrefs.GetInt ("Player3Joy"), Dustbusters.customStyles[6]);
			
			GUI.Box (new Rect (1050*Main.Scale, 680*Main.Scale, 400*Main.Scale, 250*Main.Scale), string.Empty);
			GUI.Label(new Rect (1050*Main.Scale, 690*Main.Scale, 400*Main.Scale, 250*Main.Scale), "Player 4", Dustbusters.customStyles[3]);
			GUI.Label(new Rect (1050*Main.Scale, 680*Main.Scale, 400*Main.Scale, 250*Main.Scale), PlayerPrefs.GetInt ("Player4Joy") <= 0 ? "Press A to join" : "Joystick "+PlayerPrefs.GetInt ("Player4Joy"), Dustbusters.customStyles[6]);
			
			if (GUI.Button (ButtonStart, new GUIContent ("<size="+buttonTextSize+"><b>Start</b></size>", "Start"))) {
				// A slot counts as joined when its value is non-zero. For example, Player1Joy 3
				// and Player3Joy 1 give a count of 2, which is enough to stop ScriptMain's music
				// and load scene 7; with fewer, the click does nothing.
				int playerJoyCount = 0;
				for (int i = 1; i <= 4; i++) {
					if(PlayerPrefs.GetInt ("Player"+i+"Joy") != 0){
						playerJoyCount ++;

					}
				}
				if(playerJoyCount >= 2){
					GameObject scriptMainGO = GameObject.Find("ScriptMain");
					scriptMainGO.GetComponent<AudioSource>().Stop();
					Application.LoadLevel (7);
				}
			}
			break;

		case MainWindow.M_Options:
			GUI.Box (new Rect (540*Main.Scale, 348*Main.Scale, 1033*Main.Scale, 659*Main.Scale), string.Empty);
			GUI.Box (new Rect (583*Main.Scale, 345*Main.Scale, 920*Main.Scale, 659*Main.Scale), "Options", Dustbusters.customStyles[5]);

			GUI.Label (new Rect (700*Main.Scale, 500*Main.Scale, 100, 30), "Music Volume:", Dustbusters.customStyles[4]);
			// Each slider reads its pref and writes the result back on every GUI pass, within
			// 0.0001 to 1. MusicVolume is the value EnableLevel copies to the room cameras.
			PlayerPrefs.SetFloat ("MusicVolume", GUI.HorizontalSlider (new Rect (1000*Main.Scale, 515*Main.Scale, 250, 30), PlayerPrefs.GetFloat ("MusicVolume"), 0.0001f, 1.0f));

			GUI.Label (new Rect (700*Main.Scale, 600*Main.Scale, 100, 30), "SFX Volume:", Dustbusters.customStyles[4]);
			PlayerPrefs.SetFloat ("SfxVolume", GUI.HorizontalSlider (new Rect (1000*Main.Scale, 615*Main.Scale, 250, 30), PlayerPrefs.GetFloat ("SfxVolume"), 0.0001f, 1.0f));

			GUI.Label (new Rect (700*Main.Scale, 700*Main.Scale, 100, 30), "Quality:", Dustbusters.customStyles[4]);

			if (GUI.Button (ButtonDecreaseQuality, new GUIContent ("<size="+buttonTextSize+"><b>Decrease</b></size>", "Decrease"))) {
				// The Quality pref is 1-based, and the buttons never move it below 1 or above 6.
				// Quality-1 is passed as Unity's 0-based level, so a pref of 3 decreased to 2
				// applies level 1, with expensive changes included.
				if (PlayerPrefs.GetInt ("Quality") > 1) {
					PlayerPrefs.SetInt ("Quality", PlayerPrefs.GetInt ("Quality")-1);
				}
				QualitySettings.SetQualityLevel (PlayerPrefs.GetInt ("Quality")-1, true);
			}
			if (GUI.Button (ButtonIncreaseQuality, new GUIContent ("<size="+buttonTextSize+"><b>Increase</b></size>", "Increase"))) {
				if (PlayerPrefs.GetInt ("Quality") < 6) {
					PlayerPrefs.SetInt ("Quality", PlayerPrefs.GetInt ("Quality")+1);
				}
				QualitySettings.SetQualityLevel (PlayerPrefs.GetInt ("Quality")-1, true);
			}
			string qualityName = "quality";
			// The label follows the level Unity actually reports, not the pref, and any level
			// outside 0 to 5 shows the placeholder text.
			switch (QualitySettings.GetQualityLevel()) {
			case 0:
				qualityName = "Fastest";
				break;
			case 1:
				qualityName = "Fast";
				break;
			case 2:
				qualityName = "Simple";
				break;
			case 3:
				qualityName = "Good";
				break;
			case 4:
				qualityName = "Beautiful";
				break;
			case 5:
				qualityName = "Fantastic";
				break;
			}
			GUI.Label (new Rect (850*Main.Scale, 700*Main.Scale, 100, 30), qualityName, Dustbusters.customStyles[4]);
			break;
		case MainWindow.M_HowToPlay:
			GUI.Box (new Rect (540*Main.Scale, 348*Main.Scale, 1033*Main.Scale, 659*Main.Scale), string.Empty);
			GUI.Box (new Rect (583*Main.Scale, 345*Main.Scale, 920*Main.Scale, 659*Main.Scale), "How to Play", Dustbusters.customStyles[5]);
			// This rect is rebuilt on every pass, so the picture follows the current Main.Scale.
			controllerLayoutRect = new Rect (700*Main.Scale, 450*Main.Scale, 700*Main.Scale, 450*Main.Scale);
			GUI.DrawTexture (controllerLayoutRect, controllerLayout);
			break;
		case MainWindow.M_Exit:
			// The window stays M_Exit, so Quit is requested on every GUI pass; in the editor Quit
			// has no effect.
			Application.Quit ();
			break;
		}
		
		GUI.EndGroup ();
	}
	void Update () {
		// The hover sound is played from Update with the SFX volume set just before, then
		// locked until rearmed.
		if (PLAY_SOUND == SoundPlay.SOUND_PLAY) {
			GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat ("SfxVolume");
			GetComponent<AudioSource>().PlayOneShot (GetComponent<AudioSource>().clip);
			PLAY_SOUND = SoundPlay.SOUND_STOP;
		}

		// Joysticks 1 to 8 are polled whatever panel is open. Each name from Player1_A to
		// Player8_A must be defined in the Input settings, or GetButtonDown throws.
		for(int i = 1; i <= 8 ; i++){
			if (Input.GetButtonDown ("Player"+i+"_A")) {
				AssignJoy(i);
			}
		}
	}
	/// <summary>
	/// Toggles a joystick's membership. An unassigned joystick takes the first empty (0) slot and
	/// is ignored if all four slots are full; an assigned one frees its slot. For example, with
	/// slots 2,0,5,0, joystick 7 fills slot 2, and joystick 5 then empties slot 3.
	/// </summary>
	void AssignJoy(int JoyNum){
		if (PlayerPrefs.GetInt ("Player1Joy") != JoyNum && PlayerPrefs.GetInt ("Player2Joy") != JoyNum && PlayerPrefs.GetInt ("Player3Joy") != JoyNum && PlayerPrefs.GetInt ("Player4Joy") != JoyNum) {
			if(PlayerPrefs.GetInt ("Player1Joy") == 0){
				PlayerPrefs.SetInt ("Player1Joy", JoyNum);
			}else if(PlayerPrefs.GetInt ("Player2Joy") == 0){
				PlayerPrefs.SetInt ("Player2Joy", JoyNum);
			}else if(PlayerPrefs.GetInt ("Player3Joy") == 0){
				PlayerPrefs.SetInt ("Player3Joy", JoyNum);
			}else if(PlayerPrefs.GetInt ("Player4Joy") == 0){
				PlayerPrefs.SetInt ("Player4Joy", JoyNum);
			}
		}else if(PlayerPrefs.GetInt ("Player1Joy") == JoyNum){
			PlayerPrefs.SetInt ("Player1Joy", 0);
		}else if(PlayerPrefs.GetInt ("Player2Joy") == JoyNum){
			PlayerPrefs.SetInt ("Player2Joy", 0);
		}else if(PlayerPrefs.GetInt ("Player3Joy") == JoyNum){
			PlayerPrefs.SetInt ("Player3Joy", 0);
		}else if(PlayerPrefs.GetInt ("Player4Joy") == JoyNum){
			PlayerPrefs.SetInt ("Player4Joy", 0);
		}
	}
}
