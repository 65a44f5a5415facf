using UnityEngine;
using XInputDotNetPure;

public class JunkParticle : MonoBehaviour {

	//Some control points for bezer curves (this game is full of f****** bezer curves)
	public Vector2 Point1;
	public Vector2 Point2;
	public Vector2 Point3;
	public Vector2 Point4;

	//Time progression in curve
	public float TimeProgressed;

	public GameObject theGameObject;
	public GameObject theGameController;

	//Correcpoding particle color
	public GameObject Creator;
	public Color theColor;
	
	//Calulcte bezer point
	Vector2 CalculateBezierPoint(float t, Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3){
		float u = 1.0f - t;
		float tt = t * t;
		float uu = u * u;
		float uuu = uu * u;
		float ttt = tt * t;

		Vector2 p = uuu * p0; 
		p += 3 * uu * t * p1;
		p += 3 * u * tt * p2;
		p += ttt * p3;

		return p;
	}

    //Use an animation timer
	float EaseInOutQuad(float t, float b, float c, float d) 
    {
        t = t / (d / 2);
        if (t < 1) return c/2*t*t + b;
        t--;
        return -c/2 * (t*(t-2) - 1) + b;
    }

	//Main update function
	void Update () {
		// One unit of TimeProgressed is one second, so each particle flies for about one second.
		TimeProgressed += Time.deltaTime;

		//At the end of the curve
		//add a point to player, and destroy render game object
		if (TimeProgressed >= 1.0f){
			Creator.GetComponent<Player>().FakeScore += 1;
            // FakeScore never exceeds 100, however many particles arrive.
            if (Creator.GetComponent<Player>().FakeScore > 100){
                Creator.GetComponent<Player>().FakeScore = 100;
            }
			Exchange.Instantiate(1, GameObject.Find("GameController").GetComponent<HUD>().GetPointsBoxCenter(Creator.GetComponent<Player>().PlayerID));
			Destroy(theGameObject);
		}
	}

	void OnGUI(){
		//Easing
		float t = EaseInOutQuad(TimeProgressed, 0.0f, 1.0f, 1.0f);

		//Bezier point
		Vector2 position = CalculateBezierPoint(t, Point1, Point2, Point3, Point4);

		//Draw in the sceen space base on color
		GUI.color = theColor;
		// A 32x32 bubble centred on the curve point.
		GUI.DrawTexture(new Rect(position.x-16, position.y-16, 32, 32), theGameController.GetComponent<HUD>().TexBubble);
		GUI.color = Color.white;
	}

	//Instantiator function, needs game controller and creator game object
	public static JunkParticle Instantiate(GameObject Creator, Vector2 Point1, Vector2 Point2, Vector2 Point3, Vector2 Point4){
		GameObject newObject = new GameObject("JunkParticle");
		JunkParticle jp = newObject.AddComponent<JunkParticle>();

		jp.Point1 = Point1;
		jp.Point2 = Point2;
		jp.Point3 = Point3;
		jp.Point4 = Point4;

		jp.TimeProgressed = 0.0f;

		jp.theGameObject = newObject;
		jp.theGameController = GameObject.Find("GameController");

        jp.Creator = Creator;

        //Set the color
        switch (Creator.GetComponent<Player>().PlayerID)
        {
            case PlayerIndex.One:
                jp.theColor = new Color(180f/255, 210f/255, 69f/255);
                break;
            case PlayerIndex.Two:
                jp.theColor = new Color(242f / 255, 62f / 255, 39f / 255);
                break;
            case PlayerIndex.Three:
                jp.theColor = new Color(25f / 255, 158f / 255, 176f / 255);
                break;
            case PlayerIndex.Four:
                jp.theColor = new Color(114f / 255, 52f / 255, 117f / 255);
                break;
        }

		return jp;
	}
}
