using UnityEngine;

/// <summary>
/// Lives on the nozzle. It routes trigger hits to sucking junk, grabbing shootable objects or
/// grabbing players.
/// </summary>
public class PlayerSuck : MonoBehaviour 
{
	// For Shooting
	public float pickupCooldown;
	
	// Update is called once per frame
	void Update () 
	{
		// Cooldown Timer
		pickupCooldown = Mathf.Clamp(pickupCooldown - Time.deltaTime, 0f, 2f);
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// Player can only suck a junk
		if(collider.gameObject.tag == "SuckableObject") // Tag : SuckableObject --> Box Collider
		{
			// Player won't get stuck by additional junk
			if(!gameObject.transform.root.gameObject.GetComponent<Player>().IsCurrentlyStuck)
			{
				// The suckable collider sits on a child object, and its parent holds the Junk
				// component. While something is held, nothing is sucked.
				collider.gameObject.transform.parent.GetComponent<Junk>().EatBy(gameObject.transform.root.gameObject);	
			}
		}
		else if(collider.gameObject.tag == "ShootableObject") // Tag : ShootableObject --> Sphere Collider
		{
			// Any nonzero cooldown blocks grabbing, so an object that was just shot cannot be
			// caught again at once.
			if (pickupCooldown != 0) return; // Uses for Reference Holding
				
			// Player won't get stuck by additional junk
			gameObject.transform.root.gameObject.GetComponent<Player>().GotStuck(collider.gameObject);
		}
		else if(collider.gameObject.layer == 8) // Tag : Player --> Player-Layer
		{
			// Layer 8 marks every part of a player, so the hit is resolved to that player's root.
			if (pickupCooldown != 0) return; // Uses for Reference Holding
							
			// Player won't get stuck by additional junk
			gameObject.transform.root.gameObject.GetComponent<Player>().PlayerStuck(collider.transform.root.gameObject);
		}
	}
}
