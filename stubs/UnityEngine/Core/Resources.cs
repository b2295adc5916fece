// Stand-in for UnityEngine.Resources, ResourceRequest, TextAsset and ScriptableObject (Unity engine):
// Resources.Load reads Application.dataPath/Resources/<path>.<ext>: .prefab -> GameObject (a view, see
// ViewLoader.cs), .json/.txt/.xml/.bytes/... -> TextAsset, .png/.jpg -> Texture2D or Sprite; another
// asked type (Font, AudioClip, ...) -> a blank object of that type if a file of that name exists.
// Loaded assets are cached per path and type until Engine.Reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_ImageExt = { ".png", ".jpg", ".jpeg" };

        internal static void ClearCache() { s_Cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string key = path + "|" + systemTypeInstance.FullName;
            if (s_Cache.TryGetValue(key, out Object cached) && !Object.IsNull(cached)) return cached;
            Object result = null;
            try { result = LoadFile(path, systemTypeInstance); }
            catch (Exception e) { Debug.LogException(e); }
            if (result != null) s_Cache[key] = result;
            return result;
        }

        static Object LoadFile(string path, Type type)
        {
            string full = Path.Combine(Engine.DataPath, "Resources", path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir, file + ".*");
            if (files.Length == 0) return null;
            Array.Sort(files, StringComparer.Ordinal);
            string prefab = null, text = null, image = null;
            foreach (string f in files)
            {
                string ext = Path.GetExtension(f).ToLowerInvariant();
                if (Path.GetFileNameWithoutExtension(f) != file || ext == ".meta") continue;
                if (ext == ".prefab") prefab = f;
                else if (Array.IndexOf(s_ImageExt, ext) >= 0) image = image ?? f;
                else if (ext == ".json" || ext == ".txt" || ext == ".xml" || ext == ".bytes" || ext == ".csv" || ext == ".html" || ext == ".htm" || ext == ".yaml" || ext == ".asset") text = text ?? f;
            }
            string name = file;
            bool any = prefab != null || text != null || image != null || Array.Exists(files, f => Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta"));
            if (!any) return null;

            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (prefab != null)
                {
                    GameObject go = ViewLoader.Build(JObject.Parse(File.ReadAllText(prefab)));
                    if (type == typeof(Object) || type == typeof(GameObject)) return go;
                    return go.GetComponent(type);
                }
                if (type != typeof(Object)) return null;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)) && text != null)
                return new TextAsset(File.ReadAllBytes(text)) { name = name };
            if (image != null && (type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Sprite)))
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(File.ReadAllBytes(image));
                tex.name = name;
                if (type != typeof(Sprite)) return tex;
                Sprite sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                sprite.name = name;
                return sprite;
            }
            if (type == typeof(Object) || type.IsAbstract || type == typeof(TextAsset) || type == typeof(GameObject)) return null;
            Object blank;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                blank = ScriptableObject.CreateInstance(type);
                if (text != null) JsonUtility.FromJsonOverwrite(File.ReadAllText(text), blank);
            }
            else
            {
                // Any other asked type becomes an object with only its name set and none of the
                // file's content, unlike Unity, which loads the asset's data.
                try { blank = (Object)Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { blank = (Object)RuntimeHelpers.GetUninitializedObject(type); }
            }
            blank.name = name;
            return blank;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        /// <summary>
        /// The asset is loaded at once and the request is already done when returned, whereas
        /// Unity's LoadAsync finishes on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(Load(path, type)); }

        /// <summary>
        /// Nothing is unloaded in this stub; Unity frees assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Runtime.FindAll(typeof(T), true)) list.Add((T)o);
            return list.ToArray();
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        readonly Object m_Asset;
        internal ResourceRequest(Object asset) { m_Asset = asset; InvokeCompleted(); }
        public Object asset { get { return m_Asset; } }
        public override bool isDone { get { return true; } }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; m_Bytes = Encoding.UTF8.GetBytes(m_Text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                    m_Text = Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
                }
                return m_Text;
            }
        }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject() { Runtime.s_OtherObjects.Add(this); }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            foreach (string message in new[] { "Awake", "OnEnable" })
            {
                System.Reflection.MethodInfo m = Runtime.FindMessage(type, message, 0);
                if (m != null) Runtime.Invoke(so, m, null);
            }
            return so;
        }
    }
}
