/*
 * Shows a floating score change. A static factory builds a GameObject with this component, copies
 * the HUD's screen scale, and colours positive amounts green and negative ones red. Each GUI pass
 * draws the number twice: first a black copy one pixel down and right as a shadow, then the
 * coloured copy. Both copies are centred on a point that drifts away from startPos. Update and
 * OnGUI both count elapsed time and destroy the object.
 */
using UnityEngine;

public class Exchange : MonoBehaviour {

    public float TimeProgressed;

    public GameObject theGameObject;

    public int Amount;
    public Color color;
    public Vector2 startPos;

    private GUIStyle theStyle;
    private float ScreenYScale;

    void Update()
    {
        TimeProgressed += Time.deltaTime;
        if (TimeProgressed >= 1.5f)
        {
            Destroy(theGameObject);
        }
    }

    void OnGUI()
    {
        if (theStyle == null)
        {
            theStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
            theStyle.fontSize = 30;
            theStyle.alignment = TextAnchor.MiddleCenter;
            theStyle.font = GameObject.Find("GameController").GetComponent<HUD>().theFont;
            theStyle.fontSize = (int)(40 * (ScreenYScale));
        }

        // t grows by one per second of TimeProgressed, and the object is destroyed once t passes
        // 1.
        float t = this.TimeProgressed / 1f;
        if (t > 1)
        {
            Destroy(theGameObject);
        }
        Vector2 p;
        // GUI y grows downward, so losses sink and gains rise by 50 scaled pixels per unit of t.
        // At scale 1 and t = 0.5, a gain sits 25 pixels above startPos.
        if (Amount < 0)
        {
            p = (startPos + new Vector2(0, ScreenYScale * 50f * t));
        }
        else
        {
            p = (startPos - new Vector2 (0, ScreenYScale * 50f * t));
        }
        theStyle.normal.textColor = Color.black;
        // The rect starts 134*s/4 left of p and is 134*s/2 wide, and starts 38*s above p and is
        // 76*s high, so the text is centred on p.
        GUI.Label(new Rect(p.x - 134f * ScreenYScale / 4 + 1, p.y - (38) * ScreenYScale + 1, 134f * (ScreenYScale) / 2 + 1, 76f * (ScreenYScale) + 1), Amount + "", theStyle);
        theStyle.normal.textColor = color;
        GUI.Label(new Rect(p.x - 134f* ScreenYScale / 4, p.y - (38) * ScreenYScale, 134f * (ScreenYScale) / 2, 76f * (ScreenYScale)), Amount + "", theStyle);
    }

    // Call this instead of Instantiate
    public static Exchange Instantiate(int Amount, Vector2 Start)
    {
        GameObject gameObject = new GameObject("Score");
        Exchange exchange = gameObject.AddComponent<Exchange>();
        exchange.theGameObject = gameObject;
        exchange.TimeProgressed = 0;
        exchange.ScreenYScale = GameObject.Find("GameController").GetComponent<HUD>().ScreenYScale;
        exchange.Amount = Amount;
        exchange.startPos = Start;
        if (Amount >= 0)
        {
            exchange.color = Color.green;
        }
        else
        {
            exchange.color = Color.red;
        }
        return exchange;
    }
}
