// Stand-in for UnityEngine.WebCamTexture and WebCamDevice (Unity engine). There is one camera device,
// "StandInCamera" (back-facing). Its picture is the image the host last gave through
// Engine.CameraImage(path); before any image it is a blank (transparent black) frame of the requested
// size (640x480 when none was requested). A stopped texture reports 16x16, as Unity's does before the
// camera starts. A playing camera delivers a frame every frame.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public struct WebCamDevice
    {
        internal WebCamDevice(string name, bool front)
        {
            this.name = name;
            isFrontFacing = front;
        }

        public string name { get; }
        public bool isFrontFacing { get; }
    }

    public class WebCamTexture : Texture
    {
        public const string StandInDeviceName = "StandInCamera";

        public WebCamTexture() : this("", 0, 0) { }
        public WebCamTexture(int requestedWidth, int requestedHeight) : this("", requestedWidth, requestedHeight) { }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            this.deviceName = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
        }

        public static WebCamDevice[] devices
        {
            get { return new[] { new WebCamDevice(StandInDeviceName, false) }; }
        }

        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public bool isPlaying { get; private set; }
        public int videoRotationAngle { get { return 0; } }
        public bool videoVerticallyMirrored { get { return false; } }

        public override int width
        {
            get
            {
                if (!isPlaying) return 16;
                if (Engine.CameraPixels != null) return Engine.CameraWidth;
                return requestedWidth > 0 ? requestedWidth : 640;
            }
        }

        public override int height
        {
            get
            {
                if (!isPlaying) return 16;
                if (Engine.CameraPixels != null) return Engine.CameraHeight;
                return requestedHeight > 0 ? requestedHeight : 480;
            }
        }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        private Color32[] Frame()
        {
            if (isPlaying && Engine.CameraPixels != null)
            {
                return Engine.CameraPixels;
            }
            return new Color32[width * height];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            return Block(Frame(), width, height, x, y, blockWidth, blockHeight);
        }

        public Color32[] GetPixels32() { return (Color32[])Frame().Clone(); }
    }
}
