/*
 * Places an AR anchor cursor and reports anchor events. Start chooses a mock or ARKit anchor
 * finder from EnvARManager.Default.UseMock and starts it. Every Update then queries the finder
 * through the Camera object's Camera component and stores the result, which the cursor, the
 * shadow, GetAnchor and touch handling all read. UpdateCursor shows FoundCursor or FindingCursor
 * at the anchor pose and raises OnFoundStateChange whenever the found flag changes. A touch-up on
 * a descendant of this GameObject raises OnSelectPosition while the anchor is Found, and setting
 * Placed shows or hides the shadow at the last anchor pose.
 */
using System;
using System.Collections;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.XR.iOS;

public class EnvARComponent : MonoBehaviour, IDrariLorTrackingState
{
    private static EnvARComponent mDefault;

    public static EnvARComponent Default
    {
        get { return mDefault; }
    }

    private IAnchorFinder Finder;
    /// <summary>
    /// Refreshed on each Update from the finder; it is null before the first Update.
    /// </summary>
    private AnchorFindResult mAnchorResult;
    /// <summary>
    /// Gates cursor updates; it becomes true when StartFinder runs and false after StopFinder.
    /// </summary>
    private bool mFinderEnable;

    public GameObject FindingCursor;
    public GameObject FoundCursor;
    public GameObject Shadow;
    public GameObject Camera;

    public event EventHandler OnSelectPosition;
    public event EventHandler OnFoundStateChange;

    private bool mFound;
    public bool Found
    {
        get { return mFound; }
    }

    private bool mPlaced;
    public bool Placed
    {
        get {
            return mPlaced;
        }
        set {
            mPlaced = value;
            ShowShadow(mPlaced);
        }
    }

    public bool IsTrackingOn
    {
        get { return mPlaced; }
    }

    public float Scale;

    private void Start()
    {
        mDefault = this;

        FindingCursor.transform.localScale = new Vector3(Scale, Scale, Scale);
        FoundCursor.transform.localScale = new Vector3(Scale, Scale, Scale);
        Shadow.transform.localScale = new Vector3(Scale, Scale, Scale);

        // The mock finder takes its Found status from MockController's on-screen button.
        if (EnvARManager.Default.UseMock)
        {
            this.Finder = new MockAnchorFinder();
        }
        else
        {
            this.Finder = new ARKitAnchorFinder();
        }

        StartCoroutine(StartFinder());
    }

    private void OnEnable()
    {
        // The handler is added on each enable and removed in both OnDisable and OnDestroy;
        // removing a handler that is not subscribed is a no-op, so the double removal does no
        // harm.
        EasyTouch.On_TouchUp += On_TouchUp;
    }

    private void OnDisable() {
        UnsubscribeEvent();
        this.Finder.Stop();
    }

    private void OnDestroy()
    {
        UnsubscribeEvent();
        this.Finder.Stop();
    }

    private void UnsubscribeEvent()
    {
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    private void Update()
    {
        // Pushed every frame, even before a finder or camera exists, so changes to Scale reach
        // UnityARMatrixOps at once.
        UnityARMatrixOps.Scale = this.Scale;

        if (this.Finder == null || Camera == null)
        {
            return;
        }

        mAnchorResult = this.Finder.GetAnchorTransform(Camera.GetComponent<UnityEngine.Camera>());

        UpdateCursor();
    }

    private void UpdateCursor()
    {
        if (!mFinderEnable) return;

        if (FindingCursor == null || FoundCursor == null)
        {
            Debug.LogError("Env AR Cursor GameObject not set");
            return;
        }

        // Any status other than Found, including NotReady, shows the finding cursor.
        bool found = mAnchorResult.Status == AnchorFinderStatus.Found;

        GameObject target = found ? FoundCursor : FindingCursor;

        FindingCursor.SetActive(!found);
        FoundCursor.SetActive(found);

        target.transform.localPosition = mAnchorResult.Position;
        target.transform.localRotation = mAnchorResult.Rotation;

        // Compared before mFound is overwritten so the event fires once per transition, not every
        // frame.
        bool change = found != mFound;
        mFound = found;

        if (change && OnFoundStateChange != null)
        {
            OnFoundStateChange(this, EventArgs.Empty);
        }
    }

    public IEnumerator StartFinder()
    {
        mFinderEnable = true;
        yield return this.Finder.Start();
    }

    public IEnumerator StopFinder()
    {
        mFinderEnable = false;
        // Both cursors are hidden here because UpdateCursor stops touching them while the finder
        // is disabled.
        FindingCursor.SetActive(false);
        FoundCursor.SetActive(false);
        yield return this.Finder.Stop();
    }

    public void ShowShadow(bool show)
    {
        // Uses the stored anchor pose, so the shadow stays where the anchor was at the moment
        // Placed was set.
        Shadow.transform.localPosition = mAnchorResult.Position;
        Shadow.transform.localRotation = mAnchorResult.Rotation;
        Shadow.SetActive(show);
    }

    public AnchorFindResult GetAnchor()
    {
        return mAnchorResult;
    }


    private void On_TouchUp(Gesture gesture)
    {
        if (!HasParent(gesture.pickedObject, this.gameObject))
        {
            return;
        }

        // Only Found raises OnSelectPosition; NotReady and every other status do nothing.
        if (mAnchorResult.Status == AnchorFinderStatus.NotReady)
        {
            return;
        }

        if (mAnchorResult.Status == AnchorFinderStatus.Found)
        {
            if (OnSelectPosition != null)
            {
                OnSelectPosition(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Returns true only if test is a strict ancestor of it, so passing the same object as both
    /// returns false. Example: when it is a grandchild of test, the first parent does not match,
    /// the loop steps up, and the next parent matches.
    /// </summary>
    private bool HasParent(GameObject it, GameObject test)
    {
        if (it == null || test == null)
        {
            return false;
        }

        Transform selected = it.transform;
        Transform trans = test.transform;

        while (selected.parent != null)
        {
            if (selected.parent == trans)
            {
                return true;
            }

            selected = selected.parent;
        }

        return false;
    }
}
