using UnityEngine;

public class SuckingZone : MonoBehaviour {
    //Sucking zone code

    //Flows towards the center
	public void OnTriggerStay(Collider item)
    {
        //Is in the range
		if(item.tag == "SuckableObject" && !transform.root.GetComponent<Player>().IsCurrentlyStuck)
        {
            //Add force this direction
			item.rigidbody.AddForce( (item.transform.position - transform.position)  * -100, ForceMode.Acceleration );
		}			
	}
}
