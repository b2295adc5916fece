// Stand-in for UnityEngine.Renderer, MeshRenderer, MeshFilter, Mesh, Material, Shader, Light (Unity
// engine): nothing is drawn; they keep the values they are given. Material keeps its properties by
// name (colors default to white, floats to 0). Renderer.material gives this renderer its own copy of
// the shared material the first time it reads it, as Unity does (a blank material when there is none).
// Mesh recalculates its bounds and normals for real; Renderer.bounds is the mesh's bounds through
// the transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2,
        Area = 3,
    }

    public enum LightShadows
    {
        None = 0,
        Hard = 1,
        Soft = 2,
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        private static readonly List<string> s_Names = new List<string>();

        private Shader() { }

        public static Shader Find(string name) => new Shader { name = name };

        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                int id;
                if (!s_Ids.TryGetValue(name, out id))
                {
                    id = s_Names.Count;
                    s_Names.Add(name);
                    s_Ids[name] = id;
                }
                return id;
            }
        }

        internal static string IdToName(int id)
        {
            lock (s_Ids)
            {
                return id >= 0 && id < s_Names.Count ? s_Names[id] : "";
            }
        }

        public bool isSupported => true;
        public int renderQueue => 2000;
    }

    public class Material : Object
    {
        private Dictionary<string, object> m_Props = new Dictionary<string, object>();
        private HashSet<string> m_Keywords = new HashSet<string>();
        private int m_RenderQueue = -1;
        internal Renderer m_InstanceOwner;

        private Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            if (source != null)
            {
                CopyPropertiesFromMaterial(source);
                shader = source.shader;
                name = source.name;
            }
        }

        public Shader shader { get; set; }

        public int renderQueue
        {
            get { return m_RenderQueue >= 0 ? m_RenderQueue : (shader != null ? shader.renderQueue : 2000); }
            set { m_RenderQueue = value; }
        }

        public string[] shaderKeywords
        {
            get { return new List<string>(m_Keywords).ToArray(); }
            set { m_Keywords = new HashSet<string>(value ?? new string[0]); }
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        private T Get<T>(string key, T fallback)
        {
            object v;
            return m_Props.TryGetValue(key, out v) && v is T ? (T)v : fallback;
        }

        public bool HasProperty(string name) => m_Props.ContainsKey(name) || m_Props.ContainsKey(name + "#offset") || name == "_Color" || name == "_MainTex";
        public bool HasProperty(int nameID) => HasProperty(Shader.IdToName(nameID));

        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.IdToName(nameID), value); }
        public float GetFloat(string name) => Get(name, 0f);
        public float GetFloat(int nameID) => GetFloat(Shader.IdToName(nameID));
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public void SetInt(int nameID, int value) { SetFloat(nameID, value); }
        public int GetInt(string name) => (int)GetFloat(name);
        public int GetInt(int nameID) => (int)GetFloat(nameID);
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public void SetColor(int nameID, Color value) { SetColor(Shader.IdToName(nameID), value); }
        public Color GetColor(string name) => Get(name, Color.white);
        public Color GetColor(int nameID) => GetColor(Shader.IdToName(nameID));
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IdToName(nameID), value); }
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public Vector4 GetVector(int nameID) => GetVector(Shader.IdToName(nameID));
        public void SetMatrix(string name, Matrix4x4 value) { m_Props[name] = value; }
        public Matrix4x4 GetMatrix(string name) => Get(name, Matrix4x4.identity);
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IdToName(nameID), value); }
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public Texture GetTexture(int nameID) => GetTexture(Shader.IdToName(nameID));
        public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "#offset"] = value; }
        public Vector2 GetTextureOffset(string name) => Get(name + "#offset", Vector2.zero);
        public void SetTextureScale(string name, Vector2 value) { m_Props[name + "#scale"] = value; }
        public Vector2 GetTextureScale(string name) => Get(name + "#scale", Vector2.one);

        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) => m_Keywords.Contains(keyword);

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Props = new Dictionary<string, object>(mat.m_Props);
            m_Keywords = new HashSet<string>(mat.m_Keywords);
            m_RenderQueue = mat.m_RenderQueue;
        }
    }

    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private int[] m_Triangles = new int[0];

        public Mesh() { }

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = value != null ? (int[])value.Clone() : new int[0]; RecalculateBounds(); } }
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get { return Array.ConvertAll(colors, c => (Color32)c); } set { colors = Array.ConvertAll(value ?? new Color32[0], c => (Color)c); } }
        public Bounds bounds { get; set; }
        public int vertexCount => m_Vertices.Length;
        public int subMeshCount { get; set; } = 1;
        public bool isReadable => true;

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Triangles = new int[0];
            normals = new Vector3[0];
            tangents = new Vector4[0];
            uv = new Vector2[0];
            uv2 = new Vector2[0];
            colors = new Color[0];
            bounds = default(Bounds);
        }

        public void Clear(bool keepVertexLayout) { Clear(); }
        public void MarkDynamic() { }
        public void UploadMeshData(bool markNoLongerReadable) { }

        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
        public void SetNormals(List<Vector3> inNormals) { normals = inNormals.ToArray(); }
        public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); else uv2 = uvs.ToArray(); }
        public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }
        public void SetTriangles(int[] tris, int submesh) { triangles = tris; }
        public void SetTriangles(List<int> tris, int submesh) { triangles = tris.ToArray(); }
        public int[] GetTriangles(int submesh) => triangles;

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                bounds = default(Bounds);
                return;
            }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        // Area-weighted vertex normals from the triangles (Unity winds clockwise for the front face).
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = n[i].normalized;
            }
            normals = n;
        }

        public void RecalculateTangents() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null)
                {
                    sharedMesh = new Mesh();
                }
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool receiveShadows { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        private Material Own(int i)
        {
            Material m = m_Materials[i];
            if (m == null || m.m_InstanceOwner != this)
            {
                Material copy = m == null ? new Material((Shader)null) : new Material(m) { name = m.name + " (Instance)" };
                copy.m_InstanceOwner = this;
                m_Materials[i] = copy;
            }
            return m_Materials[i];
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                return Own(0);
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    Own(i);
                }
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                if (f == null || f.sharedMesh == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Bounds local = f.sharedMesh.bounds;
                Transform t = transform;
                Vector3 e = local.extents;
                Bounds b = new Bounds(t.TransformPoint(local.center - e), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    b.Encapsulate(t.TransformPoint(local.center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
                }
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public LightShadows shadows { get; set; } = LightShadows.None;
        public float shadowStrength { get; set; } = 1f;
        public int cullingMask { get; set; } = -1;
        public float bounceIntensity { get; set; } = 1f;
    }
}
