/*
 * Loads Vuforia object-tracking datasets, either from a given path or from an id folder under a
 * storage root, then activates them and registers their trackables with the ARManager.
 * tryLoadDataSet creates or reuses a cached dataset and activates it, and updateTrackableBehaviour
 * then rebuilds ARManager.CurrentTrackableObject from that dataset's trackables. mCurrentDataSet
 * is the state these steps share; DestroyModelDataSets deactivates it and clears the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vuforia;
using System;
using System.IO;
using System.IO.Compression;

public class ObjectMarkerDataSetLoader : MonoBehaviour
{
    public GameObject ARManagerObj;
    private ARManager mARManager;

    private DataSet mCurrentDataSet;
    /// <summary>
    /// Datasets keyed by path, so loading a path again reuses the dataset instead of creating
    /// another; entries stay after deactivation.
    /// </summary>
    private Dictionary<string, DataSet> allDataSets = new Dictionary<string, DataSet>();
    /// <summary>
    /// Storage root from StorageService with an empty subpath, set in init; LoadDataSetById appends
    /// id and filename to it.
    /// </summary>
    private string msZipTargetPath = string.Empty;

    void Start()
    {
        init();
    }

    void init()
    {
        mARManager = ARManagerObj.GetComponent<ARManager>();
        msZipTargetPath = DordeZo.Services.StorageService.Default.GetLocalPath(string.Empty, false);
    }

    void Update()
    {
    }

    /// <summary>
    /// Returns false when no dataset exists at the path or its Load fails; a dataset whose Load
    /// failed is destroyed and neither cached nor activated.
    /// </summary>
    bool tryLoadDataSet(string path, VuforiaUnity.StorageType type)
    {
        bool ret = true;
        if (DataSet.Exists(path, type))
        {
            ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();

            if (allDataSets.ContainsKey(path))
            {
                mCurrentDataSet = allDataSets[path];
            }
            else
            {
                DataSet newDataSet = tracker.CreateDataSet();
                // Load the dataset from the given location.
                if (!newDataSet.Load(path, type))
                {
                    Debug.LogError("Failed to load dataset!");
                    // A failed dataset is destroyed and not cached, so a later call with the same
                    // path retries the load.
                    tracker.DestroyDataSet(newDataSet, false);
                    mCurrentDataSet = null;
                    return false;
                }

                mCurrentDataSet = newDataSet;
                allDataSets[path] = mCurrentDataSet;
            }

            // Activation is done between Stop and Start, so the tracker restarts with the dataset
            // active.
            tracker.Stop();

            // Activate it.
            tracker.ActivateDataSet(mCurrentDataSet);

            tracker.Start();
        }
        else
        {
            ret = false;
        }

        return ret;
    }

    TrackableObject.TrackAeraInfo trackableAera(string name, TrackableObject.TrackableStyle style)
    {
        // Only model trackables distinguish halves; every other style maps to the whole sphere.
        if (style != TrackableObject.TrackableStyle.TS_Model)
        {
            return TrackableObject.TrackAeraInfo.Sphere_Whole;
        }

        TrackableObject.TrackAeraInfo ret;
        // Case-sensitive substring checks with "up" tested first: "ball_up" gives Sphere_Up,
        // "ball_down" gives Sphere_Down, and a name containing both gives Sphere_Up.
        if(name.Contains("up"))
        {
            ret = TrackableObject.TrackAeraInfo.Sphere_Up;
        }
        else if (name.Contains("down"))
        {
            ret = TrackableObject.TrackAeraInfo.Sphere_Down;
        }
        else
        {
            ret = TrackableObject.TrackAeraInfo.Sphere_Whole;
        }
        return ret;
    }

    bool isTrackableActiveByID(int id)
    {
        if (mCurrentDataSet == null) return false;

        bool ret = false;
        foreach(Trackable trackable in mCurrentDataSet.GetTrackables())
        {
          if (id == trackable.ID) 
          {
            ret = true;
            break;
          }
        }

        return ret;
    }

    void updateTrackableBehaviour(TrackableObject.TrackableStyle style)
    {
        IList<TrackableBehaviour> tbs = TrackerManager.Instance.GetStateManager().GetTrackableBehaviours();      
        // The list is rebuilt from scratch. When no dataset is current, every behaviour fails the
        // ID check and the list stays empty.
        mARManager.CurrentTrackableObject.Clear();    
        foreach (TrackableBehaviour tb in tbs)
        {                        
            if (!isTrackableActiveByID(tb.Trackable.ID)) continue;
            tb.gameObject.name = tb.TrackableName;            

            // Components are added only when missing, so repeated loads of the same dataset do not
            // stack duplicate handlers.
            if (tb.gameObject.GetComponent<CustomTrackableEventHandler>() == null) 
            {
                tb.gameObject.AddComponent<CustomTrackableEventHandler>();                
            }

            if (tb.gameObject.GetComponent<TurnOffBehaviour>() == null) 
            {
                tb.gameObject.AddComponent<TurnOffBehaviour>();                
            }

            TrackableObject cto = TrackableObject.MakeNewTrackable(tb.gameObject, trackableAera(tb.TrackableName, style), style);
            mARManager.CurrentTrackableObject.Add(cto);
        }
    }

    public void LoadDataSet(string path, TrackableObject.TrackableStyle style)
    {
        if (!VuforiaRuntimeUtilities.IsVuforiaEnabled())
        {
            return;
        }

        VuforiaUnity.StorageType type = VuforiaUnity.StorageType.STORAGE_ABSOLUTE;
        string pathNew = path;

        // Image datasets are read from app resources, and every other style from an absolute path.
        if (style == TrackableObject.TrackableStyle.TS_Image)
        {
            type = VuforiaUnity.StorageType.STORAGE_APPRESOURCE;
        }

        // Whether or not the load succeeds, updateTrackableBehaviour rebuilds the list from
        // whatever dataset is current, which is null after a failure.
        tryLoadDataSet(pathNew, type);

        updateTrackableBehaviour(style);
    }

    public void LoadDataSetById(string id, string filename, TrackableObject.TrackableStyle style)
    {
        string cardTargetPath = Path.Combine(msZipTargetPath, id);
        // For root R, id "7" and filename "card.xml", this yields R/7/card.xml via Path.Combine.
        string datFilename = Path.Combine(cardTargetPath, filename);
        LoadDataSet(datFilename, style);
    }

    public void LoadCardDataSetById(string id, string filename)
    {       
        LoadDataSetById(id, filename, TrackableObject.TrackableStyle.TS_Card);
    }

    public void LoadModelDataSetById(string id, string filename) 
    {
        LoadDataSetById(id, filename, TrackableObject.TrackableStyle.TS_Model);
    }

    public void LoadImageDataSet(string path)
    {
        LoadDataSet(path, TrackableObject.TrackableStyle.TS_Image);
    }

    public void LoadModelDataSet(string path)
    {
        LoadDataSet(path, TrackableObject.TrackableStyle.TS_Model);
    }

    public void DestroyModelDataSets()
    {
        if (mCurrentDataSet == null) return;

        ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        // The dataset is only deactivated, not destroyed, and stays in allDataSets, so loading its
        // path again reactivates the cached instance.
        tracker.DeactivateDataSet(mCurrentDataSet);

        ARManager.Instance.CurrentTrackableObject.Clear();
                
        mCurrentDataSet = null;
    }
}
