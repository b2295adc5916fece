/*
 * Shows a live camera feed in a RawImage and reads QR or barcode text from it. On its first frame,
 * Update creates a camera from the first listed device and calls Begin, which starts it and runs
 * Scan every half second. Update then waits for real frame sizes, binds the feed to the image, and
 * keeps its rotation, aspect ratio and vertical flip in step with the camera. Scan decodes a
 * square taken from the frame centre and writes the text to Result. End stops the camera, and
 * Update creates no new one until Begin runs again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using ZXing;

public class QRScanner : MonoBehaviour
{
    private RawImage image;
    private Texture imageDefaultTexure;
    private RectTransform imageParent;
    private AspectRatioFitter imageFitter;

    bool cameraInit;
    /// <summary>
    /// Set by End and cleared by Begin; while it is set and no camera exists, Update returns at
    /// once.
    /// </summary>
    bool ended;
    WebCamTexture webCamTexture;
    private BarcodeReader reader;
    /// <summary>
    /// Holds the text from the last scan, and is set to an empty string whenever a scan finds no
    /// code.
    /// </summary>
    public ReactiveProperty<string> Result = new ReactiveProperty<string>(string.Empty);
    Texture2D temp;
    int BlockWidth = 350;
    int BlockHeight = 350;
    Vector3 rotationVector = new Vector3(0f, 0f, 0f);
    Rect defaultRect = new Rect(0f, 0f, 1f, 1f);
    /// <summary>
    /// Starting at y = 1 with height -1 draws the texture upside down; this is used when the camera
    /// reports a vertically mirrored feed.
    /// </summary>
    Rect fixedRect = new Rect(0f, 1f, 1f, -1f);

    public void Begin()
    {
        ended = false;
        // With no camera yet, Begin only clears the ended flag, and the next Update creates and
        // starts a camera.
        if (webCamTexture != null)
        {
            webCamTexture.Play();
            InvokeRepeating("Scan", 0.000f, 0.5f);
        }
    }

    public void End()
    {
        if (webCamTexture == null)
        {
            return;
        }

        // Releases the camera; Update does not create a new one until Begin is called again.
        ended = true;
        webCamTexture.Stop();
        webCamTexture = null;

        CancelInvoke("Scan");

        image.texture = imageDefaultTexure;
        image.material.mainTexture = imageDefaultTexure;
        image.color = Color.black;

        cameraInit = false;
    }

    private void Start()
    {
        image = gameObject.GetComponent<RawImage>();
        imageDefaultTexure = image.material.mainTexture;
        imageParent = gameObject.GetComponent<RectTransform>();
        imageFitter = gameObject.GetComponent<AspectRatioFitter>();
        reader = new BarcodeReader();
    }

    private void Update()
    {
        if (webCamTexture == null)
        {
            if (ended)
            {
                return;
            }

            // This only requests 1000 by 1000; the camera may deliver another size, so later code
            // reads width and height from the texture.
            int bakRes = 1000;
            String camName = "";

            var device = WebCamTexture.devices;
            camName = device[0].name;

            webCamTexture = new WebCamTexture(camName, bakRes, bakRes);  //camera resolution
            Begin();
        }

        // The texture reports a small placeholder size until the first frame arrives, so below 100
        // pixels nothing is bound or scanned.
        if (webCamTexture.width < 100)
        {
            UnityEngine.Debug.Log("Still waiting another frame for correct info...");
            return;
        }

        if (!cameraInit)
        {
            cameraInit = true;

            image.texture = webCamTexture;
            image.material.mainTexture = webCamTexture;
            image.color = UnityEngine.Color.white;
        }

        // Negating the reported angle turns the image back upright; a feed reported at 90 degrees
        // is rotated by -90 about z.
        rotationVector.z = -webCamTexture.videoRotationAngle;

        image.rectTransform.localEulerAngles = rotationVector;

        var cameraRatio = (float)webCamTexture.width / webCamTexture.height;

        imageFitter.aspectRatio = cameraRatio;

        image.uvRect = webCamTexture.videoVerticallyMirrored ? fixedRect : defaultRect;
    }

    private void Scan()
    {
        if (webCamTexture != null && webCamTexture.width > 100)
        {
            //設置每次均從中心點来解码
            int camWidth = webCamTexture.width;
            int camHeight = webCamTexture.height;
            int center_x = camWidth / 2;
            int center_y = camHeight / 2;
            // For a 640 by 480 frame, x = 320 - 175 = 145 and y = 240 - 175 = 65, which gives a
            // 350 pixel square at the centre.
            int x = center_x - BlockWidth / 2;
            int y = center_y - BlockHeight / 2;

            // If the frame is smaller than the block, the block starts at the edge and takes the
            // full frame size, and the field keeps that size for later scans.
            if (x < 0)
            {
                x = 0;
                BlockWidth = camWidth;
            }

            if (y < 0)
            {
                y = 0;
                BlockHeight = camHeight;
            }

            var color = webCamTexture.GetPixels(x, y, BlockWidth, BlockHeight);

            // The decode buffer is created once, at the block size of the first scan.
            if (temp == null)
            {
                temp = new Texture2D(BlockWidth, BlockHeight);
            }

            temp.SetPixels(color);
            temp.Apply();

            try
            {
                if (color == null)
                {
                    print("No colors");
                }
                else
                {
                    // An exception thrown while decoding is caught below and printed, and Result
                    // keeps its previous value.
                    var result = reader.Decode(temp.GetPixels32(), BlockWidth, BlockHeight);
                    string text = string.Empty;
                    if (result != null)
                    {
                        text = result.Text;
                    }
                    Result.Value = text;
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                print(ex);
            }
        }
    }
}
