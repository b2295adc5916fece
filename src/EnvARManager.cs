/*
 * Runs an environment-tracking AR session through a pair of coroutines. StartEnvAR starts the
 * camera manager's session, attaches the scene camera and registers a single finder trackable with
 * ARManager. StopEnvAR undoes those steps and then pauses the session. Start publishes the
 * component through the static Default field, so callers must wait until it has run before using
 * Default.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.XR.iOS;

public class EnvARManager : MonoBehaviour
{
    /// <summary>
    /// Null means support has not been checked yet; IsSupport fills it on first read so the check
    /// runs only once.
    /// </summary>
    private static bool? _isSupport = null;

    public static EnvARManager Default;

    public GameObject Camera;

    public GameObject FinderPrefab;

    public GameObject PlanesGenerater;

    private bool _isRunning = false;

    public GameObject RemoteConnection;

    public GameObject MockController;
    public bool UseMock = true;

    UnityARCameraManager arkitManager;

    public static bool IsSupport
    {
        get
        {
            if(_isSupport == null)
            {
                _isSupport = IsSupportedArKit();
            }
            return _isSupport.Value;
        }
    }

    public bool IsRunning
    {
        get { return this._isRunning; }
    }
    void Start()
    {
        Default = this;
        arkitManager = GetComponent<UnityARCameraManager>();

        UseMock = false;
    }

    public IEnumerator StartEnvAR()
    {
        if (!IsSupport) yield break;

        Debug.Log("StartEnvAR");

        // The session must have started before a camera is attached to it.
        yield return this.arkitManager.StartSession();
        this.arkitManager.SetCamera(Camera.GetComponent<Camera>());

        this.CreateTrackable();
        
        yield return new WaitForEndOfFrame();
        // The flag is set only after the end of a frame, so a StopEnvAR issued while starting is
        // still in progress returns without doing anything.
        this._isRunning = true;
    }
    
    public IEnumerator StopEnvAR()
    {
        // This guard stops a second StopEnvAR from clearing trackables or pausing the session
        // again.
        if (!IsSupport || !this._isRunning) yield break;

        Debug.Log("StopEnvAR");

        this.ClearTrackable();

        this._isRunning = false;

        // The camera is detached before the session is paused, the reverse of the order in
        // StartEnvAR.
        this.arkitManager.SetCamera(null);

        yield return this.arkitManager.PauseSession();
    }
    
    private void CreateTrackable()
    {
        // The list is cleared first so the finder becomes the only current trackable.
        ARManager.Instance.CurrentTrackableObject.Clear();

        var model = Instantiate(FinderPrefab);

      

        // ClearTrackable locates the instance by this exact name through GameObject.Find, so
        // renaming it breaks cleanup.
        model.name = "AnchorFinder";

        var anchorController = model.GetComponent<EnvARComponent>();

        anchorController.Camera = Camera;

        var trackobj = TrackableObject.MakeNewTrackable(model, TrackableObject.TrackAeraInfo.Sphere_Whole, TrackableObject.TrackableStyle.TS_EnvAR);
        
        ARManager.Instance.CurrentTrackableObject.Add(trackobj);
    }

    private void ClearTrackable()
    {
        Destroy(GameObject.Find("AnchorFinder"));

        ARManager.Instance.CurrentTrackableObject.Clear();
    }
    
    private static bool IsSupportedArKit()
    {
        return false;
    }
}
