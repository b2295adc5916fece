/*
 * Drives the earth notebook scene. A state machine switches between earth, model and hide states
 * in response to touch and landmark clicks. Once LocationsService finishes, initLocations places a
 * pooled Landmark for each earth location that has a Meta attachment on a sphere around the
 * planet, together with one line from the centre per landmark. Each frame, UpdateLandmark fades in
 * landmarks on the camera-facing side and fades out the rest, and pushes line alpha changes to the
 * FastLineRenderer once per frame through the lineDirty flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DigitalRuby.FastLineRenderer;
using Notebook.Earth;
using DordeZo.FSM;
using DordeZo.Model;
using DordeZo.Services;
using UnityEngine;
using UnityEngine.UI;

public class EarthNotebookManager : MonoBehaviour {
    public static EarthNotebookManager Default;

    /// <summary>
    /// The landmarks, the renderer lines and locationViewList share one index, because all three
    /// are filled in the same loop in initLocations.
    /// </summary>
    private List<Landmark> landmarks = new List<Landmark>();
    /// <summary>
    /// Indices of landmarks that are currently faded out; UpdateLandmark checks this list so it
    /// starts a fade only when the state changes.
    /// </summary>
    private List<int> hideIndex = new List<int>();
    private List<LocationView> locationViewList = new List<LocationView>();

    public float BaseDistance = 4.0f;

    private NotebookPlanetRotation planet;
    private EarthNotebook_scene_animControl ctrl;
    public Material lineRenderMaterial;
    private FastLineRenderer lineRender;
    private bool lineDirty;
    private GameObject container;
    private UILocationViewMask maskUI;

    private bool isLocationPointerSuccess;
    private bool isLocationPointerShowing;

    /// <summary>
    /// Example: with distance 40000, BaseDistance 4 and a field of view of 65, the scale is 40000 /
    /// 40000 × 65 / 65 = 1. Without a main camera, the field of view factor is skipped.
    /// </summary>
    private float scale {
        get {
            var scale = distance / (BaseDistance * 10000);
            var cam = Camera.main;
            if (cam != null) {
                scale *= cam.fieldOfView / 65;
            }
            return scale;
        }
    }

    /// <summary>
    /// Refreshed each frame by updateDistance from the planet's projection relative to the camera.
    /// </summary>
    private float distance;

    private bool isBack;

    private StateDispatcher fsm = new StateDispatcher();
    public StateDispatcher Fsm {
        get {
            return fsm;
        }
    }

    public bool ShowState { get; set; }

    public LocationView CurrentLocation { get; set; }

    private void Awake() {
        Default = this;

        // Finds the rotation and animation components among the children and subscribes to their
        // events. Closing the mask UI switches to the model-hide state.
        this.planet = GetComponentInChildren<NotebookPlanetRotation>();
        this.ctrl = GetComponentInChildren<EarthNotebook_scene_animControl>();
        lineRender = GetComponentInChildren<FastLineRenderer>();
        lineRender.Material = lineRenderMaterial;

        this.planet.SpeedUpdateEvent += SpeedUpdateEvent;
        this.planet.TouchStateEvent += TouchStateEvent;
        this.planet.CheckOnRotate += CheckOnRotate;

        planet.IsOnScene = true;

        maskUI = new UILocationViewMask();
        maskUI.OnClose = () => {
            Fsm.ChangeState(new StateModelHide(planet, ctrl));
        };

        initContainer();
    }

    /// <summary>
    /// Tells the planet rotation whether the basic earth rotation animation is currently running.
    /// </summary>
    private bool CheckOnRotate() {
        return ctrl.Earth_basic_rotateRun;
    }

    private void TouchStateEvent() {
        Fsm.ChangeState(new StateEarthHold(planet, Camera.main));
    }

    private void SpeedUpdateEvent(float speed) {
        ctrl.notebook_scene_aniPlaySpeed = speed;
    }

    /// <summary>
    /// Opens the model view when a location is already selected; otherwise it shows the plain
    /// earth.
    /// </summary>
    public void Show() {
        if (CurrentLocation != null) {
            Fsm.ChangeState(new StateModelShow(planet, ctrl, CurrentLocation, true));
        }
        else {
            Fsm.ChangeState(new StateEarthShow(ctrl, planet));
        }
    }

    public void Hide() {
        Fsm.ChangeState(new StateAllHide(ctrl, planet));
    }

    /// <summary>
    /// Location points become usable only after initLocations sets isLocationPointerSuccess, which
    /// happens some frames later.
    /// </summary>
    public void Enter() {
        this.isBack = false;
        this.isLocationPointerSuccess = false;
        this.StartCoroutine(initLocations());
    }

    public void Back() {
        this.isBack = true;
        this.destoryLocations();
        var terrain = GameObject.Find("EarthTerrain");
        if (terrain != null) {
            terrain.SetActive(false);
        }
    }

    /// <summary>
    /// The distance is updated before the state machine runs, so states see the current frame's
    /// value.
    /// </summary>
    private void Update() {
        this.updateDistance();
        Fsm.Run();
        UpdateLandmark();
    }

    private void updateDistance() {
        var planetPos = this.planet.transform.position;
        var cam = Camera.main;
        if (cam == null) {
            return;
        }
        var screenCenterPos = LocationManager.CameraCenterPos(cam);
        var refVector = cam.transform.right;
        var projectedPlanetPos = LocationManager.PlanetProjectPointOnCameraPlane(planetPos, screenCenterPos, refVector);
        var distance = LocationManager.PlanetToCameraDistance(planetPos, screenCenterPos, projectedPlanetPos);
        this.distance = distance;
    }
    
    private void initContainer() {
        // A world-space parent for the landmarks that is attached to the planet, so the landmarks
        // rotate with it.
        this.container = new GameObject("LocationPointContainer_NB");
        this.container.AddComponent<RectTransform>();
        this.container.AddComponent<Canvas>();
        this.container.AddComponent<CanvasScaler>();
        this.container.AddComponent<GraphicRaycaster>();

        this.container.transform.SetParent(this.planet.transform);
        this.container.transform.localPosition = Vector3.zero;
        this.container.transform.localRotation = Quaternion.Euler(0,-7.307f,0);
        this.container.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// The line index equals the landmark index. The dirty flag defers Apply to UpdateLandmark, so
    /// many fades in one frame cost a single Apply.
    /// </summary>
    private void lineAlphaUpdate(int index, float alpha) {
        FastLineRenderHelper.ChangeColor(this.lineRender, index, new Color(1,1,1, alpha));
        lineDirty = true;
    }

    /// <summary>
    /// Coroutine that waits until LocationsService reports Finished before reading the earth
    /// locations.
    /// </summary>
    private IEnumerator initLocations() {
        yield return new WaitUntil(()=> LocationsService.Default.LocationState == ServiceState.Finished);
        var locations = LocationsService.Default.AllLocations["earth"];

        this.locationViewList = locations
            .Where(i => i.Attachments.Exists(a => a.UrlType == LocationView.DetailType.Meta))
            .ToList();

        // Returns the previous landmarks to the Landmark pool so that repeated Enter calls do not
        // pile up objects.
        for (var i = 0; i < landmarks.Count; i++) {
            var landmark = landmarks[i];
            Landmark.Put(landmark);
        }
        landmarks.Clear();

        lineRender.Reset();
        lineRender.ScreenRadiusMultiplier = 1000f;

        var index = 0;
        locationViewList.ForEach(location => {
            // Copies the counter so each click handler and line keeps its own index.
            var currentIndex = index;
            var distance = 13f;
            // Spherical to Cartesian at radius 13, with Mathf taking the angles in radians; for
            // example, latitude 0 and longitude 0 give (13, 0, 0).
            var x = Mathf.Cos(location.Latitude) * Mathf.Cos(location.Longitude) * distance;
            var y = Mathf.Sin(location.Latitude) * distance;
            var z = Mathf.Sin(location.Longitude) * Mathf.Cos(location.Latitude) * distance;
            var localPos = new Vector3(x, y, z);

            var data = new Landmark.Data {
                Name = location.Name,
                LocalPosition = localPos,
                Parent = container.transform,
                Index = currentIndex,
                ClickEvent = OnLandmarkClick
            };
            var landmark = Landmark.Take(data);
            // Stays hidden until ShowLandmark fades it in.
            landmark.gameObject.SetActive(false);
            landmarks.Add(landmark);

            var planetPos = Vector3.zero;
            // The line ends at the landmark's offset from the planet, and starts at the origin.
            var car = landmark.transform.position - planet.transform.position;
            var prop = new FastLineRendererProperties {
                Start = planetPos,
                End = car,
                Color = Color.clear,
                Radius = 0.05f
            };
            lineRender.AddLine(prop, false, false);

            index++;
        });
        lineRender.Apply();
        lineDirty = true;

        isLocationPointerSuccess = true;
    }

    private void destoryLocations() {
        locationViewList.Clear();
    }
    
    /// <summary>
    /// Does nothing before the locations are built or while the points are already showing.
    /// </summary>
    public void ShowLocationPoint() {
        if (!isLocationPointerSuccess) {
            return;
        }
        if (isLocationPointerShowing) {
            return;
        }
        ShowLandmark();
        isLocationPointerShowing = true;
    }

    public void HideLocationPoint() {
        if (!isLocationPointerSuccess) {
            return;
        }
        if (!isLocationPointerShowing) {
            return;
        }
        HideLandmark();
        isLocationPointerShowing = false;
    }

    public void ShowModelMaskUI(LocationView location) {
        fillTextContent(location);
        // Appending the current time gives the page a different name on each call.
        TTUIPage.ShowPage(maskUI.name + System.DateTime.Now, maskUI);
    }

    public void CloseModelMaskUI() {
        TTUIPage.ClosePage(maskUI);
    }

    private void fillTextContent(LocationView location) {
        var attachments = location.Attachments;
        var textAttach = attachments.Find(i => i.UrlType == LocationView.DetailType.Text);
        if (textAttach == null) {
            maskUI.strTitle = location.Name;
            maskUI.strContent = string.Empty;
            return;
        }

        // Uses the location name when the text attachment has no title.
        if (string.IsNullOrEmpty(textAttach.Title)) {
            // This writes into the shared attachment, so later calls find the title already
            // filled.
            textAttach.Title = location.Name;
        }
        maskUI.strTitle = textAttach.Title;
        maskUI.strContent = textAttach.Content;
    }

    /// <summary>
    /// Pairs a landmark index with the dot product used to order the landmarks for drawing.
    /// </summary>
    private struct LandmarkSortItem {
        public int Index;
        public float DotAngle;
    }
    /// <summary>
    /// Clears hideIndex and fades every landmark in, with each fade step updating its line's alpha.
    /// </summary>
    private void ShowLandmark() {
        hideIndex.Clear();
        for (int i = 0; i < landmarks.Count; i++) {
            var landmark = landmarks[i];
            landmark.FadeIn((l,f) => {
                lineAlphaUpdate(l.Index, f);
            });
        }
        lineDirty = true;
    }
    
    /// <summary>
    /// Fades out every landmark except the optional one with the matching index, and records each
    /// faded index in hideIndex.
    /// </summary>
    private void HideLandmark(Landmark except = null) {
        for (int i = 0; i < landmarks.Count; i++) {
            var lineIndex = i;
            var landmark = landmarks[lineIndex];

            if (except != null && except.Index == lineIndex) {
                continue;
            }

            landmark.FadeOut(null, (l,f) => {
                lineAlphaUpdate(l.Index, f);
            });
            hideIndex.Add(lineIndex);
        }
        if (except != null) {
            landmarks.Add(except);
        }
    }
    
    /// <summary>
    /// Runs the visibility and ordering pass only while points are showing, but applies pending
    /// line changes every frame.
    /// </summary>
    private void UpdateLandmark() {
        if (isLocationPointerShowing) {
            var forward = Camera.main.transform.forward;
            var center = this.transform.position;

            var angles = new List<LandmarkSortItem>();
            for (int i = 0; i < landmarks.Count; i++) {
                int lineIndex = i;
                var landmark = landmarks[lineIndex];
                
                // hide or show
                var pointDir = landmark.transform.position;
                var dir = (pointDir - center).normalized;
                // dir points from the scene centre to the landmark. A negative dot product with
                // the camera's forward vector means the landmark is on the side facing the camera.
                var dotAngle = Vector3.Dot(forward, dir);

                angles.Add(new LandmarkSortItem {
                    Index = lineIndex,
                    DotAngle =dotAngle
                });
                bool noView = dotAngle < 0;
                bool isHide = hideIndex.Exists(o => o == lineIndex);
                // Landmarks on the far side fade out once, and landmarks on the near side that
                // were hidden fade back in; a landmark already in the right state is left alone.
                if (!noView && !isHide) {
                    landmarks[lineIndex].FadeOut(null, (l,f) => {
                        lineAlphaUpdate(l.Index, f);
                    });
                    hideIndex.Add(lineIndex);
                }
                else if ( noView ) {
                    if (isHide) {
                        landmarks[lineIndex].FadeIn((l, f) => {
                            lineAlphaUpdate(l.Index, f);
                        });
                        hideIndex.Remove(lineIndex);
                    }
                }
            }
            // Sorts by descending dot product, so the farthest landmark gets sibling index 0 and
            // is drawn first, and nearer landmarks draw over it.
            angles.Sort((i, j) => {
                return -i.DotAngle.CompareTo(j.DotAngle);
            });
            for (int i = 0; i < angles.Count; i++) {
                var index = angles[i].Index;
                var landmark = landmarks[index];
                landmark.transform.SetSiblingIndex(i);
            }
        }

        if (lineDirty) {
            lineRender.Apply();
            lineDirty = false;
        }
    }

    /// <summary>
    /// The index comes from initLocations and selects the matching entry in locationViewList.
    /// </summary>
    private void OnLandmarkClick(int index) {
        var location = locationViewList[index];
        Fsm.ChangeState(new StateModelShow(planet, ctrl, location, false));
    }
}
