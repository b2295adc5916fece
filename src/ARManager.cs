/*
 * Acts as a scene singleton that starts and stops two AR back ends (environment AR and Vuforia)
 * and publishes the current tracking result. Each frame, Update scans CurrentTrackableObject and
 * writes the first tracked entry into one reused TrackingResultInfo, which TrackingResult exposes,
 * or sets null when nothing is tracked. StartAR and StopAR are coroutines that act on ARType
 * flags, always handling EnvAR before Vuforia. Marker dataset loading is passed on to the
 * ObjectMarkerDataSetLoader found in Awake. Shortly after Start, Vuforia is switched off so that
 * it does not hold the camera.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

using UniRx;

public class ARManager : MonoBehaviour
{
    public static ARManager Instance { get; private set;}

    // 目标在视野内 / 目标丢失
    public enum TrackState { InView, InLoss }

    // ARManager
    private ARType mRunningARType = ARType.None;

    // 当前跟踪状态
    public ReactiveProperty<TrackingResultInfo> TrackingResult {get; private set;}

    // 跟踪结果信息
    public TrackingResultInfo mCurTrackingResultInfo;

    // components
    public GameObject ObjectMarkerDatasetLoaderObj;
    public GameObject EnvARManager;
    private ObjectMarkerDataSetLoader mObjMarkerDataSetLoader;
    private EnvARManager mEnvARManager;

    // 当前跟踪目标
    public List<TrackableObject> CurrentTrackableObject = new List<TrackableObject>();

    void Awake() 
    {
        // Instance is assigned in Awake, so other scripts must not read it before this object has
        // woken. If several instances exist, the last one to wake wins.
        Instance = this;
        TrackingResult = new ReactiveProperty<TrackingResultInfo>();
        // init reads components from the two inspector GameObjects, so both must be assigned or
        // GetComponent throws here.
        init();
    }

    void Start() 
    {
        // The coroutine waits one real-time second and then runs StopVuforia.
        StartCoroutine(StopVuforiaAtStart());
    }

    void Update()
    {
        tickTrackingState();
    }

    // 初始化
    void init()
    {
        mObjMarkerDataSetLoader = ObjectMarkerDatasetLoaderObj.GetComponent<ObjectMarkerDataSetLoader>();
        mEnvARManager = EnvARManager.GetComponent<EnvARManager>();

        mCurTrackingResultInfo = new TrackingResultInfo();
    }

    // 跟踪状态维护
    public void tickTrackingState()
    {
        // Clear resets the name and the state, but not the area. The area is only overwritten when
        // a tracked object is found.
        mCurTrackingResultInfo.Clear();

        bool bFindTrackingObj = false;
        TrackableObject curTrackingObj = null;
        // List order decides priority: when several objects are tracked, only the earliest one is
        // reported.
        foreach (var trackingObj in CurrentTrackableObject)
        {
            if (trackingObj.IsTracked())
            {
                bFindTrackingObj = true;
                curTrackingObj = trackingObj;
                break;
            }
        }

        if (bFindTrackingObj)
        {
            mCurTrackingResultInfo.FromTrackableObject(curTrackingObj);
            // The same instance is assigned every frame. With UniRx's default equality,
            // subscribers are therefore notified only when the value switches between null and
            // this object, not when its fields change while tracking continues.
            TrackingResult.Value = mCurTrackingResultInfo;
        }
        else
        {
            TrackingResult.Value = null;
        }
    }

    // 从网络更新卡片数据集
    public void UpdateCardMarkerById(string id, string filename)
    {
        mObjMarkerDataSetLoader.LoadCardDataSetById(id, filename);
    }

    // 从网络更新模型数据集
    public void UpdateModelMarkerById(string id, string filename)
    {
        mObjMarkerDataSetLoader.LoadModelDataSetById(id, filename);
    }

    // 加载图片数据集
    public void UpdateMarker(string path)
    {
        mObjMarkerDataSetLoader.LoadImageDataSet(path);
    }

    // 开启AR应用
    public IEnumerator StartAR(ARType type)
    {
        // ARType is used as bit flags, so one call can start both back ends. For example,
        // EnvAR|Vuforia starts EnvAR and then Vuforia.
        if ((type & ARType.EnvAR) != ARType.None)
        {
            yield return StartEnvAR();
        }
        if ((type & ARType.Vuforia) != ARType.None)
        {
            yield return StartVuforia();
        }
        // The started flags are OR-ed into the running set.
        mRunningARType |= type;
    }

    // 关闭AR应用
    public IEnumerator StopAR(ARType type = ARType.None)
    {
        // Calling with the default None stops both back ends.
        if (type == ARType.None)
        {
            type = ARType.Vuforia | ARType.EnvAR;
        }
        if ((type & ARType.EnvAR) != ARType.None)
        {
            yield return StopEnvAR();
        }
        if ((type & ARType.Vuforia) != ARType.None)
        {
            yield return StopVuforia();
        }
    }

    // 开启环境AR
    private IEnumerator StartEnvAR()
    {
        yield return mEnvARManager.StartEnvAR();
    }

    // 关闭环境AR
    private IEnumerator StopEnvAR()
    {
        yield return mEnvARManager.StopEnvAR();
    }

    // 开启Vuforia识别
    private IEnumerator StartVuforia()
	{
        Vuforia.VuforiaBehaviour.Instance.enabled = true;
        yield break;
    }

    // 关闭Vuforia识别
    private IEnumerator StopVuforia()
	{
        // After Vuforia is disabled, the first webcam is briefly opened at 1000x1000, one pixel is
        // read and the webcam is stopped. When no camera device exists, only the disable step
        // happens.
        Vuforia.VuforiaBehaviour.Instance.enabled = false;

        // 释放摄像头
        int camtureW = 1000;
        WebCamDevice[] device = WebCamTexture.devices;
        if (device.Length == 0)
        {
            yield break;
        }
        WebCamTexture webcam = new WebCamTexture(device[0].name, camtureW, camtureW) ;
        webcam.Play();
        Color[] color = webcam.GetPixels(0, 0, 1,1);
        webcam.Stop();
        webcam = null;
    }

    // 销毁所有识别图数据集
    public void DestroyAllMarkerDataSet()
    {
        // Passes the work to the loader's DestroyModelDataSets.
        this.mObjMarkerDataSetLoader.DestroyModelDataSets();
    }

    // 刷新识别图目录
    [System.Obsolete]
    public void updateMarkerData()
	{

    }

    // 删除所有识别图目录
    [System.Obsolete]
    public void removeMarkerData()
	{

    }

    // 关闭Vuforia避免摄像头被占用
    private IEnumerator StopVuforiaAtStart()
    {
        yield return new WaitForSecondsRealtime(1);
        yield return StopVuforia();
    }
}
