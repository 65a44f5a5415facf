using UnityEngine;
using XInputDotNetPure;

public class Junk : MonoBehaviour
{
    public int ID;
    public int Type = 0;


    //Who ate this junk
    public PlayerIndex EatenBy;

    //Recursion to re-tag all child objects
    public static void TagRecursive(GameObject theObject)
    {
        // Depth first: every descendant gets the root's tag and layer, not just the direct
        // children.
        foreach (Transform child in theObject.transform)
        {
            if (child == null)
                continue;
            child.tag = theObject.tag;
            child.gameObject.layer = theObject.layer;
            TagRecursive(child.gameObject);
        }
    }

    //Eat by a player object
    public void EatBy(GameObject player)
    {
        // The owner is recorded before the object is deactivated. AddJunk then receives an
        // inactive object.
        EatenBy = player.GetComponent<Player>().PlayerID;
        gameObject.SetActive(false);
        player.GetComponent<Player>().AddJunk(gameObject);
    }

    //Shoot from a player object
    public void ShootOut(GameObject thePlayer)
    {
        // Child 0 is the model, and only the model is moved and pushed. It appears one unit along
        // the player's up from the player's own child 0.
        gameObject.transform.GetChild(0).transform.position = thePlayer.transform.GetChild(0).transform.position + thePlayer.transform.up;

        // Resets ownership to the same default Instantiate gives.
        EatenBy = PlayerIndex.One;
        gameObject.SetActive(true);
        gameObject.transform.GetChild(0).rigidbody.AddForce(new Vector3(Random.Range(-100,100), Random.Range(200, 300), Random.Range(-100,100)));
    }

    public static Junk Instantiate(int nType, int nID, Vector3 position)
    {
        //If failes cast to object then
        //Load prfab object
        Object theObject = Resources.Load("Junk/junkType" + nType);
        // A missing prefab logs the path it tried and then throws, so no half-built junk is
        // returned.
        if (!theObject) {
            //In case of problems, PLEASE exit
            Debug.Log("Junk/junkType" + nType);
            throw new UnityException("Junk Instantiate tried to Resource.Load an unexisting model!");
        }

        //Create a new gameobject to store physics components
        GameObject newJunkItem = new GameObject("Junk");
        newJunkItem.transform.position = position;
        Junk theJunk = newJunkItem.AddComponent<Junk>();

        //Instantiate model object in thjunk folder
        GameObject newModel = Instantiate(theObject, newJunkItem.transform.position, Quaternion.identity) as GameObject;
        newModel.transform.parent = newJunkItem.transform;

        //Model spin
        newModel.transform.Rotate(Vector3.up, Random.Range(0,360));

        //Exclude metal objtas from throw them into suction zone
        if (nType == 1 || nType == 4 || nType == 9){
            newModel.layer = 0;
        }else{
            newModel.layer = 9;
        }

        //Re.tag all
        TagRecursive(newModel);

        //Continue instantiating
        theJunk.ID = nID;
        theJunk.Type = nType;
        theJunk.EatenBy = PlayerIndex.One;
        theJunk.name="JunkItem" + nID;

        return theJunk;        
    }
}
