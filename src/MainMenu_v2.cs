/*
 * Drives a gamepad-controlled main menu. It moves through a title screen, a main menu, game setup
 * with level selection, options, how-to-play and credits. Update reads all four XInput pads,
 * handles input for the current MenuState, and steps a fade through FADING_OUT, HIDDEN, FADING_IN
 * and VISIBLE. Screen changes happen only once the fade reaches HIDDEN. OnGUI draws the current
 * screen inside groups offset by FadePosition, which Update derives from Visibility, so screens
 * slide out and in. Settings and joined players are kept in PlayerPrefs, and sizes are scaled by
 * Main.Scale.
 */
using System;
using UnityEngine;
using XInputDotNetPure;

public class MainMenu_v2 : MonoBehaviour {

	/// <summary>
	/// Fade progress from 0 (fully out) to 1 (fully shown). Only the fade switch in Update changes
	/// it, and FadePosition is recomputed from it every frame.
	/// </summary>
	private float Visibility;
	/// <summary>
	/// A normal cycle is VISIBLE, then FADING_OUT on a button press, then HIDDEN, where Update
	/// switches screens, then FADING_IN and back to VISIBLE. Input is handled only in VISIBLE,
	/// except on the level-select step, which runs while HIDDEN.
	/// </summary>
	private enum FadeState : int { FADING_IN=0, FADING_OUT=1, HIDDEN=2, VISIBLE=3 };
	/// <summary>
	/// CurMenuState is never set in Start, so it begins at CONFIRM_START, the member with value 0.
	/// </summary>
	private enum MenuState : int { CONFIRM_START=0, MAIN_MENU=1, SETUP_GAME=2, OPTIONS=3, HOWTOPLAY=4, CREDITS=5, EXIT=6 };
	
	/// <summary>
	/// Font sizes of its customStyles are reassigned on every OnGUI pass because they depend on
	/// Main.Scale. Indices 0 and 1 serve titles and button hints, 2 to 4 the credits, 7 the options
	/// and 8 the setup screen.
	/// </summary>
	public GUISkin MenuSkin;
	public Texture2D Logo;
	/// <summary>
	/// Loaded again from Resources on every main-menu OnGUI pass rather than once.
	/// </summary>
	private Texture2D Blackboard;
	
	/// <summary>
	/// FadeTime is the fade length in seconds. FadePosition is the slide offset as a fraction of
	/// screen size. TimeOut, TimeOut1 and TimeOut2 are auto-repeat timers: 0 means ready, and a
	/// positive value means counting toward its repeat limit.
	/// </summary>
	private float FadeTime, FadePosition, TimeOut, TimeOut1, TimeOut2;
	
	/// <summary>
	/// SelectedButton spans 0..4, SelectedOption 0..2 and SelectedLevel 0..2. Each is stepped out
	/// of range freely and then wrapped at the start of the next Update pass for its screen.
	/// </summary>
	private int SelectedButton, SelectedOption, SelectedLevel;
	/// <summary>
	/// Target chosen before a fade-out. A value of -1 returns to the main menu, 0..4 are the
	/// main-menu buttons, and -2 is level selection inside SETUP_GAME. On the setup screen, 0 also
	/// marks the return from level selection.
	/// </summary>
	private int SwitchTo;
	/// <summary>
	/// True while the highlighted options slider is being edited. In that mode left/right change
	/// its value and up/down are ignored.
	/// </summary>
	private bool SliderLock;
	/// <summary>
	/// Interpolation factor for the overview camera moves. Setting it to 0.01 starts a ramp that
	/// Update advances toward 1 and then resets to 0.
	/// </summary>
	private float CameraProgress;
	
	/// <summary>
	/// Each prev* field holds the previous frame's state. A button counts as pressed only when it
	/// is Pressed now and was Released in the prev* state, so holding it fires once.
	/// </summary>
	private GamePadState ControllerState, prevControllerState;
	private GamePadState ControllerState2, prevControllerState2;
	private GamePadState ControllerState3, prevControllerState3;
	private GamePadState ControllerState4, prevControllerState4;
	
	private bool Player2Joined, Player3Joined, Player4Joined;
	
	/// <summary>
	/// The quality value seen last frame. Update compares it with the current PlayerPrefs value to
	/// apply QualitySettings only when the value changes.
	/// </summary>
	private int PrevQuality;
	
	private MenuState CurMenuState;
	private FadeState MenuFade;
	
	/// <summary>
	/// Shared game object found in Start. Every layout value reads its Scale, and Update reads its
	/// InteruptGame flag, so it must exist before the first OnGUI or Update.
	/// </summary>
	private MainGame Main;
	
	/// <summary>
	/// Initialises pad snapshots, loads scene 6 additively, finds MainGame and sets the title
	/// screen to be fully visible.
	/// </summary>
	private void Start () {
		// Current and previous states start equal, so a button already held at launch is not taken
		// as a fresh press.
		ControllerState = GamePad.GetState(PlayerIndex.One);
		prevControllerState = GamePad.GetState(PlayerIndex.One);
		
		ControllerState2 = GamePad.GetState(PlayerIndex.Two);
		prevControllerState2 = GamePad.GetState(PlayerIndex.Two);
		
		ControllerState3 = GamePad.GetState(PlayerIndex.Three);
		prevControllerState3 = GamePad.GetState(PlayerIndex.Three);
		
		ControllerState4 = GamePad.GetState(PlayerIndex.Four);
		prevControllerState4 = GamePad.GetState(PlayerIndex.Four);
		
		// Adds scene 6 to the current one. The next line looks up a "ScriptMain" object and takes
		// its MainGame component.
		Application.LoadLevelAdditive(6);
		Main = GameObject.Find("ScriptMain").GetComponent<MainGame>();
		
		// The title screen starts fully shown with no fade-in, because Visibility is 1 and
		// MenuFade is VISIBLE.
		Visibility = 1f;
		
		MenuFade = FadeState.VISIBLE;
		// Visibility changes by deltaTime / FadeTime per frame. With 2 seconds, a fade from 1 to 0
		// takes about 2 seconds.
		FadeTime = 2f;
		
		FadePosition = 0f;
		
		TimeOut = 0f;
		TimeOut1 = 0f;
		TimeOut2 = 0f;
		
		SelectedButton = 0;
		// No target is chosen yet, so a HIDDEN main menu does nothing until a button sets
		// SwitchTo.
		SwitchTo = -1;
		
		// Seeded here so Update does not call SetQualityLevel on the first frame unless the saved
		// value changes.
		PrevQuality = PlayerPrefs.GetInt("Quality");
	}
	
