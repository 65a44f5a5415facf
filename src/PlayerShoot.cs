using UnityEngine;

/// <summary>
/// Releases whatever the player holds with a sideways push along the model's right axis (x100, 50
/// up). Unlike Player.Shoot, it does not unparent the object or clear StuckingJunk.
/// </summary>
public class PlayerShoot : MonoBehaviour 
{
	public void Shoot()
	{
		// See what the player is holding
		GameObject junk = gameObject.GetComponent<Player>().StuckingJunk;
		
		// If the player is actually holding junk
		if(junk)
		{
			// If the junk is stuck in the cleaner
			if(junk.GetComponent<Junk>())
			{
				// Enable gravity and apply shooting force
				junk.rigidbody.constraints = RigidbodyConstraints.None;
				
				// Junk and players are both launched with the same force.
				junk.rigidbody.AddForce(new Vector3(gameObject.GetComponent<Player>().VacuumCleaner.transform.right.x*100, 50, gameObject.GetComponent<Player>().VacuumCleaner.transform.right.z*100));
				
				// No longer stuck
				gameObject.GetComponent<Player>().IsCurrentlyStuck = false;
			}
			
			// If a player is stuck in the cleaner
			else if(junk.GetComponent<Player>())
			{
				// Release Movements
				junk.GetComponent<PlayerMove>().Enabled = true;
				
				// Enable gravity and apply shooting force
				junk.rigidbody.constraints = RigidbodyConstraints.None;
				
				junk.rigidbody.AddForce(new Vector3(gameObject.GetComponent<Player>().VacuumCleaner.transform.right.x*100, 50, gameObject.GetComponent<Player>().VacuumCleaner.transform.right.z*100));
				
				// No longer stuck
				gameObject.GetComponent<Player>().IsCurrentlyStuck = false;
			}
		}
	}
}
