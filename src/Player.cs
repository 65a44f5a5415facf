/*
 * Builds and runs one gamepad-controlled vacuum player. The static Instantiate method creates a
 * root object with a Rigidbody, Player, PlayerShoot and PlayerMove, and parents a loaded model
 * under it. It also adds the colliders, a GarbageHolder anchor and a forward SuckRegion trigger on
 * the nozzle. Each frame, Update polls the gamepad into curState, which PlayerMove reads during
 * FixedUpdate, and calls Shoot on a fresh shoulder press. The nozzle's PlayerSuck calls GotStuck
 * or PlayerStuck, which park one held object under GarbageHolder until Shoot launches it. AddJunk
 * and LoseJunk keep Score in step with the JunksSuck list.
 */
using UnityEngine;
using System.Collections.Generic;
using XInputDotNetPure;

public class Player : MonoBehaviour 
{
	
	public float SucktionForce;
	
	public float Speed;
	public float Mass;
	public int scriptInit;
	public int AdjustmentRotation;
	
	[HideInInspector]
	public GameObject GameController;
	[HideInInspector]
	public GameObject VacuumCleaner;
	[HideInInspector]
	public GameObject StuckingJunk;
	[HideInInspector]
	public GameObject GarbageHolder;
	[HideInInspector]
	public GameObject SuckRegion;
	[HideInInspector]
	public PlayerIndex PlayerID;
	[HideInInspector]
	public int Score;
	[HideInInspector]
	public int FakeScore; // Untuk Clamping
	[HideInInspector]
	public int PlayNum;
	[HideInInspector]
	public bool IsCurrentlyStuck;
	[HideInInspector]
	private Bounds bounds;

	[HideInInspector]
	public GamePadState curState;
	[HideInInspector]
	public GamePadState prevState;
	public PlayerIndex playerIndex;
	/// <summary>
	/// Zero means idle. VibrateController sets a tiny positive value, so Update counts it up and
	/// switches the rumble off once it reaches 0.7.
	/// </summary>
	public float VibrationTimer;

	public GameObject HitSound;
	public GameObject StuckedSound;
	public GameObject ShootingSound;

	/// <summary>
	/// Horizontal force that Shoot applies along the vacuum's forward direction.
	/// </summary>
	public int ForceMultiplier = 500;

	/// <summary>
	/// Sucked junk in arrival order. LoseJunk pops and ejects entries from the end, one per point
	/// lost.
	/// </summary>
	private List<GameObject> JunksSuck = new List<GameObject>(); // Junks Valued

	// Re-Cursive
	public static void TagRecursive(GameObject theObject)
	{
		// The layer is set on the object first and then on every descendant, depth first, so the
		// whole hierarchy ends up on layer 8.
		theObject.layer = 8; // Layer Player 
		
		foreach( Transform t in theObject.transform )
		{
			if(t == null) continue;
			TagRecursive(t.gameObject);
		}
	}
	
