using UnityEngine;

public class notebook_componet_rotate : MonoBehaviour {

	public GameObject notebook_scene;

	public float rotateSpeed;
	float rotateValue;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Spin follows the scene's animation speed, so setting the play speed to 0 also stops this
		// rotation.
		rotateValue = Time.deltaTime * rotateSpeed * notebook_scene.GetComponent<notebook_scene_animControl>().notebook_scene_aniPlaySpeed;

		// World-space Y spin, independent of how the parent is oriented.
		transform.Rotate (0,rotateValue,0,Space.World);

	}
}
