/*
 * Shows a pause overlay driven by controller one. Start turns the overlay on, stops the HUD clock
 * and disables PlayerMove on every PlayerN object that exists. Update acts on a button release,
 * meaning pressed last frame and released now. Start undoes those changes, clears
 * GameInit.pauseMenuOpened and removes this component, while X re-enables the ScriptMain audio and
 * loads scene 5. OnGUI draws the darkened overlay, the title and the button hints, sized by
 * MainGame's Scale.
 */
using UnityEngine;
using XInputDotNetPure;

public class PauseMenu : MonoBehaviour {
    public bool showPaused;
    public GUISkin MenuSkin;
    MainGame Main;
    GamePadState curState;
    GamePadState prevState;

    // Use this for initialization
    void Start () {
        showPaused = true;
        GameObject.Find("GameController").GetComponent<HUD>().FreezeClock = true;
        for (int i = 1; i <= 4; i++)
        {
            if (GameObject.Find("Player" + i))
            {
                GameObject.Find("Player" + i).GetComponent<PlayerMove>().Enabled = false;
            }
        }
        Main = GameObject.Find("ScriptMain").GetComponent<MainGame>();
    }

    void OnGUI()
    {
        if (showPaused)
        {
            MenuSkin.customStyles[5].fontSize = (int)(120 * Main.Scale);
            GUI.DrawTextureWithTexCoords(new Rect(0, 0, Screen.width, Screen.height), (Texture2D)Resources.Load("Images/overlay_bg", typeof(Texture2D)), new Rect(0, 0, Screen.width, Screen.height));
            GUI.Label(new Rect(0, Screen.height / 2 - 100 * Main.Scale, Screen.width, 200 * Main.Scale), "Game paused", MenuSkin.customStyles[5]);
            MenuSkin.customStyles[5].fontSize = (int)(48 * Main.Scale);
            // The spaces in the text leave room for the button icons drawn over it just below.
            GUI.Label(new Rect(0, Screen.height / 2 + 100 * Main.Scale, Screen.width, 200 * Main.Scale), "Press    to quit the game\nPress    to resume", MenuSkin.customStyles[5]);

            GUI.DrawTexture(new Rect(Screen.width / 2 - 125 * Main.Scale, Screen.height / 2 + 140 * Main.Scale, 48 * Main.Scale, 48 * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_face_x", typeof(Texture2D)));
            GUI.DrawTexture(new Rect(Screen.width / 2 - 65 * Main.Scale, Screen.height / 2 + 210 * Main.Scale, 48 * Main.Scale, 48 * Main.Scale), (Texture2D)Resources.Load("Images/Buttons/Controller/large_start", typeof(Texture2D)));
        }
    }

    // Update is called once per frame
    void Update () {
        curState = GamePad.GetState(PlayerIndex.One);

        // Comparing with prevState makes each press act once, on release.
        if ((curState.Buttons.Start == ButtonState.Released && prevState.Buttons.Start == ButtonState.Pressed) && showPaused)
        {
            GameObject.Find("GameController").GetComponent<HUD>().FreezeClock = false;
            GameObject.Find("GameController").GetComponent<GameInit>().pauseMenuOpened = false;
            for (int i = 1; i <= 4; i++)
            {
                if (GameObject.Find("Player" + i))
                {
                    GameObject.Find("Player" + i).GetComponent<PlayerMove>().Enabled = true;
                }
            }
            // Removing only this component ends the overlay and its input handling, while the
            // GameObject stays.
            Component.Destroy(this);
        }

        if ((curState.Buttons.X == ButtonState.Released && prevState.Buttons.X == ButtonState.Pressed) && showPaused)
        {
            GameObject.Find("ScriptMain").GetComponent<AudioSource>().enabled = true;
            Application.LoadLevel(5);
        }


        // Saved last so the next frame can detect a release.
        prevState = curState;
    }
}
