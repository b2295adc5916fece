/*
 * Gets a bearer token with a client-credentials POST, uses it to download the moon's location
 * list, and puts one marker per location on a sphere around the moon object, parented to a
 * points-manager transform that can be rotated. The web callbacks only store results and set
 * flags. Update polls those flags each frame, sends the token to the marker manager, builds the
 * markers and plays a warning animation after a failed request. A language refresh destroys the
 * markers, resets rotations, downloads the list again and then reapplies the saved rotation. A
 * chain of helpers picks which markers near the camera-facing point of the sphere to show.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Net;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// Start reads a component from each inspector GameObject without checking it, so all of those
/// fields must be assigned in the scene.
/// </summary>
public class planetsManager_Moon : MonoBehaviour
{

    public GameObject scene_a_mainPlanet_image_1_Get;
    /// <summary>
    /// Frame counter for the splash image, which Update hides only after more than 100 frames and
    /// once the markers have their positions.
    /// </summary>
    private int scene_a_mainPlanet_image_1_displayleastCount;

    //project JSON
    //GetToken HEAD
    private WebClient mainWebClient;
    private Uri getTokenStartUri = new Uri("https://auth.example/connect/token");
    [HideInInspector]
    public string getTokenHeadValue = string.Empty;
    /// <summary>
    /// Raised in the token callback and cleared by Update after it forwards the token, so the call
    /// to the marker manager is made from Update and not from the callback.
    /// </summary>
    private bool GetTokenHeadValueComplete;

    public GameObject dimesionCode_marker_manager_Get;

    /// <summary>
    /// Parsed and filtered location list. Its total sizes and bounds every per-marker array, so the
    /// arrays must be rebuilt whenever this is replaced.
    /// </summary>
    private getPlanetInfoJsonClass MoonPlanetInfoStore;
    /// <summary>
    /// Raised in the download callback. Update then builds the markers from MoonPlanetInfoStore and
    /// clears it.
    /// </summary>
    private bool GetPlanetInfoComplete;
    private Uri getPlanetInfo = new Uri("https://content.example/api/locations/moon");

    //project GameObjects------------
    //planets_MoonObj related parameter
    public GameObject planets_MoonObj_Get;

    //point info parent gameobject/////////for planet rotating
    public GameObject points_manager_Get;
    private Transform points_manager_Get_transform;

    //self position parameter debug
    public GameObject debug_position_UI_control_Get;
    private CurrentPlanetPointInfoClass planetInfoForUI;
    private CurrentPlanetPointInfoClass planetInfoForUITempStore;
    private Transform planets_MoonObj_Get_transform;
    /// <summary>
    /// Local X scale of the moon object, read once in Start. It feeds mainSceneScaleValue and each
    /// marker's scale.
    /// </summary>
    private float planets_MoonObj_Get_localscaleX;

    public GameObject pointInfoObj_Get;
    public GameObject viewCamera_Get;
    /// <summary>
    /// Latitude (x) and longitude (y) in degrees for each marker. This array and the position,
    /// GameObject and scale arrays below all share the index of MoonPlanetInfoStore.items.
    /// </summary>
    private Vector2[] planetsMoonLatiLongi;
    float[] pointInfoPositionX;
    float[] pointInfoPositionY;
    float[] pointInfoPositionZ;
    GameObject[] pointInfo_GameObject;

    Vector3[] pointInfoScales;
    /// <summary>
    /// Set by refreshPointsTransformInfo once the marker world positions are recorded, and cleared
    /// when a language refresh starts.
    /// </summary>
    private bool setlocalpositionfinish;

    //content detect parameters
    float planetCenterToScreenX;
    float planetCenterToscreenY;
    /// <summary>
    /// Point on the marker sphere that faces the camera, computed by
    /// computeClosestPointToScreenOnPlanet and used by pickNeedLocators as the center for its
    /// distance test.
    /// </summary>
    float closestPointToScreenOnPlanetX;
    float closestPointToScreenOnPlanetY;
    float closestPointToScreenOnPlanetZ;
    float planetCenterPositionX;
    float planetCenterPositionY;
    float planetCenterPositionZ;
    float currentRotateValue;

    private float reComputeValue = 0.2f;
    private bool reComputeValuebool = true;
    /// <summary>
    /// Fraction of the sphere radius used as the selection distance. With a moon scale of 6 it
    /// gives 0.7 × 8550 = 5985.
    /// </summary>
    private float displaylocationRange = 0.7f;
    private float NeedLocationValue = 1f;

    /// <summary>
    /// Candidate marker indices from the distance test (temp1) and the ones kept by random sampling
    /// (temp2). pick_pointInfo_GameObject receives the final list.
    /// </summary>
    int[] temp1_pointInfo_GameObject;
    int[] temp2_pointInfo_GameObject;
    int[] pick_pointInfo_GameObject;

    //////////////////////////////////////////////////////////////////////
    //for show information to Moon Image
    int currentClickingPointNumber;

    //scene e---------------
    //for image--------------
    public GameObject scene_e_preview_pointInfo_curvedSurface_UI_Get;
    public GameObject scene_e_preview_pointInfo_curvedSurface_ar_content_locatorPhoto_Get;
    Vector3 scene_e_preview_pointInfo_curvedSurface_UI_Get_pos;
    //for text--------------
    public GameObject scene_e_preview_pointInfo_curvedSurface_ar_content_locatorNameText_Get;
    public GameObject scene_e_preview_pointInfo_curvedSurface_ar_content_contentText_Get;

    public GameObject scene_e_preview_pointInfo_bg_image_Get;
    public GameObject scene_e_preview_pointInfo_smalltexture_image_Get;
    public Text scene_e_preview_pointInfo_title_text_Get;
    public GameObject planetInfo_small_preview_bg_image_Get;
    public Image planetInfo_small_preview_content_image_Get;
    public Text planetInfo_small_preview_content_text_Get;
    public GameObject directLine_image_Get;
    float directLineDegreeTemp;
    float directLineScaleTemp;

    public GameObject track_do_script_Get;
    bool currentTrackjudge;
    private float clickPositionX;
    private float clickPositionY;
    private float clickPositionZ;
    private float clickPointInfoPosX;
    private float clickPointInfoPosY;
    private float clickPointInfoPosZ;
    private float modifyPlanetInfoNeedRotationX;
    private float modifyPlanetInfoNeedRotationY;
    private float modifyPlanetInfoNeedRotationZ;
    /// <summary>
    /// W starts at 1, so before any refresh the saved rotation is the identity quaternion
    /// (0,0,0,1).
    /// </summary>
    private float modifyPlanetInfoNeedRotationW = 1f;

    /// <summary>
    /// Derived in Start from the moon's local X scale; scales both the marker sphere radius and the
    /// marker size.
    /// </summary>
    private float mainSceneScaleValue = 1f;
    private float pointInfoWorldSpacePositionScaleValue = 1f;
    Vector3 planetInfo_small_preview_bg_image_PositionOnScreen_track_basic;
    //for resize database photo
    private int lastTouchPointIndex = -1;

    //animate for planet user touch
    public bool planetsTouchAnimateAddJudge = false;

    //host language
    public GameObject getAstro_LanguageControlOBJ;
    private string currentLanguageChooseValue = string.Empty;

    //back to chapter
    public GameObject scene_c_UI_mainControl_Get;

    //scene b
    public GameObject scene_b_internetCheckWarning_image_Get;
    /// <summary>
    /// Set to false when either request fails. While false, Update plays the warning animation and
    /// sends an empty code every frame, until internetrestart or a successful download sets it back
    /// to true.
    /// </summary>
    private bool internetChecking_judge = true;

    //check platform 
    public GameObject GetCurrentPlatformForPlanetsManager;
    private string platform_judge;

    public GameObject statetext;


    private double costTime = 0;

    // Use this for initialization
    void Start ()
    {
        scene_a_mainPlanet_image_1_Get.SetActive(true);
        scene_a_mainPlanet_image_1_displayleastCount = 0;
        // Read once here; the value is not read again in this class.
        platform_judge = GetCurrentPlatformForPlanetsManager.GetComponent<currentPlatformJudge>().currentPlatformGet;

        currentLanguageChooseValue = getAstro_LanguageControlOBJ.GetComponent<Astro_LanguageControl_main>().currentLanguageChooseValue;

        GetTokenHeadValueComplete = false;
        GetPlanetInfoComplete = false;

        planetInfoForUI = new CurrentPlanetPointInfoClass();
        planetInfoForUITempStore = new CurrentPlanetPointInfoClass();
        // This temp store is what the preview button hands to the scene_c controller.
        planetInfoForUITempStore.touchPointOnOff = true;

        planets_MoonObj_Get_transform = planets_MoonObj_Get.GetComponent<Transform>();
        points_manager_Get_transform = points_manager_Get.GetComponent<Transform>();

        planets_MoonObj_Get_localscaleX = planets_MoonObj_Get.GetComponent<Transform>().localScale.x;
        // Copied once here, but Update reads the live trackjudge value each frame.
        currentTrackjudge = track_do_script_Get.GetComponent<track_do_script>().trackjudge;

        // Example: local X scale 6 gives 6 / 6 × 142.5 = 142.5, and scale 3 gives 71.25.
        mainSceneScaleValue = planets_MoonObj_Get_localscaleX / 6f * 142.5f;

        // Starts the chain: token request, then content download from its callback, then marker
        // creation in Update.
        PostGetTokenStart(getTokenStartUri);

        scene_e_preview_pointInfo_bg_image_Get.SetActive(false);
        scene_e_preview_pointInfo_curvedSurface_UI_Get_pos = new Vector3(0f, 0f, 0f);
        scene_e_preview_pointInfo_curvedSurface_UI_Get.GetComponent<Transform>().localScale = new Vector3(700f,700f,700f);
        scene_e_preview_pointInfo_curvedSurface_UI_Get.GetComponent<Animator>().SetInteger("curvedSurface_UI_animator_judge", 0);

    }




    // Update is called once per frame
    void Update()
    {
        // Once the counter passes 100 it stops rising, and the image is hidden on the first frame
        // when setlocalpositionfinish is also true.
        if (scene_a_mainPlanet_image_1_displayleastCount > 100)
        {
            if (setlocalpositionfinish)
            {
                scene_a_mainPlanet_image_1_Get.SetActive(false);
                scene_a_mainPlanet_image_1_displayleastCount = 0;
            }
        }
        else
        {
            scene_a_mainPlanet_image_1_displayleastCount = scene_a_mainPlanet_image_1_displayleastCount + 1;
        }
        if (!internetChecking_judge)
        {
            scene_b_internetCheckWarning_image_Get.GetComponent<Animator>().SetInteger("scene_b_internetCheckWarning_image_judge", 1);
            dimesionCode_marker_manager_Get.GetComponent<dimesionCode_marker_manager>().SendCurrentMachineCode(string.Empty);
        }

        if (GetTokenHeadValueComplete)
        {
            pushGetTokenHeadValueToDimesionCodeMarkerManage();
            GetTokenHeadValueComplete = false;
        }

        // The markers are created here, in Update, from the data the download callback stored.
        if (GetPlanetInfoComplete)
        {
            planets_Moon_pointInfo_initialize(MoonPlanetInfoStore.total);
            GetPlanetInfoComplete = false;
        }

        // While tracking is off, the curved preview panel is sent back to animator state 0 every
        // frame.
        if (!track_do_script_Get.GetComponent<track_do_script>().trackjudge)
        {
            scene_e_preview_pointInfo_curvedSurface_UI_Get.GetComponent<Animator>().SetInteger("curvedSurface_UI_animator_judge", 0);
        }
    }

    //for scene b internet check
    public void internetrestart()
    {
        // Retries from the token step, which also downloads the content again, and hides the
        // warning animation.
        PostGetTokenStart(getTokenStartUri);
        scene_b_internetCheckWarning_image_Get.GetComponent<Animator>().SetInteger("scene_b_internetCheckWarning_image_judge", 0);
    }

    //token launch
    void PostGetTokenStart(Uri PostGetTokenStartURL)
    {
        // Flags are reset before the request so a stale completion is not forwarded.
        internetChecking_judge = true;
        GetTokenHeadValueComplete = false;
        mainWebClient = new WebClient();
        // Form-encoded POST of a client-credentials grant. The JSON body of the response is parsed
        // by getTokenJsonClass.
        mainWebClient.UploadValuesAsync(PostGetTokenStartURL, "POST", new System.Collections.Specialized.NameValueCollection()
        {
            {"grant_type","client_credentials" },
            {"scope","drarilor.public mxid" },
            {"client_id","YOUR_CLIENT_ID" },
            {"client_secret","YOUR_CLIENT_SECRET" }
        });

        mainWebClient.UploadValuesCompleted += (s, e) =>
            {
            // On failure only the warning flag is set, and the chain stops until internetrestart.
            if (e.Error != null)
            {
                internetChecking_judge = false;
                return;
                }



            var response = System.Text.Encoding.UTF8.GetString(e.Result);
            getTokenJsonClass tokenResult = getTokenJsonClass.getTokenJson(response);

            getTokenHeadValue = tokenResult.access_token;
            // The content download starts here, before GetTokenHeadValueComplete is raised, so
            // forwarding the token and receiving the content can happen in either order.
            GetPlanetInfo(getPlanetInfo, getTokenHeadValue, currentLanguageChooseValue);

            GetTokenHeadValueComplete = true;
            };
    }

    void pushGetTokenHeadValueToDimesionCodeMarkerManage()
    {
        dimesionCode_marker_manager_Get.GetComponent<dimesionCode_marker_manager>().SendCurrentMachineCode(getTokenHeadValue);
    }

    public void changeLanguageRefresh()
    {

        // Passes the current rotation of the points manager, so the rebuilt markers come back with
        // the same orientation.
        refreshGetPlanetInfoWithCurrentLanguage(points_manager_Get_transform.GetComponent<Transform>().rotation.x, points_manager_Get_transform.GetComponent<Transform>().rotation.y, points_manager_Get_transform.GetComponent<Transform>().rotation.z, points_manager_Get_transform.GetComponent<Transform>().rotation.w);
    }

    public void refreshGetPlanetInfoWithCurrentLanguage(float rotationX, float rotationY, float rotationZ, float rotationW)
    {
        setlocalpositionfinish = false;
        // A fresh client for the new download, with its own headers and completion handler.
        mainWebClient = new WebClient();
        // Uses the old total, so the markers are destroyed before MoonPlanetInfoStore is replaced
        // by the new download.
        for (int i = 0; i < MoonPlanetInfoStore.total; i++)
        {

            Destroy(pointInfo_GameObject[i]);

        }

        pointInfoPositionX = new float[0];
        pointInfoPositionY = new float[0];
        pointInfoPositionZ = new float[0];
        pointInfo_GameObject = new GameObject[0];
        planetsMoonLatiLongi = new Vector2[0];
        pointInfoScales = new Vector3[0];

        // Both rotations go back to identity so the new markers are laid out in an unrotated
        // frame. refreshPointsTransformInfo reapplies the saved rotation after they are built.
        planets_MoonObj_Get.transform.rotation = new Quaternion(0f, 0f, 0f, 1f);
        points_manager_Get_transform.transform.rotation = new Quaternion(0f, 0f, 0f, 1f);

        modifyPlanetInfoNeedRotationX = rotationX;
        modifyPlanetInfoNeedRotationY = rotationY;
        modifyPlanetInfoNeedRotationZ = rotationZ;
        modifyPlanetInfoNeedRotationW = rotationW;

        // The language is read again so the Accept-Language header matches the current choice.
        currentLanguageChooseValue = getAstro_LanguageControlOBJ.GetComponent<Astro_LanguageControl_main>().currentLanguageChooseValue;
        GetPlanetInfo(getPlanetInfo, getTokenHeadValue, currentLanguageChooseValue);
    }

    void GetPlanetInfo(Uri GetPlanetInfoUri, string GetTokenString, string languageValue)
    {

        // The token goes in as a Bearer Authorization header, and the language as Accept-Language.
        mainWebClient.Headers.Set("Authorization", "Bearer " + GetTokenString);
        mainWebClient.Headers.Set("Accept-Language", languageValue);
        mainWebClient.Headers.Set("mx-device-id", "e5w4r4r6r6r7efgert6");
        mainWebClient.Encoding = System.Text.Encoding.UTF8;
        mainWebClient.DownloadStringAsync(GetPlanetInfoUri);

        mainWebClient.DownloadStringCompleted += (s, e) =>
            {
                if (e.Error != null)
                {
                    internetChecking_judge = false;
                    return;
                }

                var response = e.Result;
                MoonPlanetInfoStore = new getPlanetInfoJsonClass();
                // Parsing also drops unwanted items and resets total to the remaining count.
                MoonPlanetInfoStore = getPlanetInfoJsonClass.getPlanetInfoJson( response);
                GetPlanetInfoComplete = true;
                internetChecking_judge = true;
            };
    }

    /// <summary>
    /// Lays the markers out on a sphere, facing outward, as inactive children of the points
    /// manager, then rotates the whole set to the saved orientation.
    /// </summary>
    void planets_Moon_pointInfo_initialize(int planetInfoCount)
    {
        pointInfoPositionX = new float[planetInfoCount];
        pointInfoPositionY = new float[planetInfoCount];
        pointInfoPositionZ = new float[planetInfoCount];
        pointInfo_GameObject = new GameObject[planetInfoCount];
        planetsMoonLatiLongi = new Vector2[planetInfoCount];
        pointInfoScales = new Vector3[planetInfoCount];

        // Sphere radius is mainSceneScaleValue × 6 × 10. With moon scale 6 that is 142.5 × 6 × 10
        // = 8550 units from the center.
        pointInfoWorldSpacePositionScaleValue = mainSceneScaleValue * 6f;
        float distanceOnPointInfotoPlanetsMoonCenter = 10f;

        for (int i = 0; i < planetInfoCount; i++)
        {
            planetsMoonLatiLongi[i] = new Vector2(MoonPlanetInfoStore.items[i].latitude, MoonPlanetInfoStore.items[i].longitude);

            // Spherical to Cartesian with degrees converted by π/180: x = r·cos(lat)·cos(lon), y =
            // r·sin(lat), z = r·sin(lon)·cos(lat), each offset by the moon's center. For example,
            // lat 0 and lon 0 give (r,0,0), and lat 90 gives (0,r,0).
            pointInfoPositionX[i] = pointInfoWorldSpacePositionScaleValue * Mathf.Cos(planetsMoonLatiLongi[i].x * 0.017453292f) * Mathf.Cos(planetsMoonLatiLongi[i].y * 0.017453292f) * distanceOnPointInfotoPlanetsMoonCenter + planets_MoonObj_Get_transform.position.x;
            pointInfoPositionY[i] = pointInfoWorldSpacePositionScaleValue * Mathf.Sin(planetsMoonLatiLongi[i].x * 0.017453292f) * distanceOnPointInfotoPlanetsMoonCenter + planets_MoonObj_Get_transform.position.y;
            pointInfoPositionZ[i] = pointInfoWorldSpacePositionScaleValue * Mathf.Sin(planetsMoonLatiLongi[i].y * 0.017453292f) * Mathf.Cos(planetsMoonLatiLongi[i].x * 0.017453292f) * distanceOnPointInfotoPlanetsMoonCenter + planets_MoonObj_Get_transform.position.z;

            // The rotation looks along the direction from center to marker, so each marker faces
            // outward. Parenting to the points manager means rotating that transform moves every
            // marker.
            pointInfo_GameObject[i] = Instantiate(pointInfoObj_Get, new Vector3(pointInfoPositionX[i], pointInfoPositionY[i], pointInfoPositionZ[i]), Quaternion.LookRotation(new Vector3(pointInfoPositionX[i] - planets_MoonObj_Get_transform.position.x, pointInfoPositionY[i] - planets_MoonObj_Get_transform.position.y, pointInfoPositionZ[i] - planets_MoonObj_Get_transform.position.z)), points_manager_Get_transform);
            // With moon scale 6: 0.02 / 142.5 × 65 ≈ 0.00912, and multiplied by the local scale of
            // 6 the marker scale is about 0.0547.
            float pointInfoScaleValue = 0.02f / mainSceneScaleValue * 65;

            pointInfo_GameObject[i].GetComponent<Transform>().localScale = new Vector3(pointInfoScaleValue * planets_MoonObj_Get_localscaleX, pointInfoScaleValue * planets_MoonObj_Get_localscaleX, pointInfoScaleValue * planets_MoonObj_Get_localscaleX);
            pointInfoScales[i] = pointInfo_GameObject[i].GetComponent<Transform>().localScale;
            // Each marker is named after its item id.
            pointInfo_GameObject[i].name = MoonPlanetInfoStore.items[i].id;
            // Markers stay hidden until pickNeedLocators turns on the chosen ones.
            pointInfo_GameObject[i].SetActive(false);
        }
        refreshPointsTransformInfo(modifyPlanetInfoNeedRotationX, modifyPlanetInfoNeedRotationY, modifyPlanetInfoNeedRotationZ, modifyPlanetInfoNeedRotationW);
    }

    public void refreshPointsTransformInfo(float rotationX, float rotationY, float rotationZ, float rotationW)
    {
        // Setting the parent rotation first means the world positions read below already include
        // it, and the distance checks in pickNeedLocators use these rotated positions.
        points_manager_Get_transform.transform.rotation = new Quaternion(rotationX, rotationY, rotationZ, rotationW);
        for (int i = 0; i < MoonPlanetInfoStore.total; i++)
        {
            pointInfoPositionX[i] = pointInfo_GameObject[i].GetComponent<Transform>().position.x;
            pointInfoPositionY[i] = pointInfo_GameObject[i].GetComponent<Transform>().position.y;
            pointInfoPositionZ[i] = pointInfo_GameObject[i].GetComponent<Transform>().position.z;
        }

        setlocalpositionfinish = true;
    }

    /// <summary>
    /// Runs the chain computeNeedLocationForviewfocus, then computeClosestPointToScreenOnPlanet,
    /// then pickNeedLocators. Each step stores fields the next one reads.
    /// </summary>
    void checkLocationAndPickLocators()
    {
        computeNeedLocationForviewfocus();
    }



    //def need location for objects that might appear on the screen on the visiable planet sphere surface.
    void computeNeedLocationForviewfocus()
    {
        Vector3 PlanetCenter = planets_MoonObj_Get.GetComponent<Transform>().position;
        Vector3 PlanetCenterOnScreen = viewCamera_Get.GetComponent<Camera>().WorldToScreenPoint(PlanetCenter);
        planetCenterPositionX = PlanetCenter.x;
        planetCenterPositionY = PlanetCenter.y;
        planetCenterPositionZ = PlanetCenter.z;
        planetCenterToScreenX = PlanetCenterOnScreen.x;
        planetCenterToscreenY = PlanetCenterOnScreen.y;
        computeClosestPointToScreenOnPlanet();
    }

    void computeClosestPointToScreenOnPlanet()
    {
        // Moves from the moon's center toward the camera by localScale.x × 142.5 × 10, the same
        // radius as the marker sphere (scale 6 gives 8550), so the point lies on the sphere.
        Vector3 closestToScreenONPlanet = (viewCamera_Get.GetComponent<Transform>().position - planets_MoonObj_Get.GetComponent<Transform>().position) * (planets_MoonObj_Get.GetComponent<Transform>().localScale.x * 142.5f * 10f) / Vector3.Distance(viewCamera_Get.GetComponent<Transform>().position, planets_MoonObj_Get.GetComponent<Transform>().position) + planets_MoonObj_Get.GetComponent<Transform>().position;
        print("vector " + closestToScreenONPlanet.x + " " + closestToScreenONPlanet.y + " " + closestToScreenONPlanet.z);
        closestPointToScreenOnPlanetX = closestToScreenONPlanet.x;
        closestPointToScreenOnPlanetY = closestToScreenONPlanet.y;
        closestPointToScreenOnPlanetZ = closestToScreenONPlanet.z;

        NeedLocationValue = displaylocationRange * planets_MoonObj_Get.GetComponent<Transform>().localScale.x * 142.5f * 10f;
        pickNeedLocators();
    }

    void pickNeedLocators()
    {
        temp1_pointInfo_GameObject = new int[700];
        temp2_pointInfo_GameObject = new int[100];
        int currentOccupylocationCounter = 0;
        //pick the location's index need to be set reactive and set value
        for (int i = 0; i < MoonPlanetInfoStore.total; i++)
        {
            float tempPointToPointDis = Vector3.Distance(new Vector3(closestPointToScreenOnPlanetX, closestPointToScreenOnPlanetY, closestPointToScreenOnPlanetZ), new Vector3(pointInfoPositionX[i], pointInfoPositionY[i], pointInfoPositionZ[i]));
            // Markers within NeedLocationValue of the camera-facing point become candidates, and
            // all others are hidden.
            if (tempPointToPointDis <= NeedLocationValue)
            {
                temp1_pointInfo_GameObject[currentOccupylocationCounter] = i;
                currentOccupylocationCounter = currentOccupylocationCounter + 1;
            }
            else
            {
                pointInfo_GameObject[i].SetActive(false);
            }
        }


        //re assigne locationLocatorsNumber and position from next stage
        if (currentOccupylocationCounter > 20)
        {
            int ultraTempcurrentOccupylocationCounter = 0;

            for (int i = 0; i < currentOccupylocationCounter; i++)
            {
                float randNumber = UnityEngine.Random.value;
                if (randNumber < (20f / currentOccupylocationCounter))
                {
                    temp2_pointInfo_GameObject[ultraTempcurrentOccupylocationCounter] = temp1_pointInfo_GameObject[i];
                    ultraTempcurrentOccupylocationCounter = ultraTempcurrentOccupylocationCounter + 1;

                }
                else
                {
                    pointInfo_GameObject[temp1_pointInfo_GameObject[i]].SetActive(false);
                }
            }
            pick_pointInfo_GameObject = new int[ultraTempcurrentOccupylocationCounter];
            for (int i = 0; i < ultraTempcurrentOccupylocationCounter; i++)
            {
                pick_pointInfo_GameObject[i] = temp2_pointInfo_GameObject[i];
                pointInfo_GameObject[pick_pointInfo_GameObject[i]].SetActive(true);

            }
        }
        else
        {
            // With 20 or fewer candidates, every one is shown.
            pick_pointInfo_GameObject = new int[currentOccupylocationCounter];
            for (int i = 0; i < currentOccupylocationCounter; i++)
            {
                pick_pointInfo_GameObject[i] = temp1_pointInfo_GameObject[i];
                pointInfo_GameObject[pick_pointInfo_GameObject[i]].SetActive(true);

            }
        }
    }


    //def need location for rotating the planet for the best effect
    void computePlanetRotateDegree()
    {
        // Ratio of the on-screen distance between the planet center and the camera-facing point to
        // the screen width. For example, 270 px on a 1080 px wide screen gives 0.25.
        Vector3 PlanetCenterOnScreen = viewCamera_Get.GetComponent<Camera>().WorldToScreenPoint(new Vector3(planetCenterPositionX, planetCenterPositionY, planetCenterPositionZ));
        Vector3 ClosestPointOnScreen = viewCamera_Get.GetComponent<Camera>().WorldToScreenPoint(new Vector3(closestPointToScreenOnPlanetX, closestPointToScreenOnPlanetY, closestPointToScreenOnPlanetZ));
        float planetRotateDegreetemp = Vector2.Distance(new Vector2(PlanetCenterOnScreen.x, PlanetCenterOnScreen.y), new Vector2(ClosestPointOnScreen.x, ClosestPointOnScreen.y));
        currentRotateValue = planetRotateDegreetemp / Screen.width;
    }




    //scene e actions
    //pic
    //updating for points information pages
    Sprite DefaultLocationImage;
    UnityEngine.Texture DefaultLocationImageTexture;
    DordeZo.Model.Work<Texture2D> DownloadingTask;
    /// <summary>
    /// Shows the chosen location's thumbnail on the curved preview, using a default texture while
    /// an uncached image loads.
    /// </summary>
    void planets_Moon_pointInfo_previewImage_initialize(int currentLocationNumber)
    {
        // Any earlier download that has not finished is cancelled before the new one starts.
        if (DownloadingTask != null && !DownloadingTask.IsFinished)
        {
            DownloadingTask.Cancel();
        }

        // The default thumbnail is loaded from Resources once and kept in these fields for later
        // calls.
        if (DefaultLocationImage == null)
        {
            var loadedFile = Resources.Load("moon_thumbnail");
            var loadedTexture2d = loadedFile as Texture2D;
            DefaultLocationImage = Sprite.Create(loadedTexture2d, new Rect(0, 0, loadedTexture2d.width, loadedTexture2d.height), new Vector2(0.5f, 0.5f), 100.0f);
            DefaultLocationImageTexture = loadedTexture2d;
        }

        double startTime = Time.time;
        print("start down image " + currentLocationNumber);
        var imageUrl = MoonPlanetInfoStore.items[currentLocationNumber].thumbnail;
        // With no URL the method returns and the current texture stays in place.
        if (string.IsNullOrEmpty(imageUrl))
        {
            return;
        }

        var imageService = DordeZo.IoC.Get<DordeZo.Services.ImageService>();

        // The default texture goes up only when the image is not cached, so a cached image
        // replaces the old one directly.
        if (!imageService.HasCacheFor(imageUrl))
        {
            scene_e_preview_pointInfo_curvedSurface_ar_content_locatorPhoto_Get.GetComponent<MeshRenderer>().material.mainTexture = DefaultLocationImageTexture;
        }

        DownloadingTask = imageService.GetTextureFrom(imageUrl);

        DownloadingTask.EndWith((it) =>
        {
            // On error the default or previous texture stays.
            if (it.HasError)
            {
                return;
            }

            Sprite currentImage = Sprite.Create(it.Item, new Rect(0, 0, it.Item.width, it.Item.height), new Vector2(0.5f, 0.5f), 100.0f);

            startTime = Time.time - startTime;
            print("got it" + imageUrl + " "  + currentLocationNumber + " load at " + startTime);
            scene_e_preview_pointInfo_curvedSurface_ar_content_locatorPhoto_Get.GetComponent<MeshRenderer>().material.mainTexture = it.Item;
            // Run after the texture swap so assets no longer referenced can be released.
            Resources.UnloadUnusedAssets();
        });
    }

    public void GetTheClickPointID()
    {
    }

    public void planetInfo_small_preview_button_do_openPlanetInfoUniWebView()
    {
        // Hands the temp store to the scene_c controller, which opens the web view module for it.
        scene_c_UI_mainControl_Get.GetComponent<scene_c_mainControl>().scene_e_choose_open_pointInfo_uniWebViewModuleOpen(planetInfoForUITempStore);
    }

    public string getAppAccessToken()
    {
        // Empty until the first token response arrives.
        return this.getTokenHeadValue;
    }

    public void scene_e_preview_pointInfo_goback_image_button_do()
    {
        // State 0 is the same closed state that Start and Update set.
        scene_e_preview_pointInfo_curvedSurface_UI_Get.GetComponent<Animator>().SetInteger("curvedSurface_UI_animator_judge", 0);
    }
}

//this class is to store the planet information
//use the class as a container for the data transfer as json format
//----------------------------------

//GetToken JSON class define
[Serializable]
public class getTokenJsonClass
{
    /// <summary>
    /// The field names match the keys of the token response, which JsonUtility fills by name.
    /// </summary>
    public string access_token;
    public int expires_in;
    public string token_type;

    public static getTokenJsonClass getTokenJson(string jsonString)
    {
        return JsonUtility.FromJson<getTokenJsonClass>(jsonString);
    }

}

[Serializable]
public class CurrentPlanetPointInfoClass
{
    public bool touchPointOnOff;
    public getPlanetInfoItemsJsonClass items;
}

[Serializable]
public class getPlanetInfoJsonClass
{
    /// <summary>
    /// Overwritten by getPlanetInfoJson with the count after filtering, so it always matches
    /// items.Length.
    /// </summary>
    public int total;
    public int start;
    public int limit;
    public int status;
    public string message;
    public getPlanetInfoItemsJsonClass[] items;

    public static getPlanetInfoJsonClass getPlanetInfoJson(string jsonString)
    {
        getPlanetInfoJsonClass target = JsonConvert.DeserializeObject<getPlanetInfoJsonClass>(jsonString);
        // Keeps only items with a non-empty thumbnail, featureType "AA", and no ".gif" anywhere in
        // the thumbnail URL.
        target.items = target.items.Where(i => !string.IsNullOrEmpty(i.thumbnail) && i.featureType=="AA" && i.thumbnail.IndexOf(".gif") < 0).ToArray();
        target.total = target.items.Length;
        return target;
    }
}

[Serializable]
public class getPlanetInfoItemsJsonClass
{
    //get value from planets call
    public string name;
    public string[] locales;
    public string infoViewUrl;
    public string id;
    /// <summary>
    /// Latitude and longitude are in degrees; the marker layout converts them with π/180.
    /// </summary>
    public float latitude;
    public float longitude;
    public string thumbnail;
    public float diameter;
    public int level;
    public string createTime;
    public string featureType; // "AA": Augmenrted annotation type, "PV": Photo viewer type, "VC": Video content type 
    
}
