// Stand-in for the Vuforia Engine Unity SDK (namespace Vuforia, PTC): the camera, tracker, dataset and
// trackable classes that src/ calls. No camera or tracking here: a dataset is its XML file
// (<QCARConfig><Tracking><ImageTarget name=".." size=".."/>...), and Load makes one GameObject per target
// it names, with an ImageTargetBehaviour (ImageTarget) or ObjectTargetBehaviour (any other target kind).
// A target is "seen" when the host calls UnityEngine.StandIn.Engine.Track(name) and lost on Engine.Lose()
// (events TargetFound / TargetLost): behaviours of that name in an active dataset, with the tracker
// started, VuforiaBehaviour enabled and the behaviour itself enabled, go TRACKED and their registered
// ITrackableEventHandlers hear (previous, new); tracked ones lose to NO_POSE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace Vuforia
{
    public static class VuforiaUnity
    {
        public enum StorageType { STORAGE_APP, STORAGE_APPRESOURCE, STORAGE_ABSOLUTE }
    }

    public static class VuforiaRuntimeUtilities
    {
        public static bool IsVuforiaEnabled() { return true; }
    }

    /// <summary>The AR camera's behaviour; made on first use when the scene has none.</summary>
    public class VuforiaBehaviour : MonoBehaviour
    {
        private static VuforiaBehaviour instance;

        public static VuforiaBehaviour Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<VuforiaBehaviour>();
                }
                if (instance == null)
                {
                    instance = new GameObject("ARCamera").AddComponent<VuforiaBehaviour>();
                }
                return instance;
            }
        }

        private void OnDisable()
        {
            TrackerManager.Instance.GetStateManager().LoseAll();
        }
    }

    public class CameraDevice
    {
        public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

        public static CameraDevice Instance { get; } = new CameraDevice();

        /// <summary>
        /// Each of these camera calls only returns true and touches no camera here, while Vuforia's
        /// own CameraDevice returns false when the device camera cannot be opened, started or
        /// stopped, or when the focus mode is not supported.
        /// </summary>
        public bool Init(CameraDirection direction) { return true; }
        public bool Deinit() { return true; }
        public bool Start() { return true; }
        public bool Stop() { return true; }
        public bool SetFocusMode(FocusMode mode) { return true; }
    }

    public class TrackerManager
    {
        public static TrackerManager Instance { get; } = new TrackerManager();

        private readonly ObjectTracker objectTracker = new ObjectTracker();
        private readonly StateManager stateManager = new StateManager();

        public T GetTracker<T>() where T : Tracker
        {
            return objectTracker as T;
        }

        public StateManager GetStateManager() { return stateManager; }
    }

    public abstract class Tracker
    {
        public bool IsActive { get; private set; }

        public bool Start()
        {
            IsActive = true;
            return true;
        }

        public void Stop()
        {
            IsActive = false;
            TrackerManager.Instance.GetStateManager().LoseAll();
        }
    }

    public class ObjectTracker : Tracker
    {
        public DataSet CreateDataSet() { return new DataSet(); }

        public bool ActivateDataSet(DataSet dataSet)
        {
            if (dataSet == null)
            {
                return false;
            }
            dataSet.active = true;
            return true;
        }

        public bool DeactivateDataSet(DataSet dataSet)
        {
            if (dataSet == null || !dataSet.active)
            {
                return false;
            }
            dataSet.active = false;
            TrackerManager.Instance.GetStateManager().LoseAll(dataSet);
            return true;
        }

        /// <summary>Frees a dataset; like Vuforia, an active one must be deactivated first.</summary>
        public bool DestroyDataSet(DataSet dataSet, bool destroyTrackables)
        {
            // Only reports success here and leaves every trackable GameObject made by Load in
            // place, even when destroyTrackables is true, whereas Vuforia destroys those
            // GameObjects in that case.
            return dataSet != null && !dataSet.active;
        }
    }

    public interface Trackable
    {
        int ID { get; }
        string Name { get; }
    }

    internal sealed class TargetInfo : Trackable
    {
        private static int nextId = 1;
        public TargetInfo(string name) { Name = name; ID = nextId++; }
        public int ID { get; }
        public string Name { get; }
    }

    public class DataSet
    {
        internal bool active;
        private readonly List<Trackable> trackables = new List<Trackable>();

        private static string Resolve(string path, VuforiaUnity.StorageType storageType)
        {
            return storageType == VuforiaUnity.StorageType.STORAGE_ABSOLUTE
                ? path
                : System.IO.Path.Combine(Application.streamingAssetsPath, path);
        }

        public static bool Exists(string path, VuforiaUnity.StorageType storageType)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(Resolve(path, storageType));
        }

        /// <summary>Reads the dataset XML and makes a trackable GameObject per target; false if unreadable.</summary>
        public bool Load(string path, VuforiaUnity.StorageType storageType)
        {
            XElement tracking;
            try
            {
                tracking = XDocument.Load(Resolve(path, storageType)).Root?.Element("Tracking");
            }
            catch (Exception e)
            {
                Debug.LogError("[Vuforia] cannot load dataset " + path + ": " + e.Message);
                return false;
            }
            if (tracking == null)
            {
                return false;
            }
            foreach (var target in tracking.Elements().Where(e => e.Attribute("name") != null))
            {
                var info = new TargetInfo((string)target.Attribute("name"));
                trackables.Add(info);
                var go = new GameObject(info.Name);
                TrackableBehaviour tb = target.Name.LocalName == "ImageTarget"
                    ? go.AddComponent<ImageTargetBehaviour>()
                    : (TrackableBehaviour)go.AddComponent<ObjectTargetBehaviour>();
                tb.trackable = info;
                tb.dataSet = this;
                TrackerManager.Instance.GetStateManager().Add(tb);
            }
            return true;
        }

        public IEnumerable<Trackable> GetTrackables() { return trackables; }
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND = -1, UNKNOWN, UNDEFINED, DETECTED, TRACKED, EXTENDED_TRACKED, NO_POSE, LIMITED }

        internal Trackable trackable;
        internal DataSet dataSet;
        private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public Trackable Trackable { get { return trackable; } }
        public string TrackableName { get { return trackable != null ? trackable.Name : name; } }
        public Status CurrentStatus { get; private set; } = Status.NO_POSE;

        /// <summary>The new handler hears the current status at once, as in Vuforia.</summary>
        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
            handler.OnTrackableStateChanged(CurrentStatus, CurrentStatus);
        }

        public bool UnregisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            return handlers.Remove(handler);
        }

        internal void SetStatus(Status status)
        {
            var previous = CurrentStatus;
            if (previous == status)
            {
                return;
            }
            CurrentStatus = status;
            foreach (var h in handlers.ToArray())
            {
                try
                {
                    h.OnTrackableStateChanged(previous, status);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal bool IsTracked
        {
            get { return CurrentStatus == Status.DETECTED || CurrentStatus == Status.TRACKED || CurrentStatus == Status.EXTENDED_TRACKED; }
        }
    }

    public class ImageTargetBehaviour : TrackableBehaviour { }

    public class ObjectTargetBehaviour : TrackableBehaviour { }

    /// <summary>Hides the target's preview mesh in Vuforia; nothing is drawn here, so it only sits there.</summary>
    public class TurnOffBehaviour : MonoBehaviour { }

    /// <summary>Knows every trackable behaviour made by a dataset and passes the host's found/lost on to them.</summary>
    public class StateManager
    {
        private readonly List<TrackableBehaviour> behaviours = new List<TrackableBehaviour>();

        internal StateManager()
        {
            UnityEngine.StandIn.Engine.Resetting += () => behaviours.Clear();
            UnityEngine.StandIn.Engine.TargetFound += Found;
            UnityEngine.StandIn.Engine.TargetLost += () => LoseAll();
        }

        public IList<TrackableBehaviour> GetTrackableBehaviours()
        {
            behaviours.RemoveAll(b => b == null);
            return behaviours.ToList();
        }

        internal void Add(TrackableBehaviour tb) { behaviours.Add(tb); }

        private void Found(string name)
        {
            var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            bool running = tracker.IsActive && VuforiaBehaviour.Instance.enabled;
            foreach (var tb in GetTrackableBehaviours())
            {
                if (running && tb.TrackableName == name && tb.dataSet.active && tb.enabled)
                {
                    tb.SetStatus(TrackableBehaviour.Status.TRACKED);
                }
                else if (tb.IsTracked)
                {
                    tb.SetStatus(TrackableBehaviour.Status.NO_POSE);
                }
            }
        }

        internal void LoseAll(DataSet only = null)
        {
            foreach (var tb in GetTrackableBehaviours())
            {
                if (tb.IsTracked && (only == null || tb.dataSet == only))
                {
                    tb.SetStatus(TrackableBehaviour.Status.NO_POSE);
                }
            }
        }
    }
}
