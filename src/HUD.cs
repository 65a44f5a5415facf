/*
 * Draws the match HUD with Unity's immediate-mode GUI: a countdown clock centred at the top, plus
 * a score box for each player object found by name, two on the left and two on the right.
 * FixedUpdate runs a 120-second round clock, and when it expires it freezes the clock and asks the
 * Scoreboard on GameController to show. It also rescales the layout when the screen size changes.
 * ScreenYScale sizes every rect here and is shared with Exchange. OnSuck and GetPointsBoxCenter
 * turn a vacuum's world position and its player's box into screen points for a junk particle.
 */
using UnityEngine;
using System.Collections.Generic;
using XInputDotNetPure;

public class HUD : MonoBehaviour {

    float TimeTicked;
    bool JustShowItAll;
    float ScreenRatio;
    float ScreenX, ScreenY;
    /// <summary>
    /// Ratio of screen height to NativeY. All HUD sizes are multiplied by it, and Exchange copies
    /// it when created.
    /// </summary>
    public float ScreenYScale = 1;

    public Texture2D TexP1;
    public Texture2D TexP2;
    public Texture2D TexP3;
    public Texture2D TexP4;

    public Texture2D TexTimer;
    public Texture2D TexBubble;

    public Font theFont;
    
    /// <summary>
    /// Vertical centre line of the score boxes in GUI pixels, rebuilt from ScreenYScale when the
    /// scale changes.
    /// </summary>
    float TopYLine = 70;
    /// <summary>
    /// Unscaled gap between the screen edge and the outer boxes, and between neighbouring boxes on
    /// each side.
    /// </summary>
    float Breaks = 50;

    int NativeX = 1024;
    int NativeY = 768;

    GUIStyle stylePlayerScore;

    public List<GameObject> JunkParticles = new List<GameObject>();

    int[] Score = new int[4];
    string minutes, seconds;
    /// <summary>
    /// While true, the countdown strings stop changing. PauseMenu sets it during a pause.
    /// </summary>
    public bool FreezeClock;

	// Use this for initialization
	void Start () {
        FreezeClock = false;
	}
	
	// Update is called once per frame
	void FixedUpdate () 
    {
	    for (int gid = 1; gid == 4; gid++)
        {
            Score[gid] = (GameObject.Find("Player" + gid)).GetComponent<Player>().Score;
        }

        if (!FreezeClock)
        {
            TimeTicked += Time.deltaTime;
            // The remaining whole seconds are r = ceil(120 - TimeTicked). Minutes are (r -
            // r%60)/60 and seconds are r%60, both zero padded. For example, TimeTicked 35.2 gives
            // r = 85, shown as 01:25.
            minutes = Mathf.Floor((Mathf.Ceil(120f - TimeTicked) - Mathf.Ceil(120f - TimeTicked) % 60f) / 60f).ToString("00");
            seconds = (Mathf.Ceil(120f - TimeTicked) % 60f).ToString("00");
        }

        // Once the round time is spent, this runs on every later step, keeping the clock at 00:00
        // and calling ScoreboardShow again.
        if (TimeTicked >= 120)
        {
            GameObject.Find("GameController").GetComponent<Scoreboard>().ScoreboardShow();
            FreezeClock = true;
            minutes = "00";
            seconds = "00";
        }

        // The style is created in OnGUI, and until it exists there is nothing to resize.
        if (stylePlayerScore == null)
        {
            return;
        }

        float newRatio = Screen.width / Screen.height;

        // At 1536 pixels high this is 2, which doubles every box and font.
        float newScale = (float)Screen.height / NativeY;


        if (newRatio != ScreenRatio)
        {
            ScreenRatio = newRatio;

            stylePlayerScore.fontSize = (int)(40 * ScreenYScale);
            
            
            TopYLine = 70 * ScreenYScale;
        }

        // The font size and line are rebuilt here from the new scale. The ratio branch above uses
        // the scale from before this change.
        if (newScale != ScreenYScale)
        {
            ScreenYScale = newScale;
           
            stylePlayerScore.fontSize = (int)(40 * (ScreenYScale) );
            TopYLine = 70 * ScreenYScale;
           
        }
	}