	// Instantiate
	public static Player Instantiate(int ID, int ModelType, Vector4 Position)
	{
		// ModelType selects the prefab; for example, 2 loads "Players/Model2" from Resources.
		string prefabPath = "Players/Model" + ModelType;
		
		var obj = Resources.Load(prefabPath);
		if(!obj) throw new UnityException("Missing prefab 'Resources/" + prefabPath + "'!");
		
		var newObject = new GameObject("Player" + ID);
		
		// Apply Position
		newObject.transform.position = Position;
		// The w component is not part of the position. It carries the yaw in degrees, which is
		// applied to both the root and the model.
		newObject.transform.rotation = Quaternion.Euler(0f, Position.w, 0f);
		
		// Add Rigidbody
		newObject.AddComponent<Rigidbody>();
		
		// PlayerMove copies Speed in its Start, which Unity runs after this method returns, so it
		// reads the Speed assigned near the end.
		var thePlayer = newObject.AddComponent<Player>();
		newObject.AddComponent<PlayerShoot>();
		newObject.AddComponent<PlayerMove>();

		// The model is spawned at the root's own pose and then parented, so it sits at zero local
		// offset.
		var newModel = Instantiate(obj, new Vector3(Position.x, Position.y, Position.z), Quaternion.Euler(0f, Position.w, 0f)) as GameObject;
		newModel.transform.parent = newObject.transform;
		
		thePlayer.VacuumCleaner = newModel;	// Assigning Vacuum-cleaner Object to Player's VacuumCleaner var
		
		newModel.AddComponent<PlayerSkin>();
		newModel.GetComponent<PlayerSkin>().SetSkin(ModelType, ID);
		
		var VacuumBody = newModel.transform.Find("Body").gameObject.AddComponent<BoxCollider>();	
		var VacuumNozzle = newModel.transform.Find("Nozzle").gameObject.AddComponent<BoxCollider>();	
		
		// TriggerZone Object Added
		
		var TriggerZone = new GameObject("TriggerCollider");
		TriggerZone.transform.parent = newModel.transform.Find("Body");

		TriggerZone.AddComponent<BoxCollider>();

		// The trigger box is the body box padded by 5 units on each axis (2.5 per side) and shares
		// its center.
		TriggerZone.GetComponent<BoxCollider>().size = VacuumBody.size + new Vector3(5f, 5f, 5f);
		TriggerZone.GetComponent<BoxCollider>().center = VacuumBody.center;

		TriggerZone.GetComponent<BoxCollider>().isTrigger = true;

		// Position Recalibration

		TriggerZone.transform.localPosition = new Vector3(0f, 0f, 0f);
		TriggerZone.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		TriggerZone.transform.localScale  = Vector3.one;

		// Make whole player object physically colliding to each other by setting the layer to Player.
        TagRecursive(newObject);
		
		// TagRecursive has already put every existing child on layer 8. Objects created after this
		// point start on the default layer, and the nozzle and SuckRegion are moved to layer 10
		// further down.
		newModel.transform.Find("Nozzle").gameObject.AddComponent<PlayerSuck>();
		
		// GarbageHolder sits at the nozzle origin. GotStuck and PlayerStuck push it forward to fit
		// the held object, and Shoot resets it.
		thePlayer.GarbageHolder = new GameObject("GarbageHolder");
		thePlayer.GarbageHolder.transform.parent = VacuumNozzle.gameObject.transform;
        thePlayer.GarbageHolder.transform.localPosition = Vector3.zero;
		thePlayer.GarbageHolder.transform.localRotation = Quaternion.identity;
		thePlayer.GarbageHolder.transform.localScale = Vector3.one;
		
		// Sucking Object
		VacuumNozzle.isTrigger = true;
		
		float NozzleBottom, BodyBottom, BottomGap;
		
		Vector3 CurrSize;
		Vector3 CurrCenter;

        {
			
		Vector3 NozzleCenter = VacuumNozzle.center;	
		NozzleBottom = NozzleCenter.y - (VacuumNozzle.size.y/2);	

		{

			Vector3 BodyCenter = VacuumBody.center;
			BodyBottom = BodyCenter.y - (VacuumBody.size.y/2);	

		}

		// Stretches the nozzle box downward so its bottom meets the body's bottom while its top
		// stays put. For example, nozzle center y 1 with height 1 (bottom 0.5) and body center 0.5
		// with height 1 (bottom 0) give a gap of 0.5, so the height becomes 1.5 and the center
		// 0.75, spanning 0 to 1.5.
		BottomGap = NozzleBottom - BodyBottom;	

		CurrSize = VacuumNozzle.size;
		CurrSize.y += BottomGap;
		VacuumNozzle.size = CurrSize;		

		CurrCenter = VacuumNozzle.center;
		CurrCenter.y -= BottomGap/2;
		VacuumNozzle.center = CurrCenter;

		// Suction Area
		
		thePlayer.SuckRegion = new GameObject("SuckRegion");
		thePlayer.SuckRegion.transform.parent = VacuumNozzle.gameObject.transform;
		thePlayer.SuckRegion.transform.localPosition = Vector3.zero;
		thePlayer.SuckRegion.transform.localRotation = Quaternion.identity;
		thePlayer.SuckRegion.transform.localScale = Vector3.one;
		
		thePlayer.SuckRegion.AddComponent<SuckingZone>();
		thePlayer.SuckRegion.AddComponent<BoxCollider>();
		
		thePlayer.SuckRegion.GetComponent<BoxCollider>().isTrigger = true;
		
		thePlayer.SuckRegion.GetComponent<BoxCollider>().center = VacuumNozzle.center;
		thePlayer.SuckRegion.GetComponent<BoxCollider>().size = VacuumNozzle.size;

		CurrSize = thePlayer.SuckRegion.GetComponent<BoxCollider>().size;
		CurrCenter = thePlayer.SuckRegion.GetComponent<BoxCollider>().center;

		// Triples the depth and moves the center forward by twice the old depth, so the region
		// starts at the nozzle's front face. For example, depth 1 at z 0 (spanning -0.5 to 0.5)
		// becomes depth 3 at z 2, spanning 0.5 to 3.5.
		thePlayer.SuckRegion.GetComponent<BoxCollider>().size = CurrSize + new Vector3(0, 0f, CurrSize.z * 2.0f);

		thePlayer.SuckRegion.GetComponent<BoxCollider>().center = CurrCenter + new Vector3(0, 0f, CurrSize.z * 2.0f);
		
		// Layer 10 replaces the layer 8 that TagRecursive gave the nozzle, so PlayerSuck's layer-8
		// test matches other players' bodies but not their nozzles or suck regions.
		thePlayer.SuckRegion.layer = 10;
		newModel.transform.Find("Nozzle").gameObject.layer = 10;
		
		thePlayer.HitSound = GameObject.Find("HitSound");
		thePlayer.ShootingSound = GameObject.Find("ShootingSound");
		thePlayer.StuckedSound = GameObject.Find("StuckedSound");
		
		thePlayer.Score = 0;
		thePlayer.FakeScore = 0;
		
		thePlayer.IsCurrentlyStuck = false;
		thePlayer.StuckingJunk = null;
		
		thePlayer.GameController = GameObject.Find("GameController");
		
		// The seat number is read from the shared counter before it is incremented, so the first
		// player created gets 0 and the next gets 1.
		thePlayer.PlayNum = thePlayer.GameController.GetComponent<GameInit>().amountPlayers;
		thePlayer.GameController.GetComponent<GameInit>().amountPlayers++;

		// IDs outside 1 to 4 leave PlayerID at its default value.
		switch(ID)
		{
			case 1:
				thePlayer.PlayerID = PlayerIndex.One;
			break;
			case 2:
				thePlayer.PlayerID = PlayerIndex.Two;
			break;
			case 3:
				thePlayer.PlayerID = PlayerIndex.Three;
			break;
			case 4:
				thePlayer.PlayerID = PlayerIndex.Four;
			break;
		}
		
		thePlayer.Speed = 2f;

        return thePlayer;
        }
	}
	