	/// <summary>
	/// Immediate-mode drawing for the current MenuState. Each screen is drawn inside a group
	/// shifted by FadePosition so it slides during fades. Controller hints are drawn outside the
	/// group and only while VISIBLE.
	/// </summary>
	private void OnGUI() {
		switch(CurMenuState) {
			case MenuState.CONFIRM_START:
				// A horizontal slide. At Visibility 1, FadePosition is about 0, so the group sits
				// at x = 0. At Visibility 0 it is about -0.72, so the group moves roughly 72% of
				// the screen width to the left.
				GUI.BeginGroup(new Rect(0f + FadePosition * Screen.width, 0f, Screen.width, Screen.height));
					MenuSkin.customStyles[0].fontSize = (int)(96f * Main.Scale);
					GUI.DrawTexture(new Rect(Screen.width / 2 - 400f * Main.Scale, Screen.height / 2 - 500f * Main.Scale, 800f * Main.Scale, 800f * Main.Scale), Logo);
					
					// The spaces in the text leave a gap where the next DrawTexture places the
					// A-button icon.
					GUI.Label(new Rect(Screen.width / 2 - 400f * Main.Scale, Screen.height / 2 + 300f * Main.Scale, 800f * Main.Scale, 100f * Main.Scale), "Press    to start", MenuSkin.customStyles[0]);
					
					GUI.DrawTexture(new Rect(Screen.width / 2 - 100f * Main.Scale, Screen.height / 2 + 280f * Main.Scale, 120f * Main.Scale, 124f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_face_a", typeof(Texture2D)));
				GUI.EndGroup();
				break;
			
			case MenuState.MAIN_MENU:
				// The group starts 300 scaled pixels left of the screen, so part of the 800-wide
				// blackboard is off-screen. The slide distance is the screen width plus that 300.
				GUI.BeginGroup(new Rect(-300f * Main.Scale + FadePosition * (Screen.width + 300f * Main.Scale), 0f, Screen.width + 300f * Main.Scale, Screen.height));
					Blackboard = (Texture2D)Resources.Load("Images/blackboard", typeof(Texture2D));
					MenuSkin.customStyles[0].fontSize = (int)(96f * Main.Scale);
					
					// Clamping stops edge texels from wrapping around when the texture is
					// stretched to the full screen height.
					Blackboard.wrapMode = TextureWrapMode.Clamp;
					
					GUI.DrawTexture(new Rect(0f * Main.Scale, 0f, 800f * Main.Scale, Screen.height), Blackboard);
					
					// Column of five buttons 172 scaled pixels apart. Each image is 256 tall, so
					// neighbouring images overlap.
					GUI.BeginGroup(new Rect(370f * Main.Scale, 60f * Main.Scale, 320f * Main.Scale, Screen.height - 120f * Main.Scale));
						// Each button draws its "Over" texture when its index equals
						// SelectedButton, and its plain texture otherwise.
						if (SelectedButton == 0)
							GUI.DrawTexture(new Rect(0f, 0f, 320f * Main.Scale, 256f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/playOver", typeof(Texture2D)));
						else
							GUI.DrawTexture(new Rect(0f, 0f, 320f * Main.Scale, 256f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/play", typeof(Texture2D)));
						
						if (SelectedButton == 1)
							GUI.DrawTexture(new Rect(0f, 172f * Main.Scale, 320f * Main.Scale, 256f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/optionsOver", typeof(Texture2D)));
						else
							GUI.DrawTexture(new Rect(0f, 172f * Main.Scale, 320f * Main.Scale, 256f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/options", typeof(Texture2D)));
						
						if (SelectedButton == 2)
							GUI.DrawTexture(new Rect(0f, 344f * Main.Scale, 320f * Main.Scale, 256f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/howToPlayOver", typeof(Texture2D)));
						else
							GUI.DrawTexture(new Rect(0f, 344f * Main.Scale, 320f * Main.Scale, 256f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/howToPlay", typeof(Texture2D)));
						
						if (SelectedButton == 3)
							GUI.DrawTexture(new Rect(0f, 516f * Main.Scale, 320f * Main.Scale, 256f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/creditsOver", typeof(Texture2D)));
						else
							GUI.DrawTexture(new Rect(0f, 516f * Main.Scale, 320f * Main.Scale, 256f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/credits", typeof(Texture2D)));
						
						if (SelectedButton == 4)
							GUI.DrawTexture(new Rect(0f, 688f * Main.Scale, 320f * Main.Scale, 256f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/exitOver", typeof(Texture2D)));
						else
							GUI.DrawTexture(new Rect(0f, 688f * Main.Scale, 320f * Main.Scale, 256f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/exit", typeof(Texture2D)));
					GUI.EndGroup();
				GUI.EndGroup();
				
				// Hints are drawn outside the sliding group and only when fully shown, so they do
				// not slide with the panel.
				if (MenuFade == FadeState.VISIBLE)
				{
					MenuSkin.customStyles[1].fontSize = (int)(64f * Main.Scale);

					GUI.Label(new Rect(Screen.width - 420f * Main.Scale, Screen.height - 164f * Main.Scale, 300f * Main.Scale, 64f * Main.Scale), "Select", MenuSkin.customStyles[1]);
					GUI.DrawTexture(new Rect(Screen.width - 100f * Main.Scale, Screen.height - 180f * Main.Scale, 60f * Main.Scale, 62f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_face_a", typeof(Texture2D)));

					GUI.Label(new Rect(Screen.width - 420f * Main.Scale, Screen.height - 84f * Main.Scale, 300f * Main.Scale, 64f * Main.Scale), "Up/Down", MenuSkin.customStyles[1]);
					GUI.DrawTexture(new Rect(Screen.width - 100f * Main.Scale, Screen.height - 100f * Main.Scale, 60f * Main.Scale, 62f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_dpad_updown", typeof(Texture2D)));
				}
				break;
			
			case MenuState.SETUP_GAME:
				// A vertical slide. With FadePosition near -0.72 when hidden, the group moves up
				// by about 72% of the screen height plus 400 scaled pixels.
				GUI.BeginGroup(new Rect(0f, 0f + (Screen.height + 400f * Main.Scale) * FadePosition, Screen.width, Screen.height));
					MenuSkin.customStyles[8].fontSize = (int)(64f * Main.Scale);
					
					// The content colour tints everything drawn until it is reset to white after
					// the group closes.
					GUI.contentColor = new Color(0f, 0.3529f, 1f);
					GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), (Texture2D)Resources.Load("Images/whiteboard_large", typeof(Texture2D)));
					GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), (Texture2D)Resources.Load("Images/whiteboard_lines", typeof(Texture2D)));
				
					GUI.Label(new Rect(0f, 80f * Main.Scale, Screen.width, 100f * Main.Scale), "Set up game", MenuSkin.customStyles[8]);
					
					// The four player panels are laid out in a 2x2 grid around the screen centre.
					// Each is 480 by 440 scaled pixels.
					GUI.BeginGroup(new Rect(Screen.width / 2 - 500f * Main.Scale, 160f * Main.Scale, 480f * Main.Scale, 440f * Main.Scale));
						MenuSkin.customStyles[8].fontSize = (int)(64f * Main.Scale);
						
						GUI.Label(new Rect(0f, 0f , 480f * Main.Scale, 40f * Main.Scale), "Player 1", MenuSkin.customStyles[8]);
						
						MenuSkin.customStyles[8].fontSize = (int)(32f * Main.Scale);
						
						// Player 1 is always shown as joined, with no connection or join check.
						GUI.DrawTexture(new Rect(90f * Main.Scale, 80f * Main.Scale, 280f * Main.Scale, 280f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Setup/box", typeof(Texture2D)));
						GUI.DrawTexture(new Rect(90f * Main.Scale, 80f * Main.Scale, 280f * Main.Scale, 280f * Main.Scale), (Texture2D)Resources.Load("Images/Skin1", typeof(Texture2D)));
					GUI.EndGroup();
					
					GUI.BeginGroup(new Rect(Screen.width / 2 + 20f * Main.Scale, 160f * Main.Scale, 480f * Main.Scale, 440f * Main.Scale));
						MenuSkin.customStyles[8].fontSize = (int)(64f * Main.Scale);
						
						GUI.Label(new Rect(0f, 0f , 480f * Main.Scale, 40f * Main.Scale), "Player 2", MenuSkin.customStyles[8]);
						
						MenuSkin.customStyles[8].fontSize = (int)(48f * Main.Scale);
						
						// Panels 2 to 4 each show one of three states: controller not connected,
						// connected but not joined (PlayerPrefs flag 0), or joined (its skin drawn
						// in the box).
						if (ControllerState2.IsConnected) {
							if (PlayerPrefs.GetInt("Player2Joined") == 0) {
								// The tab run leaves room on the first line for the A-button icon
								// drawn just below.
								GUI.Label(new Rect(0f, 140f * Main.Scale, 480f * Main.Scale, 40f * Main.Scale), "Press\t\t\t\t\nto join", MenuSkin.customStyles[8]);
								GUI.DrawTexture(new Rect(270f * Main.Scale, 150f * Main.Scale, 40f * Main.Scale, 41f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_face_a", typeof(Texture2D)));
							} else {
								GUI.DrawTexture(new Rect(90f * Main.Scale, 80f * Main.Scale, 280f * Main.Scale, 280f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Setup/box", typeof(Texture2D)));
								GUI.DrawTexture(new Rect(90f * Main.Scale, 80f * Main.Scale, 280f * Main.Scale, 280f * Main.Scale), (Texture2D)Resources.Load("Images/Skin2", typeof(Texture2D)));
							}
						} else {
							GUI.Label(new Rect(0f, 140f * Main.Scale, 480f * Main.Scale, 40f * Main.Scale), "Please connect\nController 2", MenuSkin.customStyles[8]);
						}
					GUI.EndGroup();
					
					GUI.BeginGroup(new Rect(Screen.width / 2 - 500f * Main.Scale, 600f * Main.Scale, 480f * Main.Scale, 440f * Main.Scale));
						MenuSkin.customStyles[8].fontSize = (int)(64f * Main.Scale);
						
						GUI.Label(new Rect(0f, 0f , 480f * Main.Scale, 40f * Main.Scale), "Player 3", MenuSkin.customStyles[8]);
						
						MenuSkin.customStyles[8].fontSize = (int)(48f * Main.Scale);
						
						if (ControllerState3.IsConnected) {
							if (PlayerPrefs.GetInt("Player3Joined") == 0) {
								GUI.Label(new Rect(0f, 140f * Main.Scale, 480f * Main.Scale, 40f * Main.Scale), "Press\t\t\t\t\nto join", MenuSkin.customStyles[8]);
								GUI.DrawTexture(new Rect(270f * Main.Scale, 150f * Main.Scale, 40f * Main.Scale, 41f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_face_a", typeof(Texture2D)));
							} else {
								GUI.DrawTexture(new Rect(90f * Main.Scale, 80f * Main.Scale, 280f * Main.Scale, 280f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Setup/box", typeof(Texture2D)));
								GUI.DrawTexture(new Rect(90f * Main.Scale, 80f * Main.Scale, 280f * Main.Scale, 280f * Main.Scale), (Texture2D)Resources.Load("Images/Skin3", typeof(Texture2D)));
							}
						} else {
							GUI.Label(new Rect(0f, 140f * Main.Scale, 480f * Main.Scale, 40f * Main.Scale), "Please connect\nController 3", MenuSkin.customStyles[8]);
						}
					GUI.EndGroup();
					
					GUI.BeginGroup(new Rect(Screen.width / 2 + 20f * Main.Scale, 600f * Main.Scale, 480f * Main.Scale, 440f * Main.Scale));
						MenuSkin.customStyles[8].fontSize = (int)(64f * Main.Scale);
						
						GUI.Label(new Rect(0f, 0f , 480f * Main.Scale, 40f * Main.Scale), "Player 4", MenuSkin.customStyles[8]);
						
						MenuSkin.customStyles[8].fontSize = (int)(48f * Main.Scale);
						
						if (ControllerState4.IsConnected) {
							if (PlayerPrefs.GetInt("Player4Joined") == 0) {
								GUI.Label(new Rect(0f, 140f * Main.Scale, 480f * Main.Scale, 40f * Main.Scale), "Press\t\t\t\t\nto join", MenuSkin.customStyles[8]);
								GUI.DrawTexture(new Rect(270f * Main.Scale, 150f * Main.Scale, 40f * Main.Scale, 41f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_face_a", typeof(Texture2D)));
							} else {
								GUI.DrawTexture(new Rect(90f * Main.Scale, 80f * Main.Scale, 280f * Main.Scale, 280f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Setup/box", typeof(Texture2D)));
								GUI.DrawTexture(new Rect(90f * Main.Scale, 80f * Main.Scale, 280f * Main.Scale, 280f * Main.Scale), (Texture2D)Resources.Load("Images/Skin4", typeof(Texture2D)));
							}
						} else {
							GUI.Label(new Rect(0f, 140f * Main.Scale, 480f * Main.Scale, 40f * Main.Scale), "Please connect\nController 4", MenuSkin.customStyles[8]);
						}
					GUI.EndGroup();
					
				GUI.EndGroup();
				
				// Restores the default tint after the blue setup text.
				GUI.contentColor = Color.white;
				
				// Setup hints show only while VISIBLE. Otherwise, if level selection is active,
				// the level name overlay and camera move are drawn instead.
				if (MenuFade == FadeState.VISIBLE) {
					GUI.DrawTextureWithTexCoords(new Rect(Screen.width - 440f * Main.Scale, Screen.height - 200f * Main.Scale, 440f * Main.Scale, 180f * Main.Scale), (Texture2D)Resources.Load("Images/overlay_bg", typeof(Texture2D)), new Rect(0f, 0f, Screen.width, Screen.height));
					
					MenuSkin.customStyles[1].fontSize = (int)(64f * Main.Scale);

					GUI.Label(new Rect(Screen.width - 420f * Main.Scale, Screen.height - 164f * Main.Scale, 300f * Main.Scale, 64f * Main.Scale), "Start game", MenuSkin.customStyles[1]);
					GUI.DrawTexture(new Rect(Screen.width - 100f * Main.Scale, Screen.height - 180f * Main.Scale, 60f * Main.Scale, 62f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_start", typeof(Texture2D)));

					GUI.Label(new Rect(Screen.width - 420f * Main.Scale, Screen.height - 84f * Main.Scale, 300f * Main.Scale, 64f * Main.Scale), "Back", MenuSkin.customStyles[1]);
					GUI.DrawTexture(new Rect(Screen.width - 100f * Main.Scale, Screen.height - 100f * Main.Scale, 60f * Main.Scale, 62f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_face_b", typeof(Texture2D)));
				} else if (SwitchTo == -2) {
					GameObject OverviewCamera = GameObject.Find("OverviewCamera");
					
					// MenuBGScript stays disabled while this code moves the camera. The B handler
					// in Update enables it again.
					OverviewCamera.GetComponent<MenuBGScript>().enabled = false;
					
					string LevelName = String.Empty;
					
					// Each case names a level and lerps the camera position, angles and field of
					// view toward that level's view by CameraProgress. Field of view is lerped as
					// the x of a Vector3. An index outside 0..2 matches no case, so LevelName
					// stays empty.
					switch (SelectedLevel) {
						case 0:
							LevelName = "Living Room";
							// Vector3.Lerp clamps its factor. As CameraProgress rises from 0.01
							// toward 1, each pass moves the camera a larger share of the remaining
							// distance, and a factor of 1 lands it on the target.
							OverviewCamera.transform.position = Vector3.Lerp(OverviewCamera.transform.position, new Vector3(0f, 19.3f, 18.8f), CameraProgress);
							OverviewCamera.transform.eulerAngles = Vector3.Lerp(OverviewCamera.transform.eulerAngles, new Vector3(45, 180, 0), CameraProgress);
							OverviewCamera.camera.fieldOfView = Vector3.Lerp(new Vector3(OverviewCamera.camera.fieldOfView, 0f, 0f), new Vector3(14.4f, 0f, 0f), CameraProgress).x;
							break;
						
						case 1:
							LevelName = "Kitchen";
							OverviewCamera.transform.position = Vector3.Lerp(OverviewCamera.transform.position, new Vector3(-7.4f, 18.7f, 0f), CameraProgress);
							OverviewCamera.transform.eulerAngles = Vector3.Lerp(OverviewCamera.transform.eulerAngles, new Vector3(45, 90, 0), CameraProgress);
							OverviewCamera.camera.fieldOfView = Vector3.Lerp(new Vector3(OverviewCamera.camera.fieldOfView, 0f, 0f), new Vector3(12f, 0f, 0f), CameraProgress).x;
							break;
						
						case 2:
							LevelName = "Garage";
							OverviewCamera.transform.position = Vector3.Lerp(OverviewCamera.transform.position, new Vector3(8.9f, 22f, 32.4f), CameraProgress);
							OverviewCamera.transform.eulerAngles = Vector3.Lerp(OverviewCamera.transform.eulerAngles, new Vector3(45, 180, 0), CameraProgress);
							OverviewCamera.camera.fieldOfView = Vector3.Lerp(new Vector3(OverviewCamera.camera.fieldOfView, 0f, 0f), new Vector3(13.3f, 0f, 0f), CameraProgress).x;
							break;
					}
						
					// A darkened strip across the lower part of the screen, behind the level name.
					GUI.DrawTextureWithTexCoords(new Rect(0f, Screen.height / 2 + 400f * Main.Scale, Screen.width, Screen.height), (Texture2D)Resources.Load("Images/overlay_bg", typeof(Texture2D)), new Rect(0f, 0f, Screen.width, Screen.height));
					
					MenuSkin.customStyles[0].fontSize = (int)(96f * Main.Scale);
					MenuSkin.customStyles[1].fontSize = (int)(64f * Main.Scale);

					GUI.Label(new Rect(Screen.width / 2 - 400f * Main.Scale, Screen.height / 2 + 420f * Main.Scale, 800f * Main.Scale, 100f * Main.Scale), LevelName, MenuSkin.customStyles[0]);
					
					GUI.Label(new Rect(Screen.width - 420f * Main.Scale, Screen.height - 84f * Main.Scale, 300f * Main.Scale, 64f * Main.Scale), "Next/Prev", MenuSkin.customStyles[1]);
					GUI.DrawTexture(new Rect(Screen.width - 100f * Main.Scale, Screen.height - 100f * Main.Scale, 60f * Main.Scale, 62f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_dpad_leftright", typeof(Texture2D)));
				}
				break;
			
			case MenuState.OPTIONS:
				// Slides vertically in the same way as the setup screen.
				GUI.BeginGroup(new Rect(0f, 0f + (Screen.height + 400f * Main.Scale) * FadePosition, Screen.width, Screen.height));
					GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), (Texture2D)Resources.Load("Images/bulletin_board", typeof(Texture2D)));
					
					MenuSkin.customStyles[7].fontSize = (int)(36f * Main.Scale);
					
					// Music volume note. The slider bar spans 70..470 within the group, and the
					// knob is positioned from the stored volume.
					GUI.BeginGroup(new Rect(Screen.width / 2 - 420f * Main.Scale, 80f * Main.Scale, 540f * Main.Scale, 251f * Main.Scale));
						GUI.DrawTexture(new Rect(20f * Main.Scale, 20f * Main.Scale, 500f * Main.Scale, 231f * Main.Scale), (Texture2D)Resources.Load("Images/Note1", typeof(Texture2D)));
						GUI.DrawTexture(new Rect(0f, 0f, 50f * Main.Scale, 65f * Main.Scale), (Texture2D)Resources.Load("Images/blue_pin", typeof(Texture2D)));
						GUI.DrawTexture(new Rect(490f * Main.Scale, 30f * Main.Scale, 50f * Main.Scale, 65f * Main.Scale), (Texture2D)Resources.Load("Images/red_pin", typeof(Texture2D)));

						GUI.contentColor = Color.red;
						GUI.DrawTexture(new Rect(70f * Main.Scale, 160f * Main.Scale, 400f * Main.Scale, 20f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Options/slider", typeof(Texture2D)));
						// The knob's x is (60 + volume * 380) scaled. For example, volume 0.5
						// gives 250, and 0..1 maps to 60..440. The texture is normal when another
						// option is selected, "over" when this one is selected, and "interact"
						// while SliderLock is on.
						GUI.DrawTexture(new Rect((60f + PlayerPrefs.GetFloat("MusicVolume") * 380f) * Main.Scale, 150f * Main.Scale, 40f * Main.Scale, 40f * Main.Scale), (SelectedOption != 0 ? (Texture2D)Resources.Load("Images/Buttons/Options/button_normal", typeof(Texture2D)) : (!SliderLock ? (Texture2D)Resources.Load("Images/Buttons/Options/button_over", typeof(Texture2D)) : (Texture2D)Resources.Load("Images/Buttons/Options/button_interact", typeof(Texture2D)))));

						MenuSkin.customStyles[7].fontSize = (int)(18f * Main.Scale);
					GUI.EndGroup();
					
					MenuSkin.customStyles[7].fontSize = (int)(36f * Main.Scale);
					
					GUI.BeginGroup(new Rect(Screen.width / 2 - 100f * Main.Scale, 330f * Main.Scale, 500f * Main.Scale, 321f * Main.Scale));
						GUI.DrawTexture(new Rect(0f, 0f, 500f * Main.Scale, 321f * Main.Scale), (Texture2D)Resources.Load("Images/Note3", typeof(Texture2D)));
						
						GUI.contentColor = Color.red;
						GUI.DrawTexture(new Rect(50f * Main.Scale, 160f * Main.Scale, 400f * Main.Scale, 20f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Options/slider", typeof(Texture2D)));
						// Same mapping as music but offset by 40, because this note's bar starts
						// at 50. For example, SfxVolume 1 gives x = 420.
						GUI.DrawTexture(new Rect((40f + PlayerPrefs.GetFloat("SfxVolume") * 380f) * Main.Scale, 150f * Main.Scale, 40f * Main.Scale, 40f * Main.Scale), (SelectedOption != 1 ? (Texture2D)Resources.Load("Images/Buttons/Options/sound_normal", typeof(Texture2D)) : (!SliderLock ? (Texture2D)Resources.Load("Images/Buttons/Options/sound_over", typeof(Texture2D)) : (Texture2D)Resources.Load("Images/Buttons/Options/sound_interact", typeof(Texture2D)))));
						
						MenuSkin.customStyles[7].fontSize = (int)(18f * Main.Scale);
					GUI.EndGroup();
					
					GUI.BeginGroup(new Rect(Screen.width / 2 - 400f * Main.Scale, 660f * Main.Scale, 500f * Main.Scale, 321f * Main.Scale));
						GUI.DrawTexture(new Rect(0f, 0f, 500f * Main.Scale, 321f * Main.Scale), (Texture2D)Resources.Load("Images/Note4", typeof(Texture2D)));
						
						GUI.contentColor = Color.red;
						GUI.DrawTexture(new Rect(50f * Main.Scale, 160f * Main.Scale, 400f * Main.Scale, 20f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Options/slider", typeof(Texture2D)));
						// Quality 1..6 maps to knob x = 40 + (Quality - 1) / 5 * 380. Quality 1
						// gives 40, 6 gives 420 and 3 gives 192.
						GUI.DrawTexture(new Rect((40f + (PlayerPrefs.GetInt("Quality") - 1) / 5f * 380f) * Main.Scale, 150f * Main.Scale, 40f * Main.Scale, 40f * Main.Scale), (SelectedOption != 2 ? (Texture2D)Resources.Load("Images/Buttons/Options/quality_normal", typeof(Texture2D)) : (!SliderLock ? (Texture2D)Resources.Load("Images/Buttons/Options/quality_over", typeof(Texture2D)) : (Texture2D)Resources.Load("Images/Buttons/Options/quality_interact", typeof(Texture2D)))));
						
						MenuSkin.customStyles[7].fontSize = (int)(18f * Main.Scale);
					GUI.EndGroup();

					GUI.contentColor = Color.white;
				GUI.EndGroup();
				
				// These four hints match the options controls in Update: A toggles editing,
				// up/down select, left/right adjust, and B goes back.
				if (MenuFade == FadeState.VISIBLE) {
					MenuSkin.customStyles[1].fontSize = (int)(64f * Main.Scale);

					GUI.Label(new Rect(Screen.width - 420f * Main.Scale, Screen.height - 324f * Main.Scale, 300f * Main.Scale, 64f * Main.Scale), "Select", MenuSkin.customStyles[1]);
					GUI.DrawTexture(new Rect(Screen.width - 100f * Main.Scale, Screen.height - 340f * Main.Scale, 60f * Main.Scale, 62f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_face_a", typeof(Texture2D)));

					GUI.Label(new Rect(Screen.width - 420f * Main.Scale, Screen.height - 244f * Main.Scale, 300f * Main.Scale, 64f * Main.Scale), "Up/Down", MenuSkin.customStyles[1]);
					GUI.DrawTexture(new Rect(Screen.width - 100f * Main.Scale, Screen.height - 260f * Main.Scale, 60f * Main.Scale, 62f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_dpad_updown", typeof(Texture2D)));
					
					GUI.Label(new Rect(Screen.width - 420f * Main.Scale, Screen.height - 164f * Main.Scale, 300f * Main.Scale, 64f * Main.Scale), "+/-", MenuSkin.customStyles[1]);
					GUI.DrawTexture(new Rect(Screen.width - 100f * Main.Scale, Screen.height - 180f * Main.Scale, 60f * Main.Scale, 62f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_dpad_leftright", typeof(Texture2D)));

					GUI.Label(new Rect(Screen.width - 420f * Main.Scale, Screen.height - 84f * Main.Scale, 300f * Main.Scale, 64f * Main.Scale), "Back", MenuSkin.customStyles[1]);
					GUI.DrawTexture(new Rect(Screen.width - 100f * Main.Scale, Screen.height - 100f * Main.Scale, 60f * Main.Scale, 62f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_face_b", typeof(Texture2D)));
				}
				break;
				
			case MenuState.HOWTOPLAY:
				// Slides horizontally, like the title screen.
				GUI.BeginGroup(new Rect(0f + FadePosition * Screen.width, 0f, Screen.width, Screen.height));
					MenuSkin.customStyles[0].fontSize = (int)(96f * Main.Scale);
					
					GUI.DrawTexture(new Rect(Screen.width / 2 - 400f * Main.Scale, Screen.height / 2 - 500f * Main.Scale, 800f * Main.Scale, 800f * Main.Scale), (Texture2D)Resources.Load("Images/how_to_play", typeof(Texture2D)));
				GUI.EndGroup();
				
				if (MenuFade == FadeState.VISIBLE)
				{
					MenuSkin.customStyles[1].fontSize = (int)(64f * Main.Scale);

					GUI.Label(new Rect(Screen.width - 420f * Main.Scale, Screen.height - 84f * Main.Scale, 300f * Main.Scale, 64f * Main.Scale), "Back", MenuSkin.customStyles[1]);
					GUI.DrawTexture(new Rect(Screen.width - 100f * Main.Scale, Screen.height - 100f * Main.Scale, 60f * Main.Scale, 62f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_face_b", typeof(Texture2D)));
				}
				break;

			case MenuState.CREDITS:
				// Slides vertically. Style 2 is used for headings, style 3 for role labels and
				// style 4 for names.
				GUI.BeginGroup(new Rect(0f, 0f + (Screen.height + 400f * Main.Scale) * FadePosition, Screen.width, Screen.height));
					MenuSkin.customStyles[2].fontSize = (int)(96f * Main.Scale);
					MenuSkin.customStyles[3].fontSize = (int)(36f * Main.Scale);
					MenuSkin.customStyles[4].fontSize = (int)(36f * Main.Scale);
					
					GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), (Texture2D)Resources.Load("Images/blackboard_large", typeof(Texture2D)));
				
					GUI.Label(new Rect(0f, 80f * Main.Scale, Screen.width, 100f * Main.Scale), "Credits", MenuSkin.customStyles[2]);
					
					// Style 2 is shrunk after drawing the main title, so the same style serves the
					// smaller team heading below.
					MenuSkin.customStyles[2].fontSize = (int)(56f * Main.Scale);
					
					// The names sit in a right column starting at screen centre plus 20. Role
					// labels sit in a left column ending at centre minus 20.
					GUI.BeginGroup(new Rect(0f, 280f * Main.Scale, Screen.width, 600f));
						GUI.Label(new Rect(0f, 0f , Screen.width, 40f), "Example Games", MenuSkin.customStyles[2]);
						
						GUI.Label(new Rect(Screen.width / 2 - 200f * Main.Scale, 60f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Team lead", MenuSkin.customStyles[3]);
						GUI.Label(new Rect(Screen.width / 2 + 20f * Main.Scale, 60f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Alex Morgan", MenuSkin.customStyles[4]);
						
						GUI.Label(new Rect(Screen.width / 2 - 200f * Main.Scale, 120f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Design Lead", MenuSkin.customStyles[3]);
						GUI.Label(new Rect(Screen.width / 2 + 20f * Main.Scale, 120f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Alex Morgan", MenuSkin.customStyles[4]);
						
						GUI.Label(new Rect(Screen.width / 2 - 200f * Main.Scale, 160f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Designer", MenuSkin.customStyles[3]);
						GUI.Label(new Rect(Screen.width / 2 + 20f * Main.Scale, 160f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Sam Taylor", MenuSkin.customStyles[4]);
						
						GUI.Label(new Rect(Screen.width / 2 - 200f * Main.Scale, 220f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Tech lead", MenuSkin.customStyles[3]);
						GUI.Label(new Rect(Screen.width / 2 + 20f * Main.Scale, 220f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Jordan Reed", MenuSkin.customStyles[4]);
						
						GUI.Label(new Rect(Screen.width / 2 - 200f * Main.Scale, 260f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Programmer", MenuSkin.customStyles[3]);
						GUI.Label(new Rect(Screen.width / 2 + 20f * Main.Scale, 260f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Casey Brooks", MenuSkin.customStyles[4]);
						
						GUI.Label(new Rect(Screen.width / 2 - 200f * Main.Scale, 320f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Art lead", MenuSkin.customStyles[3]);
						GUI.Label(new Rect(Screen.width / 2 + 20f * Main.Scale, 320f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Riley Parker", MenuSkin.customStyles[4]);
						
						GUI.Label(new Rect(Screen.width / 2 - 200f * Main.Scale, 360f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Artists", MenuSkin.customStyles[3]);
						GUI.Label(new Rect(Screen.width / 2 + 20f * Main.Scale, 360f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Dana Fischer", MenuSkin.customStyles[4]);
						
						GUI.Label(new Rect(Screen.width / 2 + 20f * Main.Scale, 400f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Morgan Lee", MenuSkin.customStyles[4]);
						
						GUI.Label(new Rect(Screen.width / 2 + 20f * Main.Scale, 440f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Quinn Harper", MenuSkin.customStyles[4]);
					
						GUI.Label(new Rect(Screen.width / 2 - 200f * Main.Scale, 500f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Sound / Programming", MenuSkin.customStyles[3]);
						GUI.Label(new Rect(Screen.width / 2 + 20f * Main.Scale, 500f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "Jamie Stone", MenuSkin.customStyles[4]);
						
						GUI.Label(new Rect(Screen.width / 2 - 200f * Main.Scale, 540f * Main.Scale, 180f * Main.Scale, 40f * Main.Scale), "/ Level design", MenuSkin.customStyles[3]);
					GUI.EndGroup();
				GUI.EndGroup();
				
				if (MenuFade == FadeState.VISIBLE)
				{
					MenuSkin.customStyles[1].fontSize = (int)(64f * Main.Scale);

					GUI.Label(new Rect(Screen.width - 420f * Main.Scale, Screen.height - 84f * Main.Scale, 300f * Main.Scale, 64f * Main.Scale), "Back", MenuSkin.customStyles[1]);
					GUI.DrawTexture(new Rect(Screen.width - 100f * Main.Scale, Screen.height - 100f * Main.Scale, 60f * Main.Scale, 62f * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_face_b", typeof(Texture2D)));
				}
				break;

			// Ends the application whenever OnGUI runs in this state.
			case MenuState.EXIT:
				Application.Quit();
				break;
		}
	}
	
	/// <summary>
	/// Per-frame logic. It reads the pads, advances the camera ramp, handles input for the current
	/// screen, steps the fade, applies quality changes and recomputes FadePosition. The previous
	/// pad states are always stored at the end, even when the menu is paused.
	/// </summary>
	private void Update () {
		// All four pads are read every frame so the setup screen can show connection state and
		// accept joins from pads 2 to 4.
		ControllerState = GamePad.GetState(PlayerIndex.One);
		ControllerState2 = GamePad.GetState(PlayerIndex.Two);
		ControllerState3 = GamePad.GetState(PlayerIndex.Three);
		ControllerState4 = GamePad.GetState(PlayerIndex.Four);
		
		// While MainGame reports an interruption, menu logic is frozen on every screen except the
		// title screen.
		if (!Main.InteruptGame || CurMenuState == MenuState.CONFIRM_START) {
			// Ramp from 0.01 upward at 1.4 per second, reaching 1 in about 0.7 s. The first frame
			// at or above 1 is drawn with Lerp's clamp at 1, and the next Update resets the value
			// to 0.
			if (CameraProgress > 0f && CameraProgress < 1) {
				CameraProgress += Time.deltaTime * 1.4f;
			} else {
				CameraProgress = 0f;
			}
			
			switch (CurMenuState) {
				case MenuState.CONFIRM_START:
					// On the title screen, a fresh A press starts the fade-out. Once HIDDEN, the
					// main menu is entered and fades in.
					if (MenuFade == FadeState.VISIBLE) {
						if (ControllerState.Buttons.A == ButtonState.Pressed && prevControllerState.Buttons.A == ButtonState.Released) {
							MenuFade = FadeState.FADING_OUT;
							// Flag read by MainGame; it is set once the player has pressed A on
							// the title screen.
							Main.ShowControllerOverlay = true;
							PlayButtonSound();
						}
					} else if (MenuFade == FadeState.HIDDEN) {
						CurMenuState = MenuState.MAIN_MENU;
						MenuFade = FadeState.FADING_IN;
					}
					break;
				
				case MenuState.MAIN_MENU:
					if (MenuFade == FadeState.VISIBLE) {
						// Wraps the selection left out of range by the d-pad last frame. For
						// example, pressing up at 0 gives -1, which becomes 4 here.
						if (SelectedButton > 4)
							SelectedButton = 0;
						if (SelectedButton < 0)
							SelectedButton = 4;
						
						// Every button starts a fade-out and records its own index in SwitchTo.
						// The screen change happens in the HIDDEN branch below.
						if (ControllerState.Buttons.A == ButtonState.Pressed && prevControllerState.Buttons.A == ButtonState.Released) {
							PlayButtonSound();
							
							switch (SelectedButton) {
								case 0:
									MenuFade = FadeState.FADING_OUT;
									SwitchTo = 0;
									break;
								
								case 1:
									MenuFade = FadeState.FADING_OUT;
									SwitchTo = 1;
									break;
								
								case 2:
									MenuFade = FadeState.FADING_OUT;
									SwitchTo = 2;
									break;
									
								case 3:
									MenuFade = FadeState.FADING_OUT;
									SwitchTo = 3;
									break;
								
								case 4:
									MenuFade = FadeState.FADING_OUT;
									SwitchTo = 4;
									break;
							}
						}
						
						// A held d-pad moves once, then waits for TimeOut to run out before moving
						// again. Releasing the d-pad sets TimeOut to 0 at once, so quick taps each
						// register.
						if (ControllerState.DPad.Down == ButtonState.Pressed) {
							if (TimeOut == 0f) {
								TimeOut = 0.001f;
								SelectedButton++;
								PlayButtonSound();
							}
						} else if (ControllerState.DPad.Up == ButtonState.Pressed) {
							if (TimeOut == 0f) {
								TimeOut = 0.001f;
								SelectedButton--;
								PlayButtonSound();
							}
						} else {
							TimeOut = 0f;
						}
						
						// TimeOut counts up from 0.001 until it reaches 0.5 s, then falls back to
						// 0, which lets the held d-pad move again. A held direction therefore
						// repeats about twice per second.
						if (TimeOut > 0f && TimeOut < 0.5f)
							TimeOut += Time.deltaTime;
						else
							TimeOut = 0f;
					} else if (MenuFade == FadeState.HIDDEN && SwitchTo != -1) {
						switch (SwitchTo) {
							case 0:
								CurMenuState = MenuState.SETUP_GAME;
								MenuFade = FadeState.FADING_IN;
								break;
							case 1:
								CurMenuState = MenuState.OPTIONS;
								MenuFade = FadeState.FADING_IN;
								// Options always open with the first slider highlighted and not in
								// editing mode.
								SelectedOption = 0;
								SliderLock = false;
								break;
							case 2:
								CurMenuState = MenuState.HOWTOPLAY;
								MenuFade = FadeState.FADING_IN;
								break;
							case 3:
								CurMenuState = MenuState.CREDITS;
								MenuFade = FadeState.FADING_IN;
								break;
							// The exit button quits directly and does not enter a new state.
							case 4:
								Application.Quit();
								break;
						}
					}
					break;
				
				case MenuState.SETUP_GAME:
					if (MenuFade == FadeState.VISIBLE) {
						// Pad 1's B leaves setup and returns to the main menu after the fade-out.
						if (ControllerState.Buttons.B == ButtonState.Pressed && prevControllerState.Buttons.B == ButtonState.Released) {
							PlayButtonSound();
							MenuFade = FadeState.FADING_OUT;
							SwitchTo=-1;
						}
						
						// Pads 2 to 4 join with A and leave with B. The flags live in PlayerPrefs,
						// so they persist across visits and sessions, and OnGUI reads them to draw
						// each panel.
						if (ControllerState2.Buttons.A == ButtonState.Pressed && prevControllerState2.Buttons.A == ButtonState.Released) {
							PlayerPrefs.SetInt("Player2Joined", 1);
						}
						
						if (ControllerState2.Buttons.B == ButtonState.Pressed && prevControllerState2.Buttons.B == ButtonState.Released) {
							if (PlayerPrefs.GetInt("Player2Joined") == 1) {
								PlayerPrefs.SetInt("Player2Joined", 0);
							}
						}
						
						if (ControllerState3.Buttons.A == ButtonState.Pressed && prevControllerState3.Buttons.A == ButtonState.Released) {
							PlayerPrefs.SetInt("Player3Joined", 1);
						}
						
						if (ControllerState3.Buttons.B == ButtonState.Pressed && prevControllerState3.Buttons.B == ButtonState.Released) {
							if (PlayerPrefs.GetInt("Player3Joined") == 1) {
								PlayerPrefs.SetInt("Player3Joined", 0);
							}
						}
						
						if (ControllerState4.Buttons.A == ButtonState.Pressed && prevControllerState4.Buttons.A == ButtonState.Released) {
							PlayerPrefs.SetInt("Player4Joined", 1);
						}
						
						if (ControllerState4.Buttons.B == ButtonState.Pressed && prevControllerState4.Buttons.B == ButtonState.Released) {
							if (PlayerPrefs.GetInt("Player4Joined") == 1) {
								PlayerPrefs.SetInt("Player4Joined", 0);
							}
						}
						
						// Start works only if at least one of players 2 to 4 has joined. It fades
						// the setup panel out, enters level selection and begins the camera move
						// to level 0's view.
						if (ControllerState.Buttons.Start == ButtonState.Pressed && prevControllerState.Buttons.Start == ButtonState.Released) {
							if (PlayerPrefs.GetInt("Player2Joined") == 1 ||  PlayerPrefs.GetInt("Player3Joined") == 1 || PlayerPrefs.GetInt("Player4Joined") == 1) {
								MenuFade = FadeState.FADING_OUT;
								SwitchTo=-2;
								GameObject OverviewCamera = GameObject.Find("OverviewCamera");
					
								OverviewCamera.GetComponent<MenuBGScript>().enabled = false;
								// Starts the CameraProgress ramp. The first step is applied right
								// here, and OnGUI continues it each frame while SwitchTo is -2.
								CameraProgress = 0.01f;
								
								OverviewCamera.transform.position = Vector3.Lerp(OverviewCamera.transform.position, new Vector3(0f, 19.3f, 18.8f), CameraProgress);
								OverviewCamera.transform.eulerAngles = Vector3.Lerp(OverviewCamera.transform.eulerAngles, new Vector3(45, 180, 0), CameraProgress);
								OverviewCamera.camera.fieldOfView = Vector3.Lerp(new Vector3(OverviewCamera.camera.fieldOfView, 0f, 0f), new Vector3(14.4f, 0f, 0f), CameraProgress).x;
							}
						}
					} else if (MenuFade == FadeState.HIDDEN) {
						if (SwitchTo == -1) {
							CurMenuState = MenuState.MAIN_MENU;
							MenuFade = FadeState.FADING_IN;
						} else if (SwitchTo == -2) {
							// Wraps the level index that the d-pad changed last frame. Pressing
							// right on 2 gives 3 for one frame before it becomes 0 here.
							if (SelectedLevel > 2)
								SelectedLevel = 0;
							if (SelectedLevel < 0)
								SelectedLevel = 2;
							
							// Each level change restarts the camera ramp, so OnGUI moves the
							// camera toward the new level's view.
							if (ControllerState.DPad.Right == ButtonState.Pressed && prevControllerState.DPad.Right == ButtonState.Released) {
								CameraProgress = 0.01f;
								SelectedLevel++;
							}
							
							if (ControllerState.DPad.Left == ButtonState.Pressed && prevControllerState.DPad.Left == ButtonState.Released) {
								CameraProgress = 0.01f;
								SelectedLevel--;
							}
							
							// Back fades the setup panel in again. SwitchTo 0 sends the
							// field-of-view restore below, and MenuBGScript is enabled again on
							// the overview camera.
							if (ControllerState.Buttons.B == ButtonState.Pressed && prevControllerState.Buttons.B == ButtonState.Released) {
								MenuFade = FadeState.FADING_IN;
								SwitchTo = 0;
								
								GameObject OverviewCamera = GameObject.Find("OverviewCamera");
					
								OverviewCamera.GetComponent<MenuBGScript>().enabled = true;
								CameraProgress = 0.01f;
							}
							
							// Saves the chosen index (0..2) under "LoadLevel" and loads scene 8.
							if (ControllerState.Buttons.A == ButtonState.Pressed && prevControllerState.Buttons.A == ButtonState.Released) {
								PlayerPrefs.SetInt("LoadLevel", SelectedLevel);
								Application.LoadLevel(8);
							}
						}
					} else if (MenuFade == FadeState.FADING_IN && SwitchTo == 0) {
						GameObject OverviewCamera = GameObject.Find("OverviewCamera");
				
						OverviewCamera.camera.fieldOfView = Vector3.Lerp(new Vector3(OverviewCamera.camera.fieldOfView, 0f, 0f), new Vector3(60f, 0f, 0f), CameraProgress).x;
					}
					break;

				case MenuState.OPTIONS:
					if (MenuFade == FadeState.VISIBLE) {
						// Wraps the option index across the three sliders: music, sfx and quality.
						if (SelectedOption > 2)
							SelectedOption = 0;
						if (SelectedOption < 0)
							SelectedOption = 2;
						
						// B first leaves editing mode. Only a B press while not editing returns to
						// the main menu.
						if (ControllerState.Buttons.B == ButtonState.Pressed && prevControllerState.Buttons.B == ButtonState.Released) {
							if (SliderLock) {
								SliderLock = false;
							} else {
								PlayButtonSound();
								MenuFade = FadeState.FADING_OUT;
								SwitchTo = -1;
							}
						}
						
						// A toggles editing mode for the highlighted slider.
						if (ControllerState.Buttons.A == ButtonState.Pressed && prevControllerState.Buttons.A == ButtonState.Released) {
							PlayButtonSound();
							if (!SliderLock) {
								SliderLock = true;
							} else {
								SliderLock = false;
							}
						}
						
						// Up/down move between sliders only when not editing, with the same 0.5 s
						// auto-repeat as the main menu.
						if (ControllerState.DPad.Down == ButtonState.Pressed && !SliderLock) {
							if (TimeOut == 0f) {
								TimeOut = 0.001f;
								SelectedOption++;
								PlayButtonSound();
							}
						} else if (ControllerState.DPad.Up == ButtonState.Pressed && !SliderLock) {
							if (TimeOut == 0f) {
								TimeOut = 0.001f;
								SelectedOption--;
								PlayButtonSound();
							}
						} else {
							TimeOut = 0f;
						}
						
						// Right raises the edited value. Volumes use TimeOut1 and quality uses
						// TimeOut2, so each has its own repeat rate.
						if (ControllerState.DPad.Right == ButtonState.Pressed && SliderLock) {
							if (SelectedOption == 0 || SelectedOption == 1) {
								if (TimeOut1 == 0f) {
									TimeOut1 = 0.001f;
									
									switch (SelectedOption) {
										case 0:
											// Volume rises by 0.01 per step and is capped at 1.
											// For example, 0.995 plus 0.01 exceeds 1, so 1 is
											// stored.
											if (PlayerPrefs.GetFloat("MusicVolume") + 0.01f > 1f) {
												PlayerPrefs.SetFloat("MusicVolume", 1f);
												PlayButtonSound();
											} else {
												PlayerPrefs.SetFloat("MusicVolume", PlayerPrefs.GetFloat("MusicVolume") + 0.01f);
												PlayButtonSound();
											}
											break;

										case 1:
											if (PlayerPrefs.GetFloat("SfxVolume") + 0.01f > 1f) {
												PlayerPrefs.SetFloat("SfxVolume", 1f);
												PlayButtonSound();
											} else {
												PlayerPrefs.SetFloat("SfxVolume", PlayerPrefs.GetFloat("SfxVolume") + 0.01f);
												PlayButtonSound();
											}
											break;
									}
								}
							} else {
								// Quality rises by 1 per step up to 6. A stored value above 5 is
								// set to 6.
								if (TimeOut2 == 0f) {
									TimeOut2 = 0.001f;
									if (PlayerPrefs.GetInt("Quality") > 5) {
										PlayerPrefs.SetInt("Quality", 6);
										PlayButtonSound();
									} else {
										PlayerPrefs.SetInt("Quality", PlayerPrefs.GetInt("Quality") + 1);
										PlayButtonSound();
									}
								}
							}
						} else if (ControllerState.DPad.Left == ButtonState.Pressed && SliderLock) {
							if (SelectedOption == 0 || SelectedOption == 1) {
								if (TimeOut1 == 0f) {
									TimeOut1 = 0.001f;
									
									switch (SelectedOption) {
										case 0:
											// Volume falls by 0.01 per step. If the result would
											// drop below 0.01 it is set to 0.001, so the slider
											// stops just above 0. For example, 0.015 becomes
											// 0.001.
											if (PlayerPrefs.GetFloat("MusicVolume") - 0.01f < 0.01f) {
												PlayerPrefs.SetFloat("MusicVolume", 0.001f);
												PlayButtonSound();
											} else {
												PlayerPrefs.SetFloat("MusicVolume", PlayerPrefs.GetFloat("MusicVolume") - 0.01f);
												PlayButtonSound();
											}
											break;
										
										case 1:
											if (PlayerPrefs.GetFloat("SfxVolume") - 0.01f < 0.01f) {
												PlayerPrefs.SetFloat("SfxVolume", 0.001f);
												PlayButtonSound();
											} else {
												PlayerPrefs.SetFloat("SfxVolume", PlayerPrefs.GetFloat("SfxVolume") - 0.01f);
												PlayButtonSound();
											}
											break;
									}
								}
							} else {
								if (TimeOut2 == 0f) {
									TimeOut2 = 0.001f;
									// Quality falls by 1 per step down to 1. Any value below 2
									// becomes 1.
									if (PlayerPrefs.GetInt("Quality") < 2) {
										PlayerPrefs.SetInt("Quality", 1);
										PlayButtonSound();
									} else {
										PlayerPrefs.SetInt("Quality", PlayerPrefs.GetInt("Quality") - 1);
										PlayButtonSound();
									}
								}
							}
						} else {
							// Releasing left/right resets the volume repeat timer at once.
							TimeOut1 = 0f;
						}
						
						if (TimeOut > 0f && TimeOut < 0.5f)
							TimeOut += Time.deltaTime;
						else
							TimeOut = 0f;
						
						// Volume repeats about every 0.03 s while held, roughly 0.33 per second at
						// 0.01 per step. A full sweep from 0 to 1 takes about 3 seconds.
						if (TimeOut1 > 0f && TimeOut1 < 0.03f)
							TimeOut1 += Time.deltaTime;
						else
							TimeOut1 = 0f;
						
						// Quality repeats every 0.2 s while held. TimeOut2 is not cleared on
						// release, so a new press waits for the running timer to finish.
						if (TimeOut2 > 0f && TimeOut2 < 0.2f)
							TimeOut2 += Time.deltaTime;
						else
							TimeOut2 = 0f;
					} else if (MenuFade == FadeState.HIDDEN && SwitchTo == -1) {
						CurMenuState = MenuState.MAIN_MENU;
						MenuFade = FadeState.FADING_IN;
					}
					break;
				
				case MenuState.HOWTOPLAY:
					if (MenuFade == FadeState.VISIBLE) {
						if (ControllerState.Buttons.B == ButtonState.Pressed && prevControllerState.Buttons.B == ButtonState.Released) {
							PlayButtonSound();
							MenuFade = FadeState.FADING_OUT;
							SwitchTo=-1;
						}
					} else if (MenuFade == FadeState.HIDDEN && SwitchTo == -1) {
						CurMenuState = MenuState.MAIN_MENU;
						MenuFade = FadeState.FADING_IN;
					}
					break;

				case MenuState.CREDITS:
					if (MenuFade == FadeState.VISIBLE) {
						// Same press check as the other screens, written as nested conditions.
						if (ControllerState.Buttons.B == ButtonState.Pressed) {
							if (prevControllerState.Buttons.B == ButtonState.Released) {
								PlayButtonSound();
								MenuFade = FadeState.FADING_OUT;
								SwitchTo=-1;
							}
						}
					} else if (MenuFade == FadeState.HIDDEN && SwitchTo == -1) {
						CurMenuState = MenuState.MAIN_MENU;
						MenuFade = FadeState.FADING_IN;
					}
					break;
			}

			// Menu state
			switch (MenuFade) {
				// Fades move Visibility at a fixed rate. The state flips only on the frame after
				// the limit is passed, so the value can overshoot slightly before being clamped to
				// 0 or 1.
				case FadeState.FADING_OUT:
					if (Visibility > 0)
						Visibility -= (1f / FadeTime) * Time.deltaTime;
					else {
						Visibility = 0f;
						MenuFade = FadeState.HIDDEN;
					}
					break;

				case FadeState.FADING_IN:
					// Entering VISIBLE here is what turns input handling back on for the new
					// screen.
					if (Visibility < 1f)
						Visibility += (1f / FadeTime) * Time.deltaTime;
					else {
						Visibility = 1f;
						MenuFade = FadeState.VISIBLE;
					}
					break;
			}
			
			// Applies a changed quality setting. The stored 1..6 maps to quality levels 0..5
			// through the subtraction.
			if (PlayerPrefs.GetInt("Quality") != PrevQuality) {
				QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Quality") - 1);
			}
			
			PrevQuality = PlayerPrefs.GetInt("Quality");
			
			// Eases Visibility into an offset. At Visibility 1, cos(PI + 0.31756) is about -0.95,
			// so FadePosition is about 0. At Visibility 0, cos(0.6 * PI + 0.31756) is about -0.59,
			// so FadePosition is about -2 * 0.36, or -0.72. Groups multiply this by the screen
			// width or height.
			FadePosition = -2f * ((float)Math.Cos(((0.6 + Visibility * 0.4) * Math.PI + 0.31756)) + 0.95f);
		}
		
		// Stored even while the menu is paused, so a press made during the pause is not seen as
		// new when it ends.
		prevControllerState = ControllerState;
		prevControllerState2 = ControllerState2;
		prevControllerState3 = ControllerState3;
		prevControllerState4 = ControllerState4;
	}


	/// <summary>
	/// Plays the AudioSource clip on this GameObject at the current SfxVolume. PlayOneShot lets
	/// repeated clicks overlap instead of restarting.
	/// </summary>
	private void PlayButtonSound() {
		GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SfxVolume");
		GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
	}
}
