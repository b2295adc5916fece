/*
 * Links this device to a server-side planet record and runs the AR session that depends on it.
 * SendCurrentMachineCode fetches the planet list using a bearer token and the device ID. If an
 * item comes back, its ID, attachment URL and pose options are kept, and the marker package is
 * looked for at a fixed path under persistent data; a coroutine downloads it when it is missing.
 * Network callbacks only set fields and boolean flags, which Update reads on a later frame, acts
 * on and clears. When no item is linked, a QR scan is started, and its result is posted as a
 * combine request that re-fetches the list on success.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Net;
using System.Collections.Specialized;


public class dimesionCode_marker_manager : MonoBehaviour
{
    private string currentMachineCode = string.Empty;
    public bool machineRegistered = false;
    private WebClient mainWebClient;
    private string StoreAppAccessToken=string.Empty;
    public GameObject Scene_c_downloadmarker_warning_bg_image_Get, Scene_c_downloadmarkererror_warning_bg_image_Get;
    /// <summary>
    /// Set together by the combine callbacks: runingCombine says a result is waiting for Update,
    /// and combineSccessful picks which warning image Update shows.
    /// </summary>
    private bool runingCombine=false,combineSccessful=false;
    private System.Uri getPlanetsList = new System.Uri("http://astro.example/api/my/planets");
    private System.Uri postCombineID = new System.Uri("http://astro.example/api/planet/combine");
    private System.Uri postUnCombineID = new System.Uri("http://astro.example/api/planet/uncombine");
    /// <summary>
    /// Raised by CheckMarkerFromLocal when the package file is missing; the download coroutine is
    /// then started from Update, not from the caller.
    /// </summary>
    private bool GetMarkerFromServerDo=false;
    private string LocalMarkerStoreAddress;
    private bool localMarkerCorrect = false;
    private string GetMarkerID = string.Empty;
    private string GetMarkerURL = string.Empty;
    /// <summary>
    /// Cleared only when the planet-list request fails, and nothing in this class sets it back to
    /// true; while false, GetMachineRegisteredResult starts no QR scan.
    /// </summary>
    private bool internetStateOK = true;
    public GameObject track_do_for_AR_Get;
    private UserPlanetInfoItemsOptionsJsonClass UserPlanetInfoItemsOptionsJsonClassInstance;
    /// <summary>
    /// Raised once pose options are parsed; Update passes
    /// UserPlanetInfoItemsOptionsJsonClassInstance whole to
    /// track_do_script.GetPlanetTransformObjectAR and then clears the flag.
    /// </summary>
    private bool sendTransformValueToTrackDoForARScript=false;
    public GameObject QuadTwoDimesion_Get,ArCamer_Get;

    /// <summary>
    /// One-shot requests consumed by Update: enabled_camera hides the download notice, sets
    /// tracking state 1 and opens the camera; disabled_camera sets state 0 and closes the camera.
    /// </summary>
    private bool enabled_camera=false, disabled_camera=false;
    public GameObject ARManagerObj;
    private ARManager mARManager;

    // Use this for initialization
    void Start()
    {
        // This default client is the one SendScanResultToServerDoCombineUncombine posts with until
        // SendCurrentMachineCode replaces it with a client that carries the auth and device
        // headers.
        mainWebClient = new WebClient();
        LocalMarkerStoreAddress = Application.persistentDataPath+"/moon.zip";
        UserPlanetInfoItemsOptionsJsonClassInstance = new UserPlanetInfoItemsOptionsJsonClass();
        // Reads deviceID from a BaseInfoCollection component, which must be on this same
        // GameObject when Start runs.
        currentMachineCode = GetCurrentMachineCode();
        Scene_c_downloadmarker_warning_bg_image_Get.SetActive(false);
        Scene_c_downloadmarkererror_warning_bg_image_Get.SetActive(false);
        mARManager = ARManagerObj.GetComponent<ARManager>();
    }
    // Update is called once per frame
    void Update()
    {
        // Flags are handled in a fixed order each frame. If a combine succeeds and enabled_camera
        // is also set in the same frame, the success image turned on below is turned off again by
        // the enabled_camera block.
        if (sendTransformValueToTrackDoForARScript) {
            track_do_for_AR_Get.GetComponent<track_do_script>().GetPlanetTransformObjectAR(UserPlanetInfoItemsOptionsJsonClassInstance);
            sendTransformValueToTrackDoForARScript = false;
        }
        if (GetMarkerFromServerDo)
        {
            StartCoroutine(DownLoadMarkerFromServer());
            GetMarkerFromServerDo = false;
        }

        if(runingCombine)
        {
            if(combineSccessful)
            {
                Scene_c_downloadmarker_warning_bg_image_Get.SetActive(true);
            }
            else
            {
                Scene_c_downloadmarkererror_warning_bg_image_Get.SetActive(true);
            }
          runingCombine = false;
        }

        if (enabled_camera) {
            Scene_c_downloadmarker_warning_bg_image_Get.SetActive(false);
            track_do_for_AR_Get.GetComponent<track_do_script>().runingTrackingState = 1;
            ArCamer_Get.GetComponent<CameraManager>().OpenCameraDevice();
            enabled_camera = false;
        }
        if (disabled_camera) {
            track_do_for_AR_Get.GetComponent<track_do_script>().runingTrackingState = 0;
            ArCamer_Get.GetComponent<CameraManager>().CloseCameraDevice();
            disabled_camera = false;
        }
    }
    public string GetCurrentMachineCode()
    {
        var re = this.gameObject.GetComponent<BaseInfoCollection>().deviceID;
        return re;
    }
    /// <summary>
    /// Builds a fresh client with Authorization and mx-device-id headers and requests the planet
    /// list. When several items come back, only the id, attachmentUrl and options of items[0] are
    /// used.
    /// </summary>
    public void SendCurrentMachineCode(string appAccessToken)
    {    
        sendTransformValueToTrackDoForARScript = false;
        StoreAppAccessToken = appAccessToken;
        mainWebClient = new WebClient();
        mainWebClient.Headers.Add("Authorization", "Bearer " + StoreAppAccessToken);
        mainWebClient.Headers.Add("mx-device-id", currentMachineCode);
        mainWebClient.Encoding = Encoding.UTF8;
        mainWebClient.DownloadStringAsync(getPlanetsList);
        mainWebClient.DownloadStringCompleted += (s, e) =>
        {
            // Any transport or HTTP error gives null, which marks the network as down and leaves
            // machineRegistered unchanged.
            string retrunStrings = e.Error == null ? e.Result : null;
          print(retrunStrings);
            if (retrunStrings == null)
            {
                internetStateOK = false;
                print("check net");
                return;
            }
            UserPlanetInfoJsonClass UserPlanetInfoJsonClassInstance = UserPlanetInfoJsonClass.UserPlanetInfoJson(retrunStrings);
            // An empty items array means no planet is linked to this device, so the pose hand-off
            // is cancelled as well.
            if(UserPlanetInfoJsonClassInstance.items.Length==0)
            {
                sendTransformValueToTrackDoForARScript = false;
                machineRegistered = false;
            }
            else
            {
                machineRegistered = true;
                GetMarkerID = UserPlanetInfoJsonClassInstance.items[0].id;
                GetMarkerURL = UserPlanetInfoJsonClassInstance.items[0].attachmentUrl;
                UserPlanetInfoItemsOptionsJsonClassInstance = new UserPlanetInfoItemsOptionsJsonClass();
                // options holds a nested JSON string that JsonUtility parses separately into the
                // android and ios fields; keys it does not contain keep the value 0.
                UserPlanetInfoItemsOptionsJsonClassInstance = UserPlanetInfoItemsOptionsJsonClass.resloveJson(UserPlanetInfoJsonClassInstance.items[0].options);
                print("ball "+UserPlanetInfoJsonClassInstance.items[0].options);
                sendTransformValueToTrackDoForARScript = true;
                // Either starts AR at once because the package file exists, or raises
                // GetMarkerFromServerDo for the next Update.
                CheckMarkerFromLocal();
                print("get" + GetMarkerURL);
            }

            print("current device combined is " + machineRegistered);
        };


    }

    /// <summary>
    /// Three outcomes: unregistered with the network still marked OK starts a QR scan, unregistered
    /// after a failed list request does nothing, and registered re-checks the local package.
    /// </summary>
    public void GetMachineRegisteredResult()
    {
        if (machineRegistered == false)
        {
            if(internetStateOK==true)
            {
                ScanTwoDimesionCode();
            }
            
        }
        else
        {
            //检查本地标识图是否存在
            CheckMarkerFromLocal();

        }

    }
    private void CheckMarkerFromLocal()
    {
        GetMarkerFromServerDo = false;
        // Only the file's existence is checked; a file of any size or content counts as ready.
        System.IO.FileInfo unitypackage = new System.IO.FileInfo(LocalMarkerStoreAddress);
        if (unitypackage.Exists)
        {
            startRuningARDO();
            print("marker is ready");
        }
        else
        {
            //启动下载流程
            print("start download marker");
            GetMarkerFromServerDo = true;
        }
    }

    /// <summary>
    /// Fetches GetMarkerURL, writes the bytes over LocalMarkerStoreAddress, asks ARManager to
    /// reload marker data and then raises enabled_camera. On a download error nothing is written
    /// and no flag is raised, so AR does not start.
    /// </summary>
    IEnumerator DownLoadMarkerFromServer()
    {
        WWW www = new WWW(GetMarkerURL);
        yield return www;
        print("do www from " + GetMarkerURL);
        if (www.isDone)
        {
            if (www.error == null)
            {
                //存储标识文件包
                System.IO.File.WriteAllBytes(LocalMarkerStoreAddress, www.bytes);
                print("download marker finished "+ LocalMarkerStoreAddress);
                mARManager.updateMarkerData();
                startRuningARDO();
            }
        }
    }

    private void ScanTwoDimesionCode()
    {
        print("scan two-dimesionCode and get ID");
        QuadTwoDimesion_Get.SetActive(true);
        //开始扫描
        QuadTwoDimesion_Get.GetComponent<ScanQRCode>().EnableQRScan();
    }
   /// <summary>
   /// Reads the scanner's resultText, stops the scanner, hides its quad, then posts a combine with
   /// that text as the ID, even when the text is empty.
   /// </summary>
   public void GetTwoDimesionCodeValueDo()
    {
        string getScanID = QuadTwoDimesion_Get.GetComponent<ScanQRCode>().resultText;
        QuadTwoDimesion_Get.GetComponent<ScanQRCode>().DisableQRScan();
        QuadTwoDimesion_Get.SetActive(false);
        GetMarkerID = getScanID;
        SendScanResultToServerDoCombineUncombine("combine", GetMarkerID);

    }
    /// <summary>
    /// Only "combine" and "uncombine" send anything; any other method string does nothing. Each
    /// handler unsubscribes itself on its first call, so it runs once per request on the shared
    /// client.
    /// </summary>
    private void SendScanResultToServerDoCombineUncombine(string combineMethod,string getScanID)
    {
        runingCombine = false;
        if (combineMethod == "combine")
        {
            mainWebClient.UploadValuesAsync(postCombineID, "POST", new NameValueCollection()
            {
           {"id",getScanID}
            });
            UploadValuesCompletedEventHandler combineHandler = null;
            combineHandler = (s, e) =>
            {
                ((WebClient)s).UploadValuesCompleted -= combineHandler;
                // A failed request still sets runingCombine, so Update shows the error image.
                if (e.Error != null)
                {
                    runingCombine = true;
                    combineSccessful = false;
                    print("combine ID is error");
                    return;
                }
                string retrunStrings = Encoding.UTF8.GetString(e.Result);
                storeCombineUncombineResultJsonClass getResult = storeCombineUncombineResultJsonClass.getResultJson(retrunStrings);

                // status is compared with the string "200". On success the planet list is fetched
                // again, which loads the options and the marker package for the new link.
                if (getResult.status == "200")
                {
                    runingCombine =true;
                    combineSccessful=true;
                    print("combined ID is " + GetMarkerID);
                    //success result past to ar positon
                    SendCurrentMachineCode(StoreAppAccessToken);
                }
                else
                {
                    runingCombine = true;
                    combineSccessful = false;
                    print("combine ID is error");
                }
            };
            mainWebClient.UploadValuesCompleted += combineHandler;
        }
        if (combineMethod == "uncombine")
        {
            mainWebClient.UploadValuesAsync(postUnCombineID, "POST", new NameValueCollection()
            {
           {"id",getScanID}
            });
            UploadValuesCompletedEventHandler uncombineHandler = null;
            uncombineHandler = (s, e) =>
            {
                ((WebClient)s).UploadValuesCompleted -= uncombineHandler;
                if (e.Error != null)
                {
                    // Uncombine errors are dropped, and a reply is only logged; no flag or field
                    // changes here.
                    return;
                }
                string retrunStrings = Encoding.UTF8.GetString(e.Result);
                storeCombineUncombineResultJsonClass getResult = storeCombineUncombineResultJsonClass.getResultJson(retrunStrings);

                print("uncombineResult "+getResult.status);
            };
            mainWebClient.UploadValuesCompleted += uncombineHandler;
        }

    }

    private void startRuningARDO()
    {
        enabled_camera = true;
        print("runing ar");
    }

    /// <summary>
    /// Sends the uncombine request and, without waiting for its reply, deletes the local package,
    /// marks the device unregistered, asks Update to close the camera and clears ARManager's marker
    /// data.
    /// </summary>
    public void uncombineDo()
    {
        string getScanID =GetMarkerID;
        SendScanResultToServerDoCombineUncombine("uncombine", GetMarkerID);
        System.IO.File.Delete(LocalMarkerStoreAddress);
        machineRegistered = false;

        disabled_camera = true;
        mARManager.removeMarkerData();
        print("uncombined ID is " + GetMarkerID);
    }

    public void startRuningImageARDo() {
        // Tracking state 2 is set and the camera opened directly in this call, while state 1 goes
        // through the enabled_camera flag on the next Update.
        track_do_for_AR_Get.GetComponent<track_do_script>().runingTrackingState = 2;
        ArCamer_Get.GetComponent<CameraManager>().OpenCameraDevice();
    }
    public void stopRuningARDo() {
        disabled_camera = true;
    }
}

/// <summary>
/// Body of a combine or uncombine reply, read with JsonUtility into public fields.
/// </summary>
public class storeCombineUncombineResultJsonClass
{
    public string status;
    public string message;
    public static storeCombineUncombineResultJsonClass getResultJson(string jsonString)
    {
        
        return JsonUtility.FromJson< storeCombineUncombineResultJsonClass>(jsonString);
    }
}

/// <summary>
/// Planet-list reply, parsed with Newtonsoft.Json rather than JsonUtility; only items is read by
/// the manager.
/// </summary>
public class UserPlanetInfoJsonClass
{
    public int total;
    public int start;
    public int limit;
    public int status;
    public string message;
    public UserPlanetInfoItemsJsonClass[] items;

    public static UserPlanetInfoJsonClass UserPlanetInfoJson(string jsonString)
    {
        return Newtonsoft.Json.JsonConvert.DeserializeObject<UserPlanetInfoJsonClass>(jsonString);
    }
}

public class UserPlanetInfoItemsJsonClass
{
    public string id;
    public string idCreateTime;
    public string serialNumber;
    public string planetKey;
    public string activateTime;
    public string accountId;
    public string lastActiveTime;
    //添加标识图连接内容
    public string attachmentUrl;

    /// <summary>
    /// Raw JSON text, parsed later by UserPlanetInfoItemsOptionsJsonClass.resloveJson.
    /// </summary>
    public string options;
}

/// <summary>
/// Two sets of ten floats, one with the android prefix and one with the ios prefix, filled from an
/// item's options string.
/// </summary>
public class UserPlanetInfoItemsOptionsJsonClass
{
    public float androidTx;
    public float androidTy;
    public float androidTz ;
    public float androidRx ;
    public float androidRy ;
    public float androidRz;
    public float androidRw ;
    public float androidSx ;
    public float androidSy ;
    public float androidSz;

    public float iosTx ;
    public float iosTy ;
    public float iosTz ;
    public float iosRx ;
    public float iosRy ;
    public float iosRz ;
    public float iosRw ;
    public float iosSx ;
    public float iosSy ;
    public float iosSz;

    public static UserPlanetInfoItemsOptionsJsonClass resloveJson(string jsonString)
    {

// JSON keys are matched to these public field names.
return        JsonUtility.FromJson<UserPlanetInfoItemsOptionsJsonClass>(jsonString);
    }
}
