/*
 * Plain float holders used in marker option JSON, with conversions to Unity Vector3, Vector4 and
 * Quaternion. V4 extends V3, and ToQuaternion copies X, Y, Z, W as given without normalizing.
 */
using UnityEngine;

namespace DordeZo
{
    public class V3
    {
        public V3() { }

		public float X { get; set; }

		public float Y { get; set; }

		public float Z { get; set; }

        public Vector3 ToVector3()
        {
            return new Vector3(X, Y, Z);
        }
    }

    public class V4 : V3
    {
        public V4() { }

		public float W { get; set; }

        public Vector4 ToVector4()
        {
            return new Vector4(X, Y, Z, W);
        }

        public Quaternion ToQuaternion()
        {
            return new Quaternion(X, Y, Z, W);
        }
    }
}
