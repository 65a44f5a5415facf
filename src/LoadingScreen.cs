/*
 * Starts loading scene index 6 in the background. While it loads, it draws a "Loading..." title
 * and a bar, sized by the Scale of the MainGame found on ScriptMain and styled with this object's
 * menu skin.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {
    MainGame Main;
    public GUISkin MenuSkin;
    AsyncOperation Progress;
	// Use this for initialization
	void Start () {
        Main = GameObject.Find("ScriptMain").GetComponent<MainGame>();
        Progress = Application.LoadLevelAsync(6);
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnGUI()
    {
        // The shared skin style's font size is reset on every GUI pass, so it follows Main.Scale
        // after a resize.
        MenuSkin.customStyles[0].fontSize = (int)(96 * Main.Scale);
        GUI.Label(new Rect(Screen.width / 2 - 300 * Main.Scale, Screen.height / 2 - 40 * Main.Scale, 600 * Main.Scale, 100 * Main.Scale), "Loading...", MenuSkin.customStyles[0]);
        GUI.DrawTexture(new Rect(Screen.width / 2 - 200 * Main.Scale, Screen.height / 2 + 100 * Main.Scale, 400 * Main.Scale, 20 * Main.Scale), (Texture2D)Resources.Load("Images/Loadingscreen/bar_background", typeof(Texture2D)));
        // The fill starts 4 scaled pixels in from the background's left and top edges, and its
        // 12-pixel height leaves 4 pixels below.
        GUI.DrawTextureWithTexCoords(new Rect(Screen.width / 2 - 196 * Main.Scale, Screen.height / 2 + 104 * Main.Scale, 192 * Main.Scale, 12 * Main.Scale), (Texture2D)Resources.Load("Images/Loadingscreen/bar_filling", typeof(Texture2D)), new Rect(0, 0, 1f, 1f));
    }
}
