using UnityEngine;

/// <summary>
/// Shows the splash scene for ShowTime seconds, then loads the main menu in its place.
/// </summary>
public class SplashScreen : MonoBehaviour {
    public float ShowTime = 3f;
    float TimeShown;

	// Update is called once per frame
	void Update () {
        TimeShown += Time.deltaTime;
        if (TimeShown >= ShowTime)
        {
            Application.LoadLevel("MainMenu");
        }
	}
}