	// Continuity Application
	void Update() 
	{
		// Attach
		curState = GamePad.GetState(PlayerID);
		VacuumCleaner.transform.parent = transform;
		
		// Input
		var buttons = curState.Buttons;
		
		// Shoot
		if(buttons.RightShoulder == ButtonState.Pressed)
		{
			// prevState is saved at the end of Update, so this fires only on the frame the
			// shoulder goes from released to pressed, and only while something is held.
			if(prevState.Buttons.RightShoulder == ButtonState.Released)
			{
				if(IsCurrentlyStuck == true) Shoot();
			}
		}
		
		// Vibration
		if(VibrationTimer > 0f && VibrationTimer < 0.7f)
		{
			// Starting from 0.0001 at 60 fps, the timer passes 0.7 after about 42 frames. The else
			// branch then stops the rumble and resets the timer, and it keeps sending zero
			// vibration on every idle frame.
			VibrationTimer += Time.deltaTime;
		}
		else
		{
			GamePad.SetVibration(PlayerID, 0f, 0f);
			VibrationTimer = 0f;
		}
		
		// Old-State Saver
		prevState = curState;
	}
	
	/// <summary>
	/// Ejects a random number of the most recently sucked junk and subtracts the same amount from
	/// Score and FakeScore. Unity's integer Random.Range excludes its upper bound, so Impact 10
	/// gives 5 to 9.
	/// </summary>
	public void LoseJunk(int Impact)
	{	
		// Audio-Volume by PlayerPrefs
		HitSound.audio.volume = PlayerPrefs.GetFloat("SfxVolume");
		HitSound.audio.PlayOneShot( HitSound.audio.clip );
		
		// Minimum, Random Loss of Points
		int PointsLose = Random.Range(5, Impact);
		
		// Check for non-readiness if the Point Loss is above zero, adjusting the value
		if(Score - PointsLose < 0) 
		{
			// This reduces PointsLose to exactly Score. With Score 3 and a roll of 7, 7 + (3 - 7)
			// = 3, so Score ends at 0 rather than below it.
			PointsLose += Score - PointsLose; // Adjust the value
		}
		
		if(PointsLose > 0)
		{
			// Exchange Back
			for(int iter = 0; iter < PointsLose; iter++)
			{
				// One list entry is popped per point, so JunksSuck must hold at least PointsLose
				// entries.
				JunksSuck[JunksSuck.Count - 1].GetComponent<Junk>().ShootOut( gameObject ); 
				JunksSuck.RemoveAt(JunksSuck.Count - 1);
			}
			
			// Remove the Junks Status
			Score -= PointsLose;
			FakeScore -= PointsLose;
			
			// Instantiate FX
			Exchange.Instantiate(-PointsLose, GameObject.Find("GameController").GetComponent<HUD>().GetPointsBoxCenter(PlayerID));
		}
		
		// Vibrate Controller
		VibrateController(PlayerID);
	}
	
