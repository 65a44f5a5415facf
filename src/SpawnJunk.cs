using UnityEngine;

public class SpawnJunk : MonoBehaviour {

	public int Level;

	// Junk floor
	public GameObject[] floor;
	public GameObject[] checkPlane;

	//Number of junk to spawn
	public int numJunk = 200;

    //Spawn junk
	public void spawnJunk()
    {
        //Avoid linear junk displacement 
    	Random.seed = System.DateTime.Now.Millisecond;

    	Vector3 newPos;
    	bool guranteed = false;

        //     Data , Metal               , Explosive
    	int[] special = new int[] { 1, 4, 9 };
        //     plastic, Soft SWAG, MAgazine, Paper, Wood,  Glass,  Music
    	int[] normal = new int[] { 0, 2,   3,        5,     6,    7,     8 };

    	// check if floor of level selected exists
    	if (floor[Level-1] != null){
    		
            // The check target is whichever object is named "Plane", replacing any value set in
            // the inspector.
            checkPlane[Level - 1] = GameObject.Find("Plane");


            //Spawn junk in the floor keeping in mind the bounds and the collider hits
    		Bounds floorBounds = floor[Level-1].renderer.bounds;
    		Vector3 floorSize = floorBounds.size;
    		float floorPositionY = floor[Level-1].transform.position.y;
    		Vector3 floorCenter =  floor[Level-1].renderer.bounds.center;

    		int counter = 0;
    		while ( counter < numJunk ) {
	    		// A 0.6 margin keeps points off the floor edges. counter advances only on a plane
	    		// hit, so misses redraw until numJunk items are placed.
	    		newPos = new Vector3 (
	    		    Random.Range(-(floorSize.x/2) + 0.6f, (floorSize.x/2) - 0.6f) + floorCenter.x,
	    		    floorPositionY - 0.45f,
	    		    Random.Range(-(floorSize.z/2) + 0.6f, (floorSize.z/2) - 0.6f) + floorCenter.z
	    		);

	    		Ray ray = new Ray (newPos, Vector3.down * 10);

	    		RaycastHit hit;
	    		if (Physics.Raycast(ray, out hit)) {
	    			if(hit.transform.gameObject == checkPlane[Level-1]){
	    				
	    				// Only 19 of 0..19 picks a special type, a 1-in-20 chance.
	    				int randomValue = Random.Range (0, 20);
		    			if (randomValue >= 19) {
		    				randomValue = special [Random.Range (0, special.Length)];
		    			} else {
		    				randomValue = normal [Random.Range (0, normal.Length)];
		    			}

						// The first placed item is always special, so every level gets at least
						// one.
						if (!guranteed) {
			    			randomValue = special [Random.Range (0, special.Length)];
							guranteed = true;
						}

						//Adjust position to terrein center as reference
		    			newPos.y = floor[Level-1].transform.position.y + 0.1f;
    					Junk.Instantiate(randomValue, counter, newPos);
    					counter++;
	    			}
	    		}  
    		}
    	} else {
    		print ("Floor not found");
    	}
    }
}
