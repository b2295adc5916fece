using UnityEngine;

public class notebook_componet_dir : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		// Resets world rotation every frame so this part always faces world +Z whatever its parent
		// does.
		transform.rotation = Quaternion.LookRotation (new Vector3 (0,0,1));
	}
}
