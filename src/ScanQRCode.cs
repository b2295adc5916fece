/*
 * Shows the camera feed on this object's material and reads QR codes from it once a second.
 * EnableQRScan starts the camera and the repeating Scan and hides the Canvas found in Start, and
 * DisableQRScan undoes all three. A decoded text is cut down to the word after id= and then handed
 * on by calling the marker manager component.
 */
using UnityEngine;
using UnityEngine.UI;

using ZXing;
using ZXing.QrCode;
using System.Runtime.InteropServices;
using UnityEngine.SocialPlatforms;
using System.Threading;
using System.Text.RegularExpressions;


public class ScanQRCode : MonoBehaviour
{
    private WebCamTexture webCamTexture;
    private Material quadMat;
    public bool statusQRScan;
    public GameObject dimesionCode_marker_manager_Get;
    private Canvas canvasObject;
    public string resultText = string.Empty;


    int camera_culling_mask = 268435455;
    // Use this for initialization


    private void Start()
    {
        canvasObject = GameObject.Find("Canvas").GetComponent<Canvas>();
        var minDim = 512;
        // Halves the screen size once, then keeps halving while both sides exceed 512. For
        // example, 1920×1080 gives 960×540 and then 480×270, and that size is requested from the
        // camera.
        var scnWidth = Screen.width >> 1;
        var scnHeight = Screen.height >> 1;
        while (scnWidth > minDim && scnHeight > minDim)
        {
            scnWidth >>= 1;
            scnHeight >>= 1;
        }
        webCamTexture = new WebCamTexture(scnWidth, scnHeight);

        var devs = WebCamTexture.devices;
        // The first camera in the device list is used.
        webCamTexture.deviceName = devs[0].name;

        quadMat = GetComponent<Renderer>().material;
        quadMat.mainTexture = webCamTexture;
        quadMat.SetVector("_UWebCam", new Vector4(0, -1, 1, 0));
        quadMat.SetVector("_VWebCam", new Vector4(1, 0, 0, 0));

        EnableQRScan();
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void EnableQRScan()
    {
        webCamTexture.Play();
        InvokeRepeating("Scan", 1, 1);
        statusQRScan = true;
        canvasObject.enabled = false;
    }

    public void DisableQRScan()
    {
        webCamTexture.Stop();
        CancelInvoke("Scan");
        statusQRScan = false;
        canvasObject.enabled = true;

    }

    void Scan()
    {
        if (webCamTexture != null && webCamTexture.width > 100)
        {
            resultText = Decode(webCamTexture.GetPixels32(), webCamTexture.width, webCamTexture.height);


            if (resultText != null)
            {
                // Group 2 is the run of word characters after the last id=, because the first
                // group is greedy. For a text ending "?id=ab12&x=1" it gives "ab12". With no match
                // it gives an empty string, which is still stored and handed on.
                Regex regex = new Regex(@"(.*)?id=(\w+)");
                Match match = regex.Match(resultText);
                resultText = match.Groups[2].Value;

                dimesionCode_marker_manager_Get.GetComponent<dimesionCode_marker_manager>().GetTwoDimesionCodeValueDo();
            }
        }
    }

    public string Decode(Color32[] colors, int width, int height)
    {
        var reader = new BarcodeReader();

        // Decoding runs on the calling thread and returns the code's text, or null when the frame
        // shows no code.
        Result data = reader.Decode(colors, width, height);
        return data != null ? data.Text : null;
    }
}
