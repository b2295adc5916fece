/*
 * Runs the notebook moon scene as a singleton that owns a state dispatcher, a marker container
 * parented to the rotating planet, and a mask page showing a location's text. Enter starts a
 * coroutine that waits for the location service and then builds inactive markers for the moon
 * locations that have a Notebook attachment; Back destroys those markers. ShowLocationPoint and
 * HideLocationPoint fade the markers only after that build has finished. Each frame recomputes the
 * camera distance, rescales the markers and runs the state machine, while planet touch, speed and
 * rotation callbacks feed the dispatcher and the animation controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DordeZo.FSM;
using DordeZo.Services;
using Notebook.Moon;
using UnityEngine;

public class LunarNotebookManager : MonoBehaviour
{
    public static LunarNotebookManager Default;

    public float BaseDistance = 4f;

    notebook_scene_animControl ctrl;

    NotebookPlanetRotation planet;

    GameObject container;

    UILocationViewMask maskUI;

    List<LocationPointer> locationPointerList = new List<LocationPointer>();

    /// <summary>
    /// The first flag becomes true only when initLocations finishes; the second stops a repeated
    /// show or hide from fading twice.
    /// </summary>
    bool isLocationPointerSuccess;
    bool isLocationPointerShowing;

    StateDispatcher fsm = new StateDispatcher();

    public StateDispatcher Fsm { get { return fsm; } }

    public bool ShowState { get; set; }

    public DordeZo.Model.LocationView CurrentLocation { get; set; }

    float distance;
    /// <summary>
    /// Uses the same formula as LocationManager but with BaseDistance 4, so a distance of 40000 at
    /// a 65 degree field of view gives 1.
    /// </summary>
    float scale
    {
        get
        {
            var pr = distance / (BaseDistance * 10000);
            var camera = Camera.main;
            if (camera != null)
            {
                pr *= camera.fieldOfView / 65f;
            }
            return pr;
        }
    }

    private void Awake()
    {

        Default = this;

        // Both components must exist under this object, because Awake subscribes to planet at
        // once.
        ctrl = GetComponentInChildren<notebook_scene_animControl>();
        planet = GetComponentInChildren<NotebookPlanetRotation>();

        planet.SpeedUpdateEvent += SpeedUpdateEvent;
        planet.TouchStateEvent += TouchStateEvent;
        planet.CheckOnRotate += CheckOnRotate;
        planet.IsOnScene = true;

        maskUI = new UILocationViewMask();
        // Closing the mask page moves the state machine to StateModelHide.
        maskUI.OnClose = () =>
        {
            Fsm.ChangeState(new StateModelHide(planet, ctrl));
        };

        initContainer();
    }

    private bool CheckOnRotate()
    {
        return ctrl.moon_basic_rotateRun;
    }
    private void TouchStateEvent()
    {
        Fsm.ChangeState(new StateMoonHold(planet, Camera.main));
    }
    private void SpeedUpdateEvent(float speed)
    {
        ctrl.notebook_scene_aniPlaySpeed = speed;
    }
    /// <summary>
    /// Distance is updated first so the scale applied this frame uses it.
    /// </summary>
    private void Update()
    {
        updateDistance();
        refreshScale();
        Fsm.Run();
    }

    private void updateDistance()
    {
        var planetPos = planet.transform.position;
        var camera = Camera.main;
        if (camera == null)
        {
            return;
        }

        var cameraPos = LocationManager.CameraCenterPos(camera);
        var cameraRight = camera.transform.right;

        var projectPoint = LocationManager.PlanetProjectPointOnCameraPlane(planetPos, cameraPos, cameraRight);

        var distance = LocationManager.PlanetToCameraDistance(planetPos, cameraPos, projectPoint);

        this.distance = distance;
    }

    private void refreshScale()
    {
        // Unlike LocationManager, no planet-zoom factor is applied here.
        locationPointerList.ForEach(i => i.transform.localScale = Vector3.one * scale);
    }

    private void initContainer()
    {
        container = new GameObject("LocationPointContainer_NB");
        container.AddComponent<RectTransform>();
        container.AddComponent<Canvas>();
        container.AddComponent<UnityEngine.UI.CanvasScaler>();
        container.transform.SetParent(planet.transform);
        container.transform.localPosition = Vector3.zero;
        container.transform.localRotation = Quaternion.Euler(0f, -7.307f, 0f);
        container.transform.localScale = Vector3.one;
    }

    private IEnumerator initLocations()
    {
        yield return new WaitUntil(() => { return LocationsService.Default.LocationState == ServiceState.Finished; });
        // The indexer throws KeyNotFoundException if the service has no "moon" entry.
        var locations = LocationsService.Default.AllLocations["moon"];
        var showList = locations.Where(i => i.Attachments.Exists(
            a => a.UrlType == DordeZo.Model.LocationView.DetailType.Notebook)).ToList();
        showList.ForEach(addLocationInfo);
        isLocationPointerSuccess = true;
    }

    private void destoryLocations()
    {
        // Markers are destroyed here, not pooled; clearing the list lets the next Enter rebuild
        // it.
        locationPointerList.ForEach(l =>
        {
            // Destroys the whole marker GameObject, not only its LocationPointer component.
            Destroy(l.gameObject);
        });

        locationPointerList.Clear();
    }

    /// <summary>
    /// Places markers on the same radius-10 sphere as LocationManager, but they are always
    /// instantiated and start inactive until ShowLocationPoint fades them in.
    /// </summary>
    private void addLocationInfo(DordeZo.Model.LocationView location)
    {
        GameObject point = null;
        int radius = 10;
        float x = Mathf.Cos(location.Latitude) * Mathf.Cos(location.Longitude) * radius;
        float y = Mathf.Sin(location.Latitude) * radius;
        float z = Mathf.Sin(location.Longitude) * Mathf.Cos(location.Latitude) * radius;
        Vector3 pos = new Vector3(x, y, z);
        Quaternion rotation = Quaternion.LookRotation(Vector3.zero - pos);

        point = Instantiate(LocationManager.Default.PointInfoPreFab);
        point.transform.SetParent(container.transform, false);
        point.transform.localRotation = rotation;
        point.transform.localPosition = pos;

        var info = point.GetComponent<LocationPointer>();
        info.Location = location;
        info.Refresh();
        info.OnClick = OnPointerClick;

        point.SetActive(false);
        locationPointerList.Add(info);
    }

    public void ShowLocationPoint()
    {
        if (!isLocationPointerSuccess)
        {
            return;
        }
        if (isLocationPointerShowing)
        {
            return;
        }

        locationPointerList.ForEach(i =>
        {
            var uiFade = i.GetComponent<UIFade>();
            uiFade.FadeIn(null);
        });
        isLocationPointerShowing = true;
    }
    public void HideLocationPoint()
    {
        if (!isLocationPointerSuccess)
        {
            return;
        }
        if (!isLocationPointerShowing)
        {
            return;
        }
        locationPointerList.ForEach(i =>
        {
            var pointer = i;
            var uiFade = pointer.GetComponent<UIFade>();
            // After Back, the callback leaves the marker alone, since Back has already handed it
            // to Destroy.
            uiFade.FadeOut(() =>
            {
                if (isBack)
                    return;
                pointer.gameObject.SetActive(false);
            });
        });
        isLocationPointerShowing = false;
    }
    public void ShowModelMaskUI(DordeZo.Model.LocationView location)
    {
        fillTextContent(location);

        // Appending the current time gives each call its own page id.
        var pageId = maskUI.name + DateTime.Now;
        TTUIPage.ShowPage(pageId, maskUI);
    }

    public void CloseModelMaskUI()
    {
        TTUIPage.ClosePage(maskUI);
    }

    private void OnPointerClick(LocationPointer pointer)
    {
        Fsm.ChangeState(new StateModelShow(planet, ctrl, pointer.Location, false));
    }

    private void fillTextContent(DordeZo.Model.LocationView location)
    {
        var content = location.Attachments;
        // Without a Text attachment, the title falls back to the location name and the content is
        // empty.
        var textContent = content.Find(i => i.UrlType == DordeZo.Model.LocationView.DetailType.Text);
        if (textContent == null)
        {
            maskUI.strTitle = location.Name;
            maskUI.strContent = string.Empty;
            return;
        }
        if (string.IsNullOrEmpty(textContent.Title))
        {
            // The fallback title is written into the attachment object itself, so it remains after
            // this call.
            textContent.Title = location.Name;
        }
        maskUI.strTitle = textContent.Title;
        maskUI.strContent = textContent.Content;
    }
    public void Show()
    {
        if (CurrentLocation != null)
        {
            //初始化为 showState == false ==> Model Mask
            //只有笔记本位置点进入笔记本时的状态为 showState == true;
            Fsm.ChangeState(new StateModelShow(planet, ctrl, CurrentLocation, true));
        }
        else
        {
            Fsm.ChangeState(new StateMoonShow(ctrl, planet));
        }
    }

    public void Hide()
    {
        Fsm.ChangeState(new StateAllHide(ctrl, planet));
    }

    bool isBack;
    /// <summary>
    /// Clears isBack so fade-out callbacks deactivate markers again, and resets the success flag so
    /// show and hide wait for the new build.
    /// </summary>
    public void Enter()
    {
        isBack = false;
        isLocationPointerSuccess = false;
        StartCoroutine(initLocations());
    }

    public void Back()
    {
        isBack = true;
        destoryLocations();
    }
}
