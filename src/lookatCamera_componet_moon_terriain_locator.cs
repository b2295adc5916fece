using UnityEngine;

public class lookatCamera_componet_moon_terriain_locator : MonoBehaviour
{
    private  Transform camera;
    // Use this for initialization
    void Start()
    {
        camera = GameObject.Find("ARCamera").transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Faces the camera using the camera's own up vector, so the marker rolls along with the
        // camera.
        this.transform.rotation = Quaternion.LookRotation(camera.position - transform.position, camera.up);
    }
}