	public void VibrateController(PlayerIndex player)
	{
		// Strong low-frequency rumble with a weaker high-frequency motor. Update's counter then
		// turns it off.
		GamePad.SetVibration(player, 1f, 0.6f); // Sucking
		VibrationTimer = 0.0001f; // Time Sequence
	}
	
	// When a player gets stuck by a junk
	public void GotStuck(GameObject junk)
	{
		// Multiple Stuck
		if(IsCurrentlyStuck == false)
		{
			// Taking junk that another player holds clears that player's stuck flag, so that
			// player can grab again.
			if(junk.GetComponent<Shootable>().GrabbedBy)
			{
				junk.GetComponent<Shootable>().GrabbedBy.GetComponent<Player>().IsCurrentlyStuck = false;
			}
			
			// If 2d and 3d object have gotten stuck
			StuckingJunk = junk;
			
			if(StuckingJunk.GetComponent<BoxCollider>())
			{
				// Pushes GarbageHolder forward by half the nozzle box depth plus half the junk's
				// height (or its radius for a sphere). The junk part is divided by the model's x
				// scale because the offset is in the scaled nozzle's local space. For example,
				// nozzle depth 2, junk height 4 and scale 2 give 1 + 2/2 = 2.
				GarbageHolder.transform.localPosition 
					= new Vector3(0f, 
						0f, 
						GarbageHolder.transform.parent.GetComponent<BoxCollider>().size.z/2 + 
						(StuckingJunk.GetComponent<BoxCollider>().size.y/2)/VacuumCleaner.transform.localScale.x
					);
			}
			else if(StuckingJunk.GetComponent<SphereCollider>())
			{
				GarbageHolder.transform.localPosition 
					= new Vector3(0f, 
						0f, 
						GarbageHolder.transform.parent.GetComponent<BoxCollider>().size.z/2 +  
						StuckingJunk.GetComponent<SphereCollider>().radius/VacuumCleaner.transform.localScale.x
					);
			}
			
			StuckingJunk.transform.parent = GarbageHolder.transform;
				
			// The junk is frozen and made kinematic so it rides the holder without physics; Shoot
			// reverses both.
			StuckingJunk.rigidbody.constraints = RigidbodyConstraints.FreezeAll;

			StuckingJunk.rigidbody.isKinematic = true;
			// Points the junk's forward along the vacuum's up axis and its up along the vacuum's
			// forward, then snaps it onto the holder.
			StuckingJunk.transform.rotation = Quaternion.LookRotation(VacuumCleaner.transform.up, VacuumCleaner.transform.forward);
             StuckingJunk.transform.localPosition = Vector3.zero;
			
			// Assign collided object to internal script value
			StuckingJunk.GetComponent<Shootable>().GrabbedBy = gameObject;
			
			// This flag blocks further grabs here, in PlayerStuck and in PlayerSuck's suck path
			// until Shoot clears it.
			IsCurrentlyStuck = true;

			// Changed Action
			StuckingJunk.transform.Rotate(0f, Time.deltaTime * 180f, 0f);
			
			// Just got stuck - play the stuck noise
			StuckedSound.audio.volume = PlayerPrefs.GetFloat("SfxVolume");
			StuckedSound.audio.PlayOneShot( StuckedSound.audio.clip );
		}
	}
	
