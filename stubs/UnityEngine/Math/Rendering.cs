// Stand-in for UnityEngine.Renderer, MeshRenderer, MeshFilter, Mesh, Material, Shader, Light (Unity
// engine): nothing is drawn; they keep the values they are given. Material keeps its properties by
// name (colors default to white, floats to 0). Renderer.material gives this renderer its own copy of
// the shared material the first time it reads it, as Unity does (a blank material when there is none).
// Mesh keeps the bounds it is given; Renderer.bounds is the mesh's bounds through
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

    public class Shader : Object
    {
        private Shader() { }

        /// <summary>
        /// Every name gives a new shader, even a name that no shader has, whereas Unity's
        /// Shader.Find returns null for a shader it cannot find. Two calls with the same name also
        /// give two distinct objects here.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };

        /// <summary>
        /// Fixed at 2000 for every shader, whereas Unity reports the queue that the shader itself
        /// declares, such as 3000 for a transparent one.
        /// </summary>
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

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        private T Get<T>(string key, T fallback)
        {
            object v;
            return m_Props.TryGetValue(key, out v) && v is T ? (T)v : fallback;
        }

        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public float GetFloat(string name) => Get(name, 0f);
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetVector(string name, Vector4 value) { m_Props[name] = value; }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "#offset"] = value; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Props = new Dictionary<string, object>(mat.m_Props);
            m_Keywords = new HashSet<string>(mat.m_Keywords);
            m_RenderQueue = mat.m_RenderQueue;
        }
    }

    public class Mesh : Object
    {
        public Mesh() { }

        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>
        /// Returns the shared mesh itself, so edits reach every filter that uses it. Unity's mesh
        /// getter instead gives this filter its own copy of an assigned mesh the first time it is
        /// read.
        /// </summary>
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
        public float range { get; set; } = 10f;
    }
}
