using UnityEngine;

public class MenuBGScript : MonoBehaviour {
    /*
     This class is intendet to spin (the camera) around the main menu
    */

    //Global reference to the MainGame object
    private MainGame Main;

    //Random junk color
    private Color tempColor;

    //Angle 
	float Angle;
	Vector3 CameraPos;
	
    //Init the variables
	void Start () {
		Angle = 0;

		Main = GameObject.Find ("ScriptMain").GetComponent<MainGame> ();
	}

	// Update is called once per frame
	void Update () {
        //IF there is a popup,q stops spinning
		if(!Main.InteruptGame){
            //Increment angle
			Angle += 20*Time.deltaTime;

            //Wrap the angle at 360
			if (Angle > 360) Angle -= 360;

            //Move the camera around the m area
			CameraPos = new Vector3 ( 5.55f + 4.0f * Mathf.Sin(Angle*Mathf.Deg2Rad), 11.8f, 19.5f-Mathf.Pow(Mathf.Sin(Angle*Mathf.Deg2Rad), 2));
			transform.position = CameraPos;

            //Keep looking at the center
			transform.LookAt(new Vector3(5.05f, 0, 6));
		}
	}
}