	// Player got Stuck by a Player
	public void PlayerStuck(GameObject thePlayer)
	{
		// Multiple Stuck
		if(IsCurrentlyStuck == false)
		{
			// The held object is the other player's root, so its whole hierarchy is carried.
			StuckingJunk = thePlayer.transform.root.gameObject;
			
			IsCurrentlyStuck = true;
			// The bounds start at the grabbed player's position. The grab distance is the length of
			// their extents scaled by the grabbed player's x scale.
			bounds = new Bounds(StuckingJunk.transform.position, Vector3.zero);
			foreach(Renderer renderer in StuckingJunk.GetComponentsInChildren<Renderer>())
			{
				bounds.Encapsulate(renderer.bounds);
			}
						
			// If 2d and 3d object have gotten stuck
			StuckingJunk.transform.parent = GarbageHolder.transform;
			// Halts the grabbed player's own movement. While it is parented here, its
			// transform.root resolves to this player, whose rigidbody PlayerMove would otherwise
			// drive.
			StuckingJunk.GetComponent<PlayerMove>().Enabled = false;
				
			StuckingJunk.rigidbody.constraints = RigidbodyConstraints.FreezeAll;

			StuckingJunk.rigidbody.isKinematic = true;

			// Extents of (1, 1, 1) at scale 1 give about 1.73. The scale is read after
			// re-parenting, so it is relative to GarbageHolder.
			float distance = bounds.extents.magnitude/thePlayer.transform.localScale.x;
			GarbageHolder.transform.localPosition = new Vector3(0f, 0f, distance);
			StuckingJunk.transform.localRotation = Quaternion.identity;
			StuckingJunk.transform.localPosition = Vector3.zero;

			// Changed Action
			StuckingJunk.transform.Rotate(0f, Time.deltaTime * 180f, 0f);
			
			// Just got stuck - play the stuck noise
			StuckedSound.audio.volume = PlayerPrefs.GetFloat("SfxVolume");
			StuckedSound.audio.PlayOneShot( StuckedSound.audio.clip ); 
		}
	}
	
	// Adding New Junk to Player
	public void AddJunk(GameObject JunkObject)
	{
		// Each call adds one list entry and one point, which keeps JunksSuck in step with Score
		// for LoseJunk.
		JunksSuck.Add(JunkObject);
		Score++;
		
		GameObject.Find("GameController").GetComponent<HUD>().OnSuck(gameObject);
		
		// End of round: score reached or no junk left
		if(Score == 100 || GameObject.FindGameObjectsWithTag("SuckableObject").Length == 0)
		{
			// Ending the round shows the scoreboard, freezes the HUD clock and disables PlayerMove
			// on every object tagged Player.
			GameObject.Find("GameController").GetComponent<Scoreboard>().ScoreboardShow();
			GameObject.Find("GameController").GetComponent<HUD>().FreezeClock = true;
			
			foreach(GameObject player in GameObject.FindGameObjectsWithTag("Player"))
			{
				player.GetComponent<PlayerMove>().Enabled = false;
			}
		}
		else if(Score > 100)
		{
			Score = 100;
			FakeScore = 100;
		}
	}
	
	// Shooting Mechanism
	public void Shoot()
	{
		// Release Movements
		if(StuckingJunk.GetComponent<PlayerMove>())
		{
			// StuckingJunk must be set here; Update only calls Shoot while IsCurrentlyStuck is
			// true. A held player gets its movement back.
			StuckingJunk.GetComponent<PlayerMove>().Enabled = true;
		}
		
		StuckingJunk.rigidbody.constraints = RigidbodyConstraints.None;

		// The object is unparented before its physics are released, so it stops following the
		// holder.
		StuckingJunk.transform.parent = null;

		// Restore kinematic
		StuckingJunk.rigidbody.isKinematic = false;

		// Apply force
		GarbageHolder.transform.localPosition = Vector3.zero;
		// The two negations cancel, so the force is forward times ForceMultiplier plus 50 upward.
		// Facing (0, 0, 1) with 500 gives (0, 50, 500).
		StuckingJunk.rigidbody.AddForce(new Vector3(-VacuumCleaner.transform.forward.x*-ForceMultiplier, 50, -VacuumCleaner.transform.forward.z*-ForceMultiplier));
		
		// Default Object-Scale Before Sucking
		StuckingJunk.transform.localScale = new Vector3(1f, 1f, 1f);

		// A 2-second cooldown makes PlayerSuck ignore shootable and player triggers, so the
		// launched object is not caught again straight away. PlayerSuck counts the cooldown down
		// to 0.
		VacuumCleaner.transform.Find("Nozzle").gameObject.GetComponent<PlayerSuck>().pickupCooldown = 2f;
		
		ShootingSound.audio.volume = PlayerPrefs.GetFloat("SfxVolume");
		ShootingSound.audio.PlayOneShot(ShootingSound.audio.clip);
		
		// No longer stuck
		IsCurrentlyStuck = false;
		
		// stuck junk forgotten
		StuckingJunk = null;
	}
}
