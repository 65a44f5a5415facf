/*
 * When the LoadLevel pref holds a pending request, Start builds that room once and hands control
 * to the game controller. Every frame, Update copies the MusicVolume pref to the three room
 * cameras' audio sources.
 */
using UnityEngine;

public class EnableLevel : MonoBehaviour {
	public GameObject LivingRoomPrefab;
	public GameObject KitchenPrefab;
	public GameObject GaragePrefab;
	public GameObject LivingRoomCamera;
	public GameObject KitchenCamera;
	public GameObject GarageCamera;
	public GameObject OverviewCamera;
	public GameObject GameController;

	// Use this for initialization
	void Start () {
		// Any non-negative value counts as a request. The reset to -1 at the end of this block
		// makes later starts skip it.
		if (PlayerPrefs.GetInt ("LoadLevel") >= 0) {
			GameObject.Find("ScriptMain").GetComponent<AudioSource>().enabled = false;
			switch (PlayerPrefs.GetInt ("LoadLevel")) {
			case 0:
				Instantiate(LivingRoomPrefab, new Vector3 (4.55f, 0, -4), Quaternion.Euler (0, 0, 0));
				OverviewCamera.SetActive(false);
				LivingRoomCamera.SetActive(true);
				break;
			case 1:
				Instantiate(KitchenPrefab, new Vector3 (0, 0, 0), Quaternion.Euler (0, 0, 0));
				OverviewCamera.SetActive(false);
				KitchenCamera.SetActive(true);
				break;
			case 2:
				Instantiate(GaragePrefab, new Vector3 (0, 0, 0), Quaternion.Euler (0, 0, 0));
				OverviewCamera.SetActive(false);
				GarageCamera.SetActive(true);
				break;
			}
			GameController.SetActive (true);
			// The pref is 0-based but CurrentLevel is 1-based: LoadLevel 1 places the kitchen at
			// the origin and sets CurrentLevel to 2.
			GameController.GetComponent<GameInit>().CurrentLevel = PlayerPrefs.GetInt ("LoadLevel") + 1;
			PlayerPrefs.SetInt ("LoadLevel", -1);
		}
	}
	
	// Update is called once per frame
	void Update () {
		LivingRoomCamera.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat ("MusicVolume");
		KitchenCamera.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat ("MusicVolume");
		GarageCamera.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat ("MusicVolume");
	}
}