   void OnGUI ()
    {
        if (stylePlayerScore == null)
        {
            stylePlayerScore = new GUIStyle(GUI.skin.GetStyle("Label"));
            stylePlayerScore.fontSize = 30;
            stylePlayerScore.normal.textColor = Color.black;
            stylePlayerScore.alignment = TextAnchor.MiddleCenter;
            stylePlayerScore.font = theFont;
        }

        // A missing player object reads as a score of 0, and its box is skipped below unless
        // JustShowItAll is set.
        int PlayerOneScore = GameObject.Find("Player1") ? GameObject.Find("Player1").GetComponent<Player>().FakeScore : 0;
        int PlayerTwoScore = GameObject.Find("Player2") ? GameObject.Find("Player2").GetComponent<Player>().FakeScore : 0;
        int PlayerThreeScore = GameObject.Find("Player3") ? GameObject.Find("Player3").GetComponent<Player>().FakeScore : 0;
        int PlayerFourScore = GameObject.Find("Player4") ? GameObject.Find("Player4").GetComponent<Player>().FakeScore : 0;



       


        // The timer background is 180 by 131 scaled pixels and centred horizontally. The clock
        // text uses the same rect, so it is centred on the texture.
        GUI.DrawTexture(new Rect(Screen.width / 2 - 90 * ScreenYScale, TopYLine - 65* ScreenYScale, 180 * ScreenYScale, 131 * ScreenYScale), TexTimer);
        GUI.Label(new Rect(Screen.width / 2 - 90 * ScreenYScale, TopYLine - 65 * ScreenYScale, 180 * ScreenYScale, 131 * ScreenYScale), minutes + ":" + seconds, stylePlayerScore);

        if ((GameObject.Find("Player1")) || JustShowItAll)
        {
            // Each box is a 134 by 76 texture, and the score label covers its right half, starting
            // 67 scaled pixels in. Players 1 and 2 are placed from the left edge and players 3 and
            // 4 from the right, each with Breaks gaps.
            GUI.DrawTexture(new Rect(Breaks * ScreenYScale, TopYLine - 38 * ScreenYScale, 134 * ScreenYScale, 76 * ScreenYScale), TexP1);
            GUI.Label(new Rect(Breaks * ScreenYScale + 134 * ScreenYScale / 2, TopYLine - 38 * ScreenYScale, 134 * (ScreenYScale) / 2, 76 * (ScreenYScale)), PlayerOneScore + "", stylePlayerScore);
        }

        if ((GameObject.Find("Player2")) || JustShowItAll)
        {
            GUI.DrawTexture(new Rect(Breaks * ScreenYScale * 2+ 134 * ScreenYScale, TopYLine - 38 * ScreenYScale, 134 * ScreenYScale, 76 * ScreenYScale), TexP2);
            GUI.Label(new Rect(Breaks * ScreenYScale * 2 + 134 * ScreenYScale + 134 * ScreenYScale / 2, TopYLine - 38 * ScreenYScale, 134 * (ScreenYScale) / 2, 76 * (ScreenYScale)), PlayerTwoScore + "", stylePlayerScore);


        }

        if ((GameObject.Find("Player3")) || JustShowItAll)
        {
            GUI.DrawTexture(new Rect(Screen.width - Breaks * ScreenYScale * 2 - 134 * ScreenYScale * 2, TopYLine - 38 * ScreenYScale, 134 * ScreenYScale, 76 * ScreenYScale), TexP3);
            GUI.Label(new Rect(Screen.width - Breaks * ScreenYScale * 2 - 134 * ScreenYScale * 2 + 134 * ScreenYScale / 2, TopYLine - 38 * ScreenYScale, 134 * (ScreenYScale) / 2, 76 * (ScreenYScale)), PlayerThreeScore + "", stylePlayerScore);

            
        }

        if ((GameObject.Find("Player4")) || JustShowItAll)
        {
            GUI.DrawTexture(new Rect(Screen.width - Breaks * ScreenYScale - 134 * ScreenYScale, TopYLine - 38 * ScreenYScale, 134 * ScreenYScale, 76 * ScreenYScale), TexP4);
            GUI.Label(new Rect(Screen.width - Breaks * ScreenYScale - 134 * ScreenYScale + 134 * ScreenYScale / 2, TopYLine - 38 * ScreenYScale, 134 * (ScreenYScale) / 2, 76 * (ScreenYScale)), PlayerFourScore + "", stylePlayerScore);

        }
    }

