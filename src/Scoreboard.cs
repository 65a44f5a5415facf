/*
 * Builds and runs the end-of-game scoreboard. ScoreboardShow reads the Score of each object named
 * Player1 to Player4, using -1 for any that is absent. Show then wraps them in SPlayer records
 * named by colour, sorts them by score (highest first), stores them and sets ShowScoreboard, which
 * also turns off each present player's PlayerMove. While that flag is set, OnGUI draws the "Game
 * Over!" screen from the sorted records. Update watches the Start button on pad one and leaves the
 * scene.
 */
using UnityEngine;
using System.Linq;

public class Scoreboard : MonoBehaviour {

    //Hold players scores and their id's used in sorting
    public class SPlayer{
        public int id;
        /// <summary>
        /// Static, so one counter is shared by every SPlayer and goes up once per constructor call.
        /// </summary>
        public static int cid;
        public int score;
        public string name;

        public SPlayer(int nid, int npoints){
            this.id = nid;
            cid++;
            this.score = npoints;
        }
    }
    /// <summary>
    /// Read by OnGUI and Update here, and by GameInit, which loads the main menu on A while this is
    /// true.
    /// </summary>
    public bool ShowScoreboard;

    private SPlayer[] ThePlayers;

    //Some gui styles for center and left text
    private GUIStyle guiLabelCentered;
    private GUIStyle guiLabelLeft;
    private GUIStyle guiLabelRight;

    //Main GUI skin
    public GUISkin MenuSkin;

    //Reference to main
    private MainGame Main;

    private XInputDotNetPure.GamePadState curState;
    private XInputDotNetPure.GamePadState prevState;

    public void ScoreboardShow(){
        //Every player task is doing points
        int p1 = GameObject.Find("Player1") != null ? GameObject.Find("Player1").GetComponent<Player>().Score : -1;
        int p2 = GameObject.Find("Player2") != null ? GameObject.Find("Player2").GetComponent<Player>().Score : -1;
        int p3 = GameObject.Find("Player3") != null ? GameObject.Find("Player3").GetComponent<Player>().Score : -1;
        int p4 = GameObject.Find("Player4") != null ? GameObject.Find("Player4").GetComponent<Player>().Score : -1;

        // A score of -1 sorts below any real score, and OnGUI skips it.
        Show(p1,p2,p3,p4);

        // OnGUI reads Main.Scale once ShowScoreboard is true, so this lookup has to happen before
        // the next GUI pass.
        Main = GameObject.Find("ScriptMain").GetComponent<MainGame>();
    }

    private void Show(int p1, int p2, int p3, int p4){
        //Store players
        SPlayer[] players = new SPlayer[4];
        players[0] = new SPlayer(1, p1);
        players[1] = new SPlayer(2, p2);
        players[2] = new SPlayer(3, p3);
        players[3] = new SPlayer(4, p4);

        //Set the os thepoits into the class
        string[] color = {"Green", "Red", "Blue", "Purple" };
        for(int i=0;i<4;i++)
        {
            players[i].name = color[i];
        }

        //Order desceding the players by points
        players = players.OrderByDescending(x => x.score).ToArray();

        // OrderByDescending keeps equal scores in player order. For scores 5, -1, 12, 5 the result
        // is Blue 12, Green 5, Purple 5, Red -1.
        ThePlayers = players;

        //Globla shows scoreboard variable
        ShowScoreboard = true;

        //Disable player control until the scoreboard is showing
        for (int i = 1; i <= 4; i++)
        {
            // Only players that exist in the scene get their movement turned off.
            if (GameObject.Find("Player" + i))
            {
                GameObject.Find("Player" + i).GetComponent<PlayerMove>().Enabled = false;
            }
        }
    }

    void OnGUI() {
        //If we have the score boars in vies
        if (ShowScoreboard)
        {
            GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
            // Sizes scale with Main.Scale. At a Scale of 0.5 the title is 48 and the rows are 18.
            MenuSkin.customStyles[2].fontSize = Mathf.FloorToInt(96 * Main.Scale);
            MenuSkin.customStyles[3].fontSize = Mathf.FloorToInt(36 * Main.Scale);
            MenuSkin.customStyles[4].fontSize = Mathf.FloorToInt(36 * Main.Scale);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), (Texture2D)Resources.Load("Images/blackboard_large", typeof(Texture2D)));
            //Show the title
            GUI.Label(new Rect(0, 280*Main.Scale, Screen.width, 100*Main.Scale), "Game Over!", MenuSkin.customStyles[2]);

            // Style 2 is shrunk for later text, so the title size is set again at the start of
            // each pass.
            MenuSkin.customStyles[2].fontSize = Mathf.FloorToInt(56 * Main.Scale);

            int actual = 0;

            GUI.BeginGroup(new Rect(0, 480 * Main.Scale, Screen.width, 600)); //Group
            
            for (int i = 0; i < 4; i++)
            {
                // Rows are placed by sorted index i, 60*Scale apart. Absent players sort last, so
                // the players shown fill the top rows.
                if (ThePlayers[i].score != -1)
                {
                    GUI.Label(new Rect((Screen.width/2)-(200*Main.Scale), (60 * i) * Main.Scale, 180 * Main.Scale, 40*Main.Scale), ThePlayers[i].name, MenuSkin.customStyles[3]);
                    GUI.Label(new Rect((Screen.width / 2) +(20 * Main.Scale), (60 * i) * Main.Scale, 180*Main.Scale, 40 * Main.Scale), ThePlayers[i].score.ToString(), MenuSkin.customStyles[4]);
                    actual++;
                }
            }
            MenuSkin.customStyles[2].fontSize = Mathf.FloorToInt(48 * Main.Scale);
            // The hint sits three rows below the last row drawn. With two players, actual is 2, so
            // its y is 300*Scale.
            GUI.Label(new Rect((Screen.width / 2) - (200 * Main.Scale), (60 * (actual+3)) * Main.Scale, 400 * Main.Scale, 40 * Main.Scale), "To return back to the main menu, press Start", MenuSkin.customStyles[2]);
            
            GUI.EndGroup();
            GUI.EndGroup();
        }
    }

    void Update()
    {
        curState = XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One);

        // Acts only when the button is released after being pressed in the previous frame, so
        // holding Start does nothing.
        if (curState.Buttons.Start == XInputDotNetPure.ButtonState.Released)
        {
            //If pressed start and the scoreboard is in view (end game)
            //Then go back to start
            if (prevState.Buttons.Start == XInputDotNetPure.ButtonState.Pressed && ShowScoreboard)
            {
                // Turns the ScriptMain audio back on before loading scene build index 5.
                GameObject.Find("ScriptMain").GetComponent<AudioSource>().enabled = true;
                Application.LoadLevel(5);
            }
        }

        //Save state
        prevState = curState;
    }

}
