/*
 * Applies per-player materials to a freshly spawned vacuum model. SetSkin walks the model's direct
 * children and, for model type 1 or 2, switches on each child's name to load a Material from
 * Resources by player ID. Any other type changes nothing.
 */
using UnityEngine;

public class PlayerSkin : MonoBehaviour 
{
	public void SetSkin(int Type, int PlayerID)
	{
		foreach( Transform t in transform )
		{
			switch(Type)
			{
				case 1:
					SetNewTextureModel1(t, PlayerID);
				break;
				case 2:
					SetNewTextureModel2(t, PlayerID);
				break;
			}
		}
	}
	
	// Recursive Texture Set - Model 1 --> Customized uv instead of texture
	private void SetNewTextureModel1(Transform theObject, int ID)
	{
		// Material paths include the player ID; for example, ID 3 loads "Players/Model1/3/Body".
		// The child named "5" is a group whose children pass through this same switch.
		switch(theObject.name)
		{
			case "Body":
				theObject.gameObject.renderer.material = Resources.Load("Players/Model1/" + ID + "/Body") as Material;
			break;
			case "1":
				theObject.gameObject.renderer.material = Resources.Load("Players/Model1/" + ID + "/Body") as Material;
			break;
			case "2":
				theObject.gameObject.renderer.material = Resources.Load("Players/Model1/" + ID + "/InnerMouth") as Material;
			break;
			case "3":
				theObject.gameObject.renderer.material = Resources.Load("Players/Model1/" + ID + "/OuterMouth") as Material;
			break;
			case "4":
				theObject.gameObject.renderer.material = Resources.Load("Players/Model1/" + ID + "/Tube") as Material;
			break;
			case "5":
				foreach( Transform t in theObject )
				{
					SetNewTextureModel1(t, ID);
				}
			break;
		}
	}
	
	// Texture Set - Model 2 --> Customized uv instead of texture
	private void SetNewTextureModel2(Transform theObject, int ID)
	{
		switch(theObject.name)
		{
			case "Body":
				theObject.gameObject.renderer.material = Resources.Load("Players/Model1/" + ID + "/Body") as Material;
			break;
			case "1":
				theObject.gameObject.renderer.material = Resources.Load("Players/Model1/" + ID + "/Body") as Material;
			break;
			case "2":
				// renderer.materials returns a copy, so the array is edited and then assigned
				// back. Only the second slot is replaced.
				Material[] materials = theObject.gameObject.renderer.materials;
				materials[1] = Resources.Load("Players/Model1/" + ID + "/Body") as Material;
				theObject.gameObject.renderer.materials = materials;
			break;
		}
	}
}
