// Stand-in for UnityEngine.Rect, Ray, RaycastHit, Bounds, LayerMask, Space, WrapMode (Unity engine):
// real geometry. LayerMask knows Unity's built-in layer names (Default, TransparentFX, Ignore Raycast,
// Water, UI); other names are unknown (-1), as they would be in a project without those layers.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1,
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1,
    }

    [Serializable]
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public struct Rect : IEquatable<Rect>
    {
        private float m_XMin;
        private float m_YMin;
        private float m_Width;
        private float m_Height;

        public Rect(float x, float y, float width, float height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }

        [Newtonsoft.Json.JsonProperty]
        public float x { get { return m_XMin; } set { m_XMin = value; } }
        [Newtonsoft.Json.JsonProperty]
        public float y { get { return m_YMin; } set { m_YMin = value; } }
        [Newtonsoft.Json.JsonProperty]
        public float width { get { return m_Width; } set { m_Width = value; } }
        [Newtonsoft.Json.JsonProperty]
        public float height { get { return m_Height; } set { m_Height = value; } }
        public Vector2 size { get { return new Vector2(m_Width, m_Height); } set { m_Width = value.x; m_Height = value.y; } }
        public Vector2 center
        {
            get { return new Vector2(x + m_Width / 2f, y + m_Height / 2f); }
            set { m_XMin = value.x - m_Width / 2f; m_YMin = value.y - m_Height / 2f; }
        }
        /// <summary>
        /// The getters return the smaller and larger edge, so with x 10 and width -4 xMin gives 6
        /// and xMax gives 10, while Unity's xMin returns the stored x (10) and xMax returns x plus
        /// width (6). The xMin and yMin setters keep that normalised far edge, so they also differ
        /// from Unity when the width or height is negative.
        /// </summary>
        public float xMin { get { return Math.Min(m_XMin, m_XMin + m_Width); } set { float old = xMax; m_XMin = value; m_Width = old - m_XMin; } }
        public float yMin { get { return Math.Min(m_YMin, m_YMin + m_Height); } set { float old = yMax; m_YMin = value; m_Height = old - m_YMin; } }
        public float xMax { get { return Math.Max(m_XMin, m_XMin + m_Width); } set { m_Width = value - m_XMin; } }
        public float yMax { get { return Math.Max(m_YMin, m_YMin + m_Height); } set { m_Height = value - m_YMin; } }

        /// <summary>
        /// Fields are compared with ==, so a Rect holding NaN never equals itself here, while Unity
        /// uses float.Equals on each field, where NaN equals NaN.
        /// </summary>
        public bool Equals(Rect o) => x == o.x && y == o.y && width == o.width && height == o.height;
        public override bool Equals(object other) => other is Rect r && Equals(r);
        public override int GetHashCode() => x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);
        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "(x:" + x.ToString("F2", c) + ", y:" + y.ToString("F2", c) + ", width:" + width.ToString("F2", c) + ", height:" + height.ToString("F2", c) + ")";
        }
    }

    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;
        public override string ToString() => "Origin: " + m_Origin.ToString() + ", Dir: " + m_Direction.ToString();
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        /// <summary>
        /// Only the collider's transform is used; in Unity this gives the attached Rigidbody's
        /// transform when there is one, and the collider's only otherwise.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    [Serializable]
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public struct Bounds : IEquatable<Bounds>
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

        [Newtonsoft.Json.JsonProperty]
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        [Newtonsoft.Json.JsonProperty]
        public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
        public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
        public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax(value, max); } }
        public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax(min, value); } }

        public void SetMinMax(Vector3 min, Vector3 max) { m_Extents = (max - min) * 0.5f; m_Center = min + m_Extents; }
        public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));

        // Slab test; distance is 0 when the ray starts inside.
        public bool IntersectRay(Ray ray, out float distance)
        {
            distance = 0f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmax < tmin || tmax < 0f)
            {
                return false;
            }
            distance = Math.Max(0f, tmin);
            return true;
        }

        public bool Equals(Bounds o) => m_Center.Equals(o.m_Center) && m_Extents.Equals(o.m_Extents);
        public override bool Equals(object other) => other is Bounds b && Equals(b);
        public override int GetHashCode() => m_Center.GetHashCode() ^ (m_Extents.GetHashCode() << 2);
        public override string ToString() => "Center: " + m_Center.ToString() + ", Extents: " + m_Extents.ToString();
    }

    [Serializable]
    [Newtonsoft.Json.JsonConverter(typeof(LayerMaskJsonConverter))]
    public struct LayerMask
    {
        private static readonly string[] BuiltIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        private int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            return Array.IndexOf(BuiltIn, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            // A null array counts as no names and gives mask 0, while Unity throws
            // ArgumentNullException.
            foreach (string n in layerNames ?? new string[0])
            {
                int l = NameToLayer(n);
                if (l >= 0)
                {
                    mask |= 1 << l;
                }
            }
            return mask;
        }

        public override string ToString() => m_Mask.ToString(CultureInfo.InvariantCulture);
    }

    // Views and JSON give a LayerMask as a number (or {"value": n}); it is written back as a number.
    internal class LayerMaskJsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(LayerMask);

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            Newtonsoft.Json.Linq.JToken t = Newtonsoft.Json.Linq.JToken.ReadFrom(reader);
            if (t.Type == Newtonsoft.Json.Linq.JTokenType.Object)
            {
                t = t["value"] ?? t["m_Mask"];
            }
            return (LayerMask)(t == null || t.Type == Newtonsoft.Json.Linq.JTokenType.Null ? 0 : (int)t);
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            writer.WriteValue(((LayerMask)value).value);
        }
    }
}
