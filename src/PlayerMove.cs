/*
 * Turns and moves a player's rigidbody from the gamepad on each physics step. Start copies
 * settings and the model from the Player on the same object and chooses a yaw offset by level.
 * FixedUpdate takes the gamepad state that Player polled in Update and runs PlayerMovement. Player
 * stops this movement by clearing Enabled when it grabs another player or the round ends.
 */
using UnityEngine;
using XInputDotNetPure;

public class PlayerMove : MonoBehaviour 
{
	PlayerIndex PlayerID;
	float Speed;
	float Mass;
	float AdjustmentRotation;
	
	GameObject VacuumCleaner;
	
	public bool Enabled = true;
	
	private Vector3 moveDirection = Vector3.zero;
	
	/// <summary>
	/// Compared against the squared stick length, so a stick must be pushed past about 0.55 to
	/// count.
	/// </summary>
	private float deadzone = 0.3f;
	
	private Quaternion targetAim;
	private Quaternion lastAim;
	
	private float aimSpeed;
	
	private GamePadState curState;
	private GamePadState prevState;  

	// References
	public void Start ()
	{
		PlayerID = gameObject.GetComponent<Player>().PlayerID;
		Speed = gameObject.GetComponent<Player>().Speed;
		Mass = gameObject.GetComponent<Player>().Mass;
		VacuumCleaner = gameObject.GetComponent<Player>().VacuumCleaner;
		
		// Adjustment in ID-System
		if(GameObject.Find("GameController").GetComponent<GameInit>().CurrentLevel == 2) AdjustmentRotation = 180;
		else AdjustmentRotation = 270;
	}
	
	void FixedUpdate () 
	{
		// Get Gamepad State
		curState = gameObject.GetComponent<Player>().curState;
		prevState = gameObject.GetComponent<Player>().prevState;

		PlayerMovement();
	}
	
	private void PlayerMovement()
	{
		// Get Rigidbody
		Rigidbody rb = transform.root.GetComponent<Rigidbody>();
        
        // The rigidbody comes from the root. While a grabbed player sits under another player's
        // GarbageHolder, that root is the grabber, so returning here keeps the grabber from being
        // steered.
        if (!Enabled)
		{
            return;
		}

        // atan2 gives the angle of the controller stick,
        // between -pi and pi; rotate around y to point to that angle
        // find right stick angle:
        if ((Mathf.Pow (curState.ThumbSticks.Right.Y, 2) + Mathf.Pow (curState.ThumbSticks.Right.X, 2)) > deadzone) {
            // The right stick takes priority and turns at rate 4, the left stick at 8. Right stick
            // (1, 0) gives Atan2(0, 1) = 0, so the yaw is 270, or 180 on level 2.
            targetAim = Quaternion.Euler (0, Mathf.Atan2 (-curState.ThumbSticks.Right.Y, curState.ThumbSticks.Right.X) * Mathf.Rad2Deg + AdjustmentRotation, 0);
            aimSpeed = 4f;
            lastAim = targetAim;
        } else if ((Mathf.Pow (curState.ThumbSticks.Left.Y, 2) + Mathf.Pow (curState.ThumbSticks.Left.X, 2)) > deadzone) {
            // find left stick angle:
            targetAim = Quaternion.Euler (0, Mathf.Atan2 (-curState.ThumbSticks.Left.Y, curState.ThumbSticks.Left.X) * Mathf.Rad2Deg + AdjustmentRotation, 0);
            aimSpeed = 8f;
            lastAim = targetAim;
        } else {
            // if the player isn't touching either stick, orient the player to the last aim angle
            targetAim = lastAim;
        }
 
        // lerp rotation to targetAim     
        rb.transform.rotation = Quaternion.Slerp (rb.transform.rotation, targetAim, Time.fixedDeltaTime * aimSpeed);
		
		// Level 2 swaps the stick axes, turning movement a quarter turn. With Speed 2, left stick
		// (1, 0) gives x = -2 on other levels but z = -2 on level 2.
		if(GameObject.Find("GameController").GetComponent<GameInit>().CurrentLevel != 2)
		{
			if ((Mathf.Pow (curState.ThumbSticks.Left.Y, 2) + Mathf.Pow (curState.ThumbSticks.Left.X, 2)) > deadzone) {
	            moveDirection.x = Speed * -curState.ThumbSticks.Left.X;
	            moveDirection.z = Speed * -curState.ThumbSticks.Left.Y;
	        }
	        else {
	            moveDirection.x = 0;
	            moveDirection.z = 0;
	        }
		}
		else
		{
			if ((Mathf.Pow (curState.ThumbSticks.Left.Y, 2) + Mathf.Pow (curState.ThumbSticks.Left.X, 2)) > deadzone) {
	            moveDirection.z = Speed * -curState.ThumbSticks.Left.X;
	            moveDirection.x = Speed * curState.ThumbSticks.Left.Y;
	        }
	        else {
	            moveDirection.x = 0;
	            moveDirection.z = 0;
	        }
		}
        
        // moveDirection is in units per second; scaling it by the fixed step gives the distance
        // for this step.
        rb.MovePosition(rb.position + moveDirection * Time.fixedDeltaTime);
	}
}
