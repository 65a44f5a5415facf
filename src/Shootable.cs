using UnityEngine;

public class Shootable : MonoBehaviour {
    //Power and points loser scrip

	public GameObject GrabbedBy;

	void OnTriggerEnter(Collider other)
    {
        //If ther was a collision with a player
        if (other.transform.root.GetComponent<Player>())
        {
            //If is going fast enough
            Vector3 velocity = rigidbody.velocity;
            // Hits count only above speed 2 and only when the object is not held by the player it
            // hits.
            if (velocity.magnitude > 2 && GrabbedBy != other.transform.root.gameObject)
            {
                //Remove points based on speed
                other.transform.root.GetComponent<Player>().LoseJunk((int)rigidbody.velocity.magnitude * 3);
            }
        }
	}
}
