/*
 * Wraps Vuforia's CameraDevice so the camera is initialised once, started on demand, and stopped
 * with a full deinit. Start runs init and then stop, so the device begins closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vuforia;

public class CameraManager : MonoBehaviour {
    public static CameraManager Instance { get; private set; }

    private bool isInited;

    /// <summary>
    /// Coroutine. When the device is not initialised, it inits it and waits until the end of the
    /// frame before calling Start.
    /// </summary>
    public IEnumerator OpenCameraDevice() {
        if (!isInited) {
            InitCameraDevice();
            yield return new WaitForEndOfFrame();
        }
        CameraDevice.Instance.Start();
    }
    public void InitCameraDevice() {
        isInited = CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_DEFAULT);
    }
    public void StopCameraDevice() {
        CameraDevice.Instance.Stop();
        CloseCameraDevice();
    }
    public void CloseCameraDevice() {
        // If Deinit fails, isInited stays true, so the next OpenCameraDevice does not init the
        // device again.
        isInited = !CameraDevice.Instance.Deinit();
    }

    private void Awake() {
        Instance = this;
    }
    // Use this for initialization
    void Start () {
        InitCameraDevice();
        StopCameraDevice();
    }

    // Update is called once per frame
    void Update () {
	}
}
