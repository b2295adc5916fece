/*
 * Turns the object each frame so its forward axis points away from the main camera, keeping the
 * camera's up vector, and does nothing while there is no main camera.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    private void LookAtCamera()
    {
        Camera camera = Camera.main;

        if (camera == null)
        {
            return;
        }

        var p = camera.transform.position;
        
        var fw = (transform.position - p).normalized;
        var rotation = Quaternion.LookRotation(fw, camera.transform.up);
        transform.rotation = rotation;
    }

    private void Update()
    {
        LookAtCamera();
    }
}
