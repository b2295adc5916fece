/*
 * Keeps location markers on a planet in step with the visible locations that LocationsService
 * reports, placing marker objects on a sphere inside a container found under PlanetObject. Awake
 * registers the singleton and subscribes RefreshLocations to the service's visible-locations
 * stream, and Start finds the container and hooks the viewer's open, close and open-animation
 * events. While the container is active, each frame sends the camera's viewport to the service and
 * rescales the markers from camera distance and planet zoom. Markers are keyed by location id in
 * LocationInfos and go back to a stack pool after fading out rather than being destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UniRx;

using DordeZo.Services;
using DordeZo.Model;
using Notebook.Moon;
public class LocationManager : MonoBehaviour
{
    /// <summary>
    /// Markers on screen, keyed by location id; entries are added only by AddLocationInfo and
    /// removed only by RemoveLocationInfo(string), so the dictionary and the container's children
    /// stay paired.
    /// </summary>
    Dictionary<string, LocationPointer> LocationInfos;

    /// <summary>
    /// Parent of all markers, hidden in Start; its active state gates both viewport updates and
    /// RefreshLocations, so Show must run before any markers appear.
    /// </summary>
    GameObject LocationContainer;

    public GameObject PointInfoPreFab;

    public GameObject ViewCameraObject;

    public GameObject PlanetObject;

    public string[] PlanetsArray = new string[] { "moon", "mars", "earth" };

    public event EventHandler OnViewShow;

    public event EventHandler OnViewHide;

    public void TriggerOnViewShow()
    {
        if (OnViewShow != null)
        {
            OnViewShow(this, EventArgs.Empty);
        }
    }

    public void TriggerOnViewHide()
    {
        if (OnViewHide != null)
        {
            OnViewHide(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Raised by GoBack with null event args after Hide has torn the markers down.
    /// </summary>
    public EventHandler OnLocationTypeRevert { get; set; }

    public LocationViewer viewer;

    /// <summary>
    /// Assigned in Awake; LunarNotebookManager reads PointInfoPreFab through it.
    /// </summary>
    public static LocationManager Default { get; private set; }

    public string CurrentPlanet { get; set; }

    public float BaseDistance = 1.7f;

    /// <summary>
    /// Last distance stored by UpdateViewport; it is 0 until the first viewport update, so scale,
    /// and with it every marker's size, is 0 until then.
    /// </summary>
    float distance;

    private float scale
    {
        get
        {
            // Example: distance 17000 with BaseDistance 1.7 gives 17000 / 17000 = 1; a 65 degree
            // field of view leaves it at 1, while 32.5 degrees halves it to 0.5.
            var pr = distance / (BaseDistance * 10000);
            var camera = Camera.main;
            if (camera != null)
            {
                pr *= camera.fieldOfView / 65f;
            }
            return pr;
        }
    }

    /// <summary>
    /// Most recent list received while the container was active, kept even while the viewer is open
    /// so Viewer_OnClose can rebuild the markers from it.
    /// </summary>
    List<LocationView> lastLocations;

    void Awake()
    {
        Default = this;
        LocationInfos = new Dictionary<string, LocationPointer>();

        // The stream may deliver before Start has found the container, which is why
        // RefreshLocations checks LocationContainer for null.
        LocationsService.Default.LocationsVisiable.Subscribe(RefreshLocations);
    }

    void Start()
    {
        // Starting inactive keeps UpdateViewport and RefreshLocations idle until Show is called.
        LocationContainer = TransformHelpers.FindNest(PlanetObject.transform, "LocationContainer").gameObject;
        LocationContainer.SetActive(false);

        viewer.OnOpen += Viewer_OnOpen;
        viewer.OnClose += Viewer_OnClose;
        viewer.OnOpenAnim += Viewer_OnOpenAnim;
    }

    void Viewer_OnOpenAnim(object sender, EventArgs e)
    {
        // Removes every marker while the viewer's open animation plays.
        clearAllLocations();
    }

    void Viewer_OnClose(object sender, EventArgs e)
    {
        // Replays the remembered list so markers removed while the viewer was open are added
        // again.
        RefreshLocations(lastLocations);
    }

    void Viewer_OnOpen(object sender, EventArgs e)
    {
        // Keeps only the marker of the location the viewer is showing.
        clearAllLocationsExcept(viewer.Location.Id);
    }

    void Update()
    {
        // Runs even while the container is hidden, because ForeachLocationContatiner also reaches
        // inactive children.
        refreshScale();

        if (LocationContainer.activeSelf)
        {
            UpdateViewport();
        }

    }

    private GameObject GetPointer()
    {
        // Pooled objects come back inactive, as PutPointer left them.
        if (pointerPool.Count == 0)
        {
            return Instantiate(PointInfoPreFab);
        }
        else
        {
            return pointerPool.Pop();
        }
    }

    Stack<GameObject> pointerPool = new Stack<GameObject>();
    private void PutPointer(GameObject obj)
    {
        obj.SetActive(false);
        pointerPool.Push(obj);
    }

    public void Hide()
    {
        // Viewer first, then markers, then a forced service refresh, and only then the container
        // is deactivated.
        viewer.HideImmediately();
        clearAllLocations();
        LocationsService.Default.RefreshFource();
        LocationContainer.SetActive(false);
    }

    public void GoBack()
    {
        Hide();
        if (OnLocationTypeRevert != null)
        {
            OnLocationTypeRevert(this, null);
        }
    }

    public void Show()
    {
        LocationContainer.SetActive(true);
    }

    /// <summary>
    /// Wraps a UI callback so an exception it throws is logged instead of escaping the event.
    /// </summary>
    public static UnityEngine.Events.UnityAction SafeActionWrap(Action action)
    {
        return () => { try { action(); } catch (Exception e) { Debug.LogError(e); } };
    }

    /// <summary>
    /// The Vector2 leaves z at 0, which Unity reads as zero distance from the camera, so for a
    /// perspective camera this is the camera's own position.
    /// </summary>
    public static Vector3 CameraCenterPos(Camera camera)
    {
        var c = camera;
        var p = c.ViewportToWorldPoint(new Vector2(0.5f, 0.5f));
        return p;
    }

    public static Vector3 PlanetProjectPointOnCameraPlane(Vector3 planetPos, Vector3 cameraPos, Vector3 cameraRight)
    {
        var pp = planetPos;
        var pj = DordeZo.Math3d.ProjectPointOnLine(pp, cameraRight, cameraPos);
        return pj;
    }

    /// <summary>
    /// The result is the straight-line distance between projectPoint and cameraPos; it feeds both
    /// the viewport sent to the service and the marker scale.
    /// </summary>
    public static float PlanetToCameraDistance(Vector3 planetPos, Vector3 cameraPos, Vector3 projectPoint)
    {
        var pp = planetPos;
        var r = Vector3.Distance(projectPoint, cameraPos);
        return r;
    }



    private void UpdateViewport()
    {
        // The viewport is frozen while the viewer is open, so the service is not asked for new
        // locations then.
        if (viewer.IsShow)
        {
            return;
        }

        var planetPos = PlanetObject.transform.position;
        var camera = Camera.main;
        if (camera == null)
        {
            return;
        }

        var cameraPos = CameraCenterPos(camera);
        var cameraRight = camera.transform.right;

        var projectPoint = PlanetProjectPointOnCameraPlane(planetPos, cameraPos, cameraRight);

        var distance = PlanetToCameraDistance(planetPos, cameraPos, projectPoint);

        // Converted into the planet's local space so the point stays meaningful as the planet
        // object moves or rotates.
        var localProjectPoint = PlanetObject.transform.InverseTransformPoint(projectPoint);

        // A new coroutine is started on every frame in which the container is active.
        var routine = LocationsService.Default.SetViewport("moon",
            localProjectPoint,
            distance);
        StartCoroutine(routine);

        this.distance = distance;
    }

    private void clearAllLocations()
    {
        // Keys are copied first because RemoveLocationInfo changes the dictionary; enumerating
        // Keys directly would throw InvalidOperationException.
        var keys = LocationInfos.Keys.ToArray();
        foreach (var key in keys)
        {
            RemoveLocationInfo(key);
        }
    }

    private void clearAllLocationsExcept(string exid)
    {
        var keys = LocationInfos.Keys.ToArray();
        foreach (var key in keys)
        {
            if (key == exid)
            {
                continue;
            }
            RemoveLocationInfo(key);
        }
    }

    private void RefreshLocations(List<LocationView> locations)
    {
        // Lists that arrive while the container is missing or hidden are dropped, not remembered.
        if (LocationContainer == null || !LocationContainer.activeSelf)
        {
            return;
        }

        lastLocations = locations;

        if (viewer.IsShow)
        {
            return;
        }

        // A null list is stored in lastLocations, but it neither adds nor removes markers.
        if (locations == null)
        {
            return;
        }

        // New ids get a marker and known ids are refreshed in place; removal of stale ids follows.
        for (var i = locations.Count - 1; i >= 0; i--)
        {
            LocationView location = locations[i];
            LocationPointer pointer;
            if (!LocationInfos.TryGetValue(location.Id, out pointer))
            {
                AddLocationInfo(location);
                continue;
            }
            else
            {
                pointer.Refresh();
                continue;
            }
        }

        // ToDictionary throws ArgumentException when two locations share an id, and in that case
        // the loop above has already added the first and refreshed it for the second.
        Dictionary<string, LocationView> locationDic = locations.ToDictionary(i => i.Id, i => i);
        string[] locationInfoId = LocationInfos.Keys.ToArray();
        foreach (var id in locationInfoId)
        {
            if (!locationDic.ContainsKey(id))
            {
                RemoveLocationInfo(id);
            }
        }
    }

    float scalePlanet = 1f;
    float lastScale = -1;
    /// <summary>
    /// Zooming the planet down raises scalePlanet and zooming up lowers it. Example: lastScale 1.0
    /// and current 0.98 add 0.2, giving 1.2, which is clamped to 1. Zero readings are ignored, and
    /// the first nonzero reading becomes the baseline. Only the copy is clamped to the range 0.3 to
    /// 1, so after overshooting the accumulator has to drift back before the markers change size.
    /// </summary>
    void refreshScale()
    {
        var currentScale = PlanetManager.Default.GetScale().x;
        if (lastScale == -1 && currentScale != 0)
        {
            lastScale = currentScale;
        }
        if (lastScale != currentScale
            && currentScale != 0)
        {
            scalePlanet += (lastScale - currentScale) * 10;
            lastScale = currentScale;
        }
        float currentScalePlanet = Mathf.Max(scalePlanet, 0.3f);
        currentScalePlanet = Mathf.Min(currentScalePlanet, 1);
        ForeachLocationContatiner((p) =>
        {
            p.transform.localScale = Vector3.one * scale * currentScalePlanet * 1.2f;
        }
        );
    }

    private void AddLocationInfo(LocationView location)
    {
        GameObject point = null;
        int radius = 10;
        // Latitude and longitude go straight into Mathf.Cos and Mathf.Sin, so they are read as
        // radians. Example: latitude 0 and longitude 0 give (10, 0, 0), and latitude π/2 gives (0,
        // 10, 0).
        float x = Mathf.Cos(location.Latitude) * Mathf.Cos(location.Longitude) * radius;
        float y = Mathf.Sin(location.Latitude) * radius;
        float z = Mathf.Sin(location.Longitude) * Mathf.Cos(location.Latitude) * radius;
        Vector3 pos = new Vector3(x, y, z);
        // The marker's forward axis points at the sphere's centre.
        Quaternion rotation = Quaternion.LookRotation(Vector3.zero - pos);

        point = GetPointer();
        // With worldPositionStays false, the position and rotation set below are in container
        // space.
        point.transform.SetParent(LocationContainer.transform, false);
        point.transform.localRotation = rotation;
        point.transform.localPosition = pos;

        var info = point.GetComponent<LocationPointer>();
        info.Location = location;
        // Reassigned on every add because a pooled marker may still hold an earlier handler.
        info.OnClick = OnPointerClick;
        info.Refresh();

        // Add throws on a duplicate id; RefreshLocations calls this only for ids that are not yet
        // present.
        LocationInfos.Add(location.Id, info);

        var fader = point.GetComponent<UIFade>();
        fader.FadeIn(null);
    }

    private void OnPointerClick(LocationPointer pointer)
    {
        if (viewer.IsShow)
        {
            return;
        }

        // Animation locations open through ShowAnimation from the marker's world position; every
        // other type hides the viewer and then shows the location.
        if (CurrentShowType == LocationType.Animation)
        {
            StartCoroutine(viewer.ShowAnimation(pointer.Location, pointer.transform.position));
        }
        else
        {
            StartCoroutine(showView(pointer));
        }
    }

    private IEnumerator showView(LocationPointer pointer)
    {
        yield return viewer.Hide();

        // Waits one frame end between the hide and the show.
        yield return new WaitForEndOfFrame();

        yield return viewer.Show(pointer.Location, pointer.gameObject, null);
    }


    private void RemoveLocationInfo(LocationView location)
    {
        RemoveLocationInfo(location.Id);
    }



    private void RemoveLocationInfo(string locationId)
    {
        // An unknown id throws KeyNotFoundException here. The entry is removed before the fade so
        // the same id can get a new marker while the old one fades out.
        var obj = LocationInfos[locationId];
        LocationInfos.Remove(locationId);

        // Detaching at once takes the marker out of the container's scaling loop.
        obj.transform.SetParent(null);

        var removeFunc = new Action(() =>
        {
            PutPointer(obj.gameObject);
        });


        // An inactive marker is pooled at once without a fade.
        if (!obj.gameObject.activeSelf)
        {
            removeFunc();
            return;
        }

        var fader = obj.GetComponent<UIFade>();
        fader.FadeOut(() =>
        {
            removeFunc();
        });

    }

    private void ForeachLocationContatiner(Action<LocationPointer> func)
    {
        if (LocationContainer == null)
        {
            return;
        }
        // The true argument includes inactive markers.
        var pointers = LocationContainer.GetComponentsInChildren<LocationPointer>(true);
        foreach (var pointer in pointers)
        {
            func(pointer);
        }
    }

    public enum LocationType
    {
        Terrain,
        Spacecraft,
        Animation,
        Model,
        /// <summary>
        /// SwitchLocationPoint has no case for None, so passing it only hides the viewer.
        /// </summary>
        None
    }

    public LocationType CurrentShowType { get; private set; }

    public void SwitchLocationPoint(LocationType lt)
    {
        // The hide coroutine is started but not waited for, so the type change and the forced
        // refresh happen in the same frame.
        StartCoroutine(viewer.Hide());
        switch (lt)
        {
            case LocationType.Terrain:
                SwitchTerrain();
                break;
            case LocationType.Spacecraft:
                SwitchSpacecraft();
                break;
            case LocationType.Animation:
                SwitchAnimation();
                break;
            case LocationType.Model:
                SwitchModel();
                break;
        }
    }

    public void SwitchTerrain()
    {
        // OnPointerClick reads CurrentShowType; the forced refresh follows the type change.
        CurrentShowType = LocationType.Terrain;
        LocationsService.Default.RefreshFource();
    }

    public void SwitchSpacecraft()
    {
        CurrentShowType = LocationType.Spacecraft;
        LocationsService.Default.RefreshFource();
    }

    public void SwitchAnimation()
    {
        CurrentShowType = LocationType.Animation;
        LocationsService.Default.RefreshFource();
    }

    public void SwitchModel()
    {
        CurrentShowType = LocationType.Model;
        LocationsService.Default.RefreshFource();
    }
}
