/*
 * Each frame, keeps the object's forward direction while turning its up vector toward the camera's
 * up, using the main camera when none is set.
 */
using UnityEngine;

public class AutoUpwardFromCamera : MonoBehaviour
{
    public Camera _camera;

    void updateRotate()
    {
        Camera camera = _camera != null ? _camera : Camera.main;
        if (camera == null)
        {
            return;
        }

        Vector3 pp = camera.transform.up;//摄像机的up方向
        Vector3 pPos = PlanetManager.Default.GetPosition();

        Quaternion q = Quaternion.LookRotation(
            transform.forward, pp);

        transform.rotation = q;
    }

    void Update()
    {
        updateRotate();
    }
}
