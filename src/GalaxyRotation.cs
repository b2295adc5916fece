/*
 * Spins the object around its own up axis by speed/1000 degrees per second, so 0.001 at the
 * default.
 */
using UnityEngine;

public class GalaxyRotation : MonoBehaviour {

    public float speed=1;


    void rotation()
    {
        Quaternion xq = Quaternion.AngleAxis(speed / 1000 * Time.deltaTime, transform.up);
        Quaternion targetRotation = xq * transform.rotation;
        transform.rotation = targetRotation;
    }

	// Update is called once per frame
	void Update () {
        rotation();
	}
}
