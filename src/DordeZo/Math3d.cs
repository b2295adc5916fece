using UnityEngine;

namespace DordeZo
{
    /// <summary>
    /// Vector helpers for points and lines in world space.
    /// </summary>
    public static class Math3d
    {
        /// <summary>
        /// Closest point to point on the infinite line through linePoint along lineDir. lineDir
        /// need not be of unit length; a zero direction gives linePoint.
        /// </summary>
        public static Vector3 ProjectPointOnLine(Vector3 linePoint, Vector3 lineDir, Vector3 point)
        {
            float sqrLength = Vector3.Dot(lineDir, lineDir);
            if (sqrLength <= 0f)
            {
                return linePoint;
            }
            float t = Vector3.Dot(point - linePoint, lineDir) / sqrLength;
            return linePoint + lineDir * t;
        }
    }
}
