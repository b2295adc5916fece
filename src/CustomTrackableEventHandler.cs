using UnityEngine;
using Vuforia;

/// <summary>
/// Added by ObjectMarkerDataSetLoader to each target of a loaded data set. It listens to its
/// TrackableBehaviour and reports through IDrariLorTrackingState whether the target is in view;
/// ARManager reads that every frame to pick the tracked target.
/// </summary>
public class CustomTrackableEventHandler : MonoBehaviour, ITrackableEventHandler, IDrariLorTrackingState
{
    private TrackableBehaviour mTrackableBehaviour;

    public bool IsTrackingOn { get; private set; }

    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour != null)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    void OnDestroy()
    {
        if (mTrackableBehaviour != null)
        {
            mTrackableBehaviour.UnregisterTrackableEventHandler(this);
        }
    }

    /// <summary>
    /// Detected, tracked and extended-tracked count as in view; any other status as lost.
    /// </summary>
    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        IsTrackingOn = newStatus == TrackableBehaviour.Status.DETECTED ||
                       newStatus == TrackableBehaviour.Status.TRACKED ||
                       newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED;
    }
}
