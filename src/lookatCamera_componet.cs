/*
 * Turns this object each frame so its forward axis points away from the ARCamera object, found
 * once in Start, and spins its first child about its own Y axis.
 */
using UnityEngine;

public class lookatCamera_componet : MonoBehaviour
{

    private Transform camera;
    private Transform sun_ray;
    // Use this for initialization
    void Start()
    {
        camera = GameObject.Find("ARCamera").transform;

        sun_ray = transform.GetChild(0).gameObject.transform;
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.rotation = Quaternion.LookRotation(transform.position - camera.position, new Vector3(1, 0, 0));

        // Turns 0.03 degrees per frame, so the spin speed follows the frame rate.
        this.sun_ray.Rotate(0, 0.03f, 0, Space.Self);
    }
}
