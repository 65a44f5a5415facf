/*
 * Holds global settings on an object kept across scene loads. It computes a UI scale from a 1920
 * by 1080 design size, seeds saved volume and quality preferences, loads the splash scene and
 * resets the join flags. Each frame it applies the saved music volume and recomputes the scale
 * when the window size changes. When controller one is disconnected while ShowControllerOverlay is
 * on, it sets InteruptGame and draws a reconnect overlay. Other scripts read Scale by finding this
 * object by name.
 */
using UnityEngine;
using XInputDotNetPure;

public class MainGame : MonoBehaviour {
    public float OriginalX = 1920f;
    public float OriginalY = 1080f;
    public float Scale;
    public bool InteruptGame, ShowControllerOverlay;
    Vector2 lastScreenSize;
    public GUISkin MenuSkin;
    private GamePadState Controller1State;

    float MainTick;

    /// <summary>
    /// Uses the larger of the height and width ratios, so the design area covers the screen. At
    /// 2560 by 1080 the height ratio gives 1, and since 1920 is narrower than 2560, Scale becomes
    /// 1.33. At 1280 by 720 it stays 0.667.
    /// </summary>
    void UpdateResolution()
    {
        Scale = Screen.height / OriginalY;
        if ((OriginalX * Scale) < Screen.width)
        {
            Scale = Screen.width / OriginalX;
        }
    }


	// Use this for initialization
	void Start () {
        lastScreenSize = new Vector2(Screen.width, Screen.height);
        DontDestroyOnLoad(this.gameObject);
        UpdateResolution();
        // An unset preference reads as 0, so a zero value is replaced by the default.
        if (PlayerPrefs.GetFloat("MusicVolume") == 0)
        {
            PlayerPrefs.SetFloat("MusicVolume", 1);
        }

        if (PlayerPrefs.GetFloat("SfxVolume") == 0)
        {
            PlayerPrefs.SetFloat("SfxVolume", 1);
        }

        if (PlayerPrefs.GetInt("Quality") == 0)
        {
            PlayerPrefs.SetInt("Quality", 4);
        }

        this.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVolume");

        Application.LoadLevel("SplashScreen_mADE");
        PlayerPrefs.SetInt("Player2Joined", 0);
        PlayerPrefs.SetInt("Player3Joined", 0);
        PlayerPrefs.SetInt("Player4Joined", 0);
        PlayerPrefs.SetInt("LoadLevel", -1);
        // The stored quality is one higher than the level index passed here, so the default 4
        // selects index 3.
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Quality") - 1);
        
	}
	
	// Update is called once per frame
	void Update () {
        Controller1State = GamePad.GetState(PlayerIndex.One);
        this.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVolume");
        Vector2 newScreenSize = new Vector2(Screen.width, Screen.height);
        if (lastScreenSize != newScreenSize)
        {
            lastScreenSize = newScreenSize;
            UpdateResolution();
        }

        if (Controller1State.IsConnected == false && ShowControllerOverlay == true)
        {
            InteruptGame = true;
        }
        else
        {
            InteruptGame = false;
        }
	}

    void OnGUI()
    {
        if (Controller1State.IsConnected == false && ShowControllerOverlay == true)
        {
            MenuSkin.customStyles[5].fontSize = (int)(120 * Scale);
            GUI.DrawTextureWithTexCoords(new Rect(0, 0, Screen.width, Screen.height), (Texture2D)Resources.Load("Images/overlay_bg", typeof(Texture2D)), new Rect(0, 0, Screen.width, Screen.height));

            GUI.Label(new Rect(0, Screen.height / 2 - 100 * Scale, Screen.width, 200 * Scale), "Please reconnect controller 1", MenuSkin.customStyles[5]);
        }
    }
}
