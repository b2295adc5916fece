// Stand-in host side (not Unity API): the media part of UnityEngine.StandIn.Engine.
// - CameraImage(path): the camera device (WebCamTexture) shows this image file from now on (decoded with
//   StbImageSharp, row 0 at the bottom); null clears it back to a blank frame. Named CameraImage, not
//   Camera, because Engine.Camera would hide the UnityEngine.Camera type inside this namespace. Throws
//   FileNotFoundException / InvalidDataException for a missing file or one that is not an image.
// - Track(target) / Lose(): an AR target is seen / lost; raise TargetFound(target) / TargetLost at once
//   (the Vuforia stand-in listens). TrackedTarget is the target seen last, null after Lose().
// Reset() clears the camera image and the tracked target (hooked on first use).
using System;
using System.IO;

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        internal static Color32[] CameraPixels;
        internal static int CameraWidth, CameraHeight;
        private static bool s_MediaHooked;

        public static event Action<string> TargetFound;
        public static event Action TargetLost;
        public static string TrackedTarget { get; private set; }

        private static void HookMediaReset()
        {
            if (!s_MediaHooked)
            {
                s_MediaHooked = true;
                Resetting += () =>
                {
                    CameraPixels = null;
                    CameraWidth = CameraHeight = 0;
                    TrackedTarget = null;
                };
            }
        }

        public static void CameraImage(string path)
        {
            HookMediaReset();
            if (path == null)
            {
                CameraPixels = null;
                return;
            }
            int w, h;
            var px = Texture.Decode(File.ReadAllBytes(path), out w, out h);
            if (px == null)
            {
                throw new InvalidDataException("Not an image: " + path);
            }
            CameraWidth = w;
            CameraHeight = h;
            CameraPixels = px;
        }

        public static void Track(string target)
        {
            HookMediaReset();
            TrackedTarget = target;
            TargetFound?.Invoke(target);
        }

        public static void Lose()
        {
            HookMediaReset();
            TrackedTarget = null;
            TargetLost?.Invoke();
        }
    }
}
