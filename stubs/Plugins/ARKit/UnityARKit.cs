// Stand-in for Unity's ARKit plug-in (UnityEngine.XR.iOS): the camera manager, session, hit test types
// and matrix helpers that src/ calls. There is no ARKit here: the session starts and pauses, keeps the
// camera it is given, and a hit test finds no plane (an empty list), so callers use their fallback.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.XR.iOS
{
    public struct ARPoint
    {
        public double x;
        public double y;
    }

    public enum ARHitTestResultType : long
    {
        ARHitTestResultTypeFeaturePoint = 1,
        ARHitTestResultTypeEstimatedHorizontalPlane = 2,
        ARHitTestResultTypeEstimatedVerticalPlane = 4,
        ARHitTestResultTypeExistingPlane = 8,
        ARHitTestResultTypeExistingPlaneUsingExtent = 16,
        ARHitTestResultTypeExistingPlaneUsingGeometry = 32
    }

    public struct ARHitTestResult
    {
        public ARHitTestResultType type;
        public Matrix4x4 worldTransform;
    }

    public class UnityARSessionNativeInterface
    {
        private static UnityARSessionNativeInterface session;

        public static UnityARSessionNativeInterface GetARSessionNativeInterface()
        {
            return session ?? (session = new UnityARSessionNativeInterface());
        }

        /// <summary>No planes are ever detected here.</summary>
        public List<ARHitTestResult> HitTest(ARPoint point, ARHitTestResultType types)
        {
            return new List<ARHitTestResult>();
        }
    }

    public class UnityARCameraManager : MonoBehaviour
    {
        private Camera m_camera;
        private bool sessionRunning;

        public IEnumerator StartSession()
        {
            sessionRunning = true;
            yield break;
        }

        public IEnumerator PauseSession()
        {
            sessionRunning = false;
            yield break;
        }

        public void SetCamera(Camera newCamera)
        {
            m_camera = newCamera;
        }
    }

    public static class UnityARMatrixOps
    {
        /// <summary>World scale applied to positions read from ARKit matrices.</summary>
        public static float Scale = 1f;

        public static Vector3 GetPosition(Matrix4x4 matrix)
        {
            Vector3 p = matrix.GetColumn(3);
            p.z = -p.z;
            return p * Scale;
        }

        public static Quaternion GetRotation(Matrix4x4 matrix)
        {
            Vector3 forward = matrix.GetColumn(2);
            Vector3 up = matrix.GetColumn(1);
            forward.z = -forward.z;
            up.z = -up.z;
            return Quaternion.LookRotation(forward, up);
        }
    }
}
