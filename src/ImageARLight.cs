/*
 * Each frame, sets the key light direction of the first shared material to the reverse of the
 * follow camera's view direction, rotated by MainLightRotation.
 */
using UnityEngine;

public class ImageARLight : MonoBehaviour
{
    public Camera FollowCamera { get; set; }

    public Vector3 MainLightRotation;

    public void SetSunPosition(Vector3 pos)
    {
        // Because this writes to sharedMaterials, every renderer using that material sees the
        // change.
        gameObject.GetComponent<Renderer>().sharedMaterials[0].SetVector("_KeyLightDir", pos);
    }

    void updateFollowCamera()
    {
        if (FollowCamera == null)
            return;

        Vector3 atmosphereRelativePos = -FollowCamera.transform.forward;

        Quaternion cameraRotation = Quaternion.Euler(MainLightRotation);
        SetSunPosition(cameraRotation * atmosphereRelativePos);
    }

    private void Update()
    {
        updateFollowCamera();
    }
}