    /// <summary>
    /// Returns the centre of a player's score label, which is the right half of the box. So x is
    /// the box's left edge plus three quarters of 134, and y equals TopYLine. At scale 1, player
    /// one gives (150.5, 70), and any other index gives (0, 0).
    /// </summary>
    public Vector2 GetPointsBoxCenter(PlayerIndex ID)
    {
        switch (ID)
        {
            case PlayerIndex.One:
                	return new Vector2(Breaks * ScreenYScale + 134 * ScreenYScale / 2 + 134 * ScreenYScale / 4, TopYLine - 38 * ScreenYScale + 76 * ScreenYScale / 2);
            case PlayerIndex.Two:
                return new Vector2(Breaks * ScreenYScale * 2 + 134 * ScreenYScale + 134 * ScreenYScale / 2 + 134 * ScreenYScale / 4, TopYLine - 38 * ScreenYScale + 76 * ScreenYScale / 2);
            case PlayerIndex.Three:
                return new Vector2(Screen.width - Breaks * ScreenYScale * 2 - 134 * ScreenYScale * 2 + 134 * ScreenYScale / 2 + 134 * ScreenYScale / 4, TopYLine - 38 * ScreenYScale + 76 * ScreenYScale / 2);
            case PlayerIndex.Four:
                return new Vector2(Screen.width - Breaks * ScreenYScale - 134 * ScreenYScale + 134 * ScreenYScale / 2 + 134 * ScreenYScale / 4, TopYLine - 38 * ScreenYScale + 76 * ScreenYScale / 2);
            default:
                return new Vector2(0, 0);

        }
       
    }

    GameObject TheCamera;
    public int Level;

    public void OnSuck(GameObject VacuumCleaner)
    {
        // The camera is looked up once by level number and then cached.
        if (TheCamera == null)
        {
            switch (Level)
            {
                case 1:
                    TheCamera = GameObject.Find("LivingroomCamera");
                    break;
                case 2:
                    TheCamera = GameObject.Find("KitchenCamera");
                    break;
                case 3:
                    TheCamera = GameObject.Find("GarageCamera");
                    break;
            }
        }

        Vector2 StartPosition = TheCamera.camera.WorldToScreenPoint(VacuumCleaner.transform.position);
        // The end point is three world units behind the vacuum, opposite its forward direction.
        Vector2 EndPosition = TheCamera.camera.WorldToScreenPoint(VacuumCleaner.transform.position - VacuumCleaner.transform.forward * 3);
        // WorldToScreenPoint measures y from the bottom of the screen while GUI rects measure from
        // the top, so both points are flipped.
        StartPosition.y = Screen.height - StartPosition.y;
        EndPosition.y = Screen.height - EndPosition.y;
        PlayerIndex ID = VacuumCleaner.GetComponent<Player>().PlayerID;
        Vector2 ToPosition = GetPointsBoxCenter(ID);
        // A point 76.8 unscaled pixels (a tenth of NativeY) below the score box centre.
        Vector2 LastPosition = ToPosition + new Vector2(0, 0.1f * NativeY);
        JunkParticle.Instantiate(VacuumCleaner, StartPosition, EndPosition, LastPosition, ToPosition);
        
    }
}
