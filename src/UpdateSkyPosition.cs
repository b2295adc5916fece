using UnityEngine;

public class UpdateSkyPosition : MonoBehaviour
{
    public GameObject Camera;
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		// Copies only position, not rotation, every frame, so the sky stays centred on the camera
		// while keeping its own orientation. Camera must be assigned.
		this.gameObject.transform.position = Camera.transform.position;
	}
}
