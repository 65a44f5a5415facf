using UnityEngine;

using XInputDotNetPure;

public class GameInit : MonoBehaviour {

	[HideInInspector]
	public int amountPlayers = 0;
    //Is there a menu opened?
    //Inplemented to prevent multiple pause menus opening at once
	[HideInInspector]
	public bool pauseMenuOpened = false;

    //Current loaded level
	public int CurrentLevel;

    //Controller state and prev state (to check if pressed)
    private GamePadState curState;
    private GamePadState prevState;

    //Spawns the things
	void Start () {
        //Apply the chosen quality and physics layer rules
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Quality") - 1);
        // Layer 9 holds non-metal junk models, as set in Junk.Instantiate. These ignore layer 8
        // and each other.
        Physics.IgnoreLayerCollision(8, 9);
        Physics.IgnoreLayerCollision(9, 9);

        // Row is CurrentLevel-1 and column is player slot, so CurrentLevel must be 1..3. The w
        // component is passed through to Player.Instantiate.
        Vector4[,] spwansPositions = new Vector4[,]
        {
            //Small
            { new Vector4(3.260221f, 0, 3.201601f, -207.1210f), new Vector4(-3.427323f, 0, 3.290416f, -163.7176f), new Vector4(-3.665666f, 0, -2.969696f, -46.7944f), new Vector4(2.581127f, 0, -3.487907f, 287.2775f) },
            //medium 
            { new Vector4(8.220652f, 0, 3.705708f, 128.2967f), new Vector4(7.9376974f, 0, -2.574856f, 59.49009f), new Vector4(12.73051f, 0, -2.963289f, 317.2292f), new Vector4(13.27751f, 0, 2.777182f, 243.2298f) },
            //Big
            { new Vector4(5.130149f, 0, 13.33489f, 148.384f), new Vector4(12.43761f, 0, 12.77472f, 239.765f), new Vector4(4.817441f, 0, 8.02235f, 36.37514f), new Vector4(10.38411f, 0, 7.985149f, 356.765f) }
        };

        //Scripts enabling
        GetComponent<HUD>().enabled = true;
        GetComponent<Scoreboard>().enabled = true;

        //Level set
        GetComponent<HUD>().Level = CurrentLevel;
        GetComponent<SpawnJunk>().Level = CurrentLevel;

        //Spawn junk and suckers
        GetComponent<SpawnJunk>().spawnJunk();
        // Player 1 always spawns. Players 2-4 spawn only if their join flag is set.
        Player.Instantiate(1, 1, spwansPositions[CurrentLevel - 1, 0]);


        if (PlayerPrefs.GetInt("Player2Joined") == 1)
        {
            Player.Instantiate(2, 1, spwansPositions[CurrentLevel - 1, 1]);
            // The flag is cleared after use, so a later load needs the player to join again.
            PlayerPrefs.SetInt("Player2Joined", 0);
        }

        if (PlayerPrefs.GetInt("Player3Joined") == 1)
        {
            Player.Instantiate(3, 1, spwansPositions[CurrentLevel - 1, 2]);
            PlayerPrefs.SetInt("Player3Joined", 0);
        }

        if (PlayerPrefs.GetInt("Player4Joined") == 1)
        {
            Player.Instantiate(4, 1, spwansPositions[CurrentLevel - 1, 3]);
            PlayerPrefs.SetInt("Player4Joined", 0);
        }
	}

    void Update()
    {
        curState = GamePad.GetState(PlayerIndex.One);

        if (curState.Buttons.A == ButtonState.Released)
        {
            //If the scoreboards is showed, press A to return to main menu
            if (prevState.Buttons.A == ButtonState.Pressed && GameObject.Find("GameController").GetComponent<Scoreboard>().ShowScoreboard == true)
            {
                Application.LoadLevel("MainMenu");
                prevState = curState;
                return;
            }
        }

        //Start press to show pause menu
        if (curState.Buttons.Start == ButtonState.Released)
        {
            // pauseMenuOpened stops a second PauseMenu being loaded additively on top of the
            // first.
            if (prevState.Buttons.Start == ButtonState.Pressed && pauseMenuOpened == false)
            {
                Application.LoadLevelAdditive("PauseMenu");
                pauseMenuOpened = true;
            }
        }

        //Save state
        prevState = curState;
    }
}
