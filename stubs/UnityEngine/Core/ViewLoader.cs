// Stand-in for Unity's prefab loading (Unity engine internals): builds a GameObject tree (an asset: not
// in the scene, no messages, until instantiated) from a view's JSON:
//   {"name":"UISearch","active":true,"tag":"..","layer":5,
//    "components":[{"type":"RectTransform","sizeDelta":[100,40]},{"type":"Image","sprite":"ui/icon"}],
//    "children":[ ...nodes... ]}
// Component types: a full name ("UnityEngine.UI.Button", "DordeZo.Toolbar3") must match exactly; a short
// name is looked up among Component types in the project's own assembly (Assembly-CSharp) first, then the
// engine stand-in (UnityEngine), then the plug-ins and any other loaded assembly. "Transform" and
// "RectTransform" set the node's own transform. A component already added through [RequireComponent]
// is reused when the JSON names it. Other keys set the field or property of that name (public or not,
// exact name first, then ignoring case) via Newtonsoft; vectors, colours, rects and quaternions may be
// written as arrays ([x,y,z] / [r,g,b,a] / [x,y,w,h]). {"ref":"Path/Below/Root"} (or a list of them)
// sets a reference to that node: its GameObject, or its component of the member's (element) type; ""
// or "." is the root. A string given to a member of an engine Object type (Sprite, Texture2D, Font,
// GameObject, TextAsset...) is loaded with Resources.Load(path, memberType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Builds a GameObject hierarchy from JSON inside a Runtime.s_BuildingAsset scope. It collects
    /// {"ref"} values while the nodes are built and assigns them only after the whole tree exists,
    /// so a reference may name a node defined further down. Unity itself has no such JSON route:
    /// its prefabs are serialized assets restored by the engine, with object references stored as
    /// file and object IDs rather than paths, and component scripts identified by asset rather than
    /// looked up by name among the loaded assemblies.
    /// </summary>
    internal static class ViewLoader
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        sealed class PendingRef
        {
            public object Target;
            public MemberInfo Member;
            public JToken Value;
        }

        internal static GameObject Build(JObject json)
        {
            List<PendingRef> refs = new List<PendingRef>();
            GameObject root;
            Runtime.s_BuildingAsset++;
            try
            {
                root = BuildNode(json, null, refs);
                foreach (PendingRef r in refs) ResolveRef(root, r);
            }
            finally { Runtime.s_BuildingAsset--; }
            return root;
        }

        static GameObject BuildNode(JObject node, Transform parent, List<PendingRef> refs)
        {
            GameObject go = new GameObject((string)node["name"] ?? "GameObject");
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            if (node["active"] != null) go.m_ActiveSelf = (bool)node["active"];
            if (node["tag"] != null) go.tag = (string)node["tag"];
            if (node["layer"] != null) go.layer = (int)node["layer"];
            HashSet<Component> claimed = new HashSet<Component>();
            if (node["components"] is JArray comps)
            {
                foreach (JToken ct in comps)
                {
                    if (!(ct is JObject cj)) continue;
                    string typeName = (string)cj["type"];
                    Component c = AddComponent(go, typeName, claimed);
                    if (c == null) continue;
                    claimed.Add(c);
                    foreach (JProperty p in cj.Properties())
                    {
                        if (p.Name == "type") continue;
                        if (p.Name == "enabled" && c is Behaviour b) { b.m_Enabled = (bool)p.Value; continue; }
                        SetMember(c, p.Name, p.Value, refs);
                    }
                }
            }
            if (node["children"] is JArray children)
                foreach (JToken child in children)
                    if (child is JObject cjo) BuildNode(cjo, go.m_Transform, refs);
            return go;
        }

        static Component AddComponent(GameObject go, string typeName, HashSet<Component> claimed)
        {
            if (typeName == "Transform" || typeName == "UnityEngine.Transform") return go.m_Transform;
            if (typeName == "RectTransform" || typeName == "UnityEngine.RectTransform") return go.AddComponent(typeof(RectTransform));
            Type type = FindType(typeName);
            if (type == null)
            {
                Debug.LogWarning("View: no component type '" + typeName + "' (node '" + go.name + "')");
                return null;
            }
            foreach (Component existing in go.m_Components)
                if (existing.GetType() == type && !claimed.Contains(existing) && !(existing is Transform)) return existing;
            return go.AddComponent(type);
        }

        internal static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
        }

        static int Rank(Assembly a)
        {
            string n = a.GetName().Name;
            return n == "Assembly-CSharp" ? 0 : a == typeof(Object).Assembly ? 1 : n == "Plugins" ? 2 : 3;
        }

        /// <summary>Finds a Component type by full name, or by short name (project first, then engine, then others).</summary>
        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (s_Types.TryGetValue(name, out Type found)) return found;
            try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
            Type best = null;
            int bestRank = int.MaxValue;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                int rank = Rank(a);
                foreach (Type t in SafeTypes(a))
                {
                    if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) continue;
                    if (t.FullName == name || t.FullName?.Replace('+', '.') == name) { best = t; bestRank = -1; break; }
                    if (t.Name == name && rank < bestRank) { best = t; bestRank = rank; }
                }
                if (bestRank == -1) break;
            }
            if (best != null) s_Types[name] = best;
            return best;
        }

        /// <summary>
        /// Unity serialization restores only public fields and fields marked [SerializeField],
        /// never properties. This lookup instead writes any non-readonly field or settable
        /// property, private ones included, and falls back to a case-insensitive match.
        /// </summary>
        static MemberInfo FindMember(Type type, string name)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                StringComparison cmp = pass == 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                        if (string.Equals(f.Name, name, cmp) && !f.IsInitOnly) return f;
                    foreach (PropertyInfo p in t.GetProperties(Members | BindingFlags.DeclaredOnly))
                        if (string.Equals(p.Name, name, cmp) && p.CanWrite && p.GetIndexParameters().Length == 0) return p;
                }
            }
            return null;
        }

        static Type MemberType(MemberInfo m) { return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType; }
        static void Assign(object target, MemberInfo m, object value)
        {
            if (m is FieldInfo f) f.SetValue(target, value);
            else ((PropertyInfo)m).SetValue(target, value);
        }

        static bool IsRef(JToken v)
        {
            if (v is JObject o && o["ref"] != null && o.Count == 1) return true;
            if (v is JArray a && a.Count > 0)
            {
                foreach (JToken e in a) if (!IsRef(e) && e.Type != JTokenType.Null) return false;
                return true;
            }
            return false;
        }

        static void SetMember(Component c, string name, JToken value, List<PendingRef> refs)
        {
            MemberInfo m = FindMember(c.GetType(), name);
            if (m == null)
            {
                Debug.LogWarning("View: " + c.GetType().Name + " on '" + c.name + "' has no member '" + name + "'");
                return;
            }
            if (IsRef(value)) { refs.Add(new PendingRef { Target = c, Member = m, Value = value }); return; }
            try { Assign(c, m, Convert(value, MemberType(m))); }
            catch (Exception e) { Debug.LogWarning("View: cannot set " + c.GetType().Name + "." + name + " on '" + c.name + "': " + e.Message); }
        }

        static readonly JsonSerializer s_Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace
        });

        internal static object Convert(JToken value, Type type)
        {
            if (value.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type) && value.Type == JTokenType.String)
                return Resources.Load((string)value, type);
            if (value is JArray arr && type.IsValueType && !type.IsPrimitive)
            {
                string[] names = type == typeof(Color) || type == typeof(Color32) ? new[] { "r", "g", "b", "a" }
                               : type == typeof(Rect) ? new[] { "x", "y", "width", "height" }
                               : new[] { "x", "y", "z", "w" };
                JObject o = new JObject();
                for (int i = 0; i < arr.Count && i < names.Length; i++) o[names[i]] = arr[i];
                if (type == typeof(Color) && arr.Count == 3) o["a"] = 1f;
                if (type == typeof(Color32) && arr.Count == 3) o["a"] = 255;
                if (type == typeof(Quaternion) && arr.Count == 3)
                    return Quaternion.Euler((float)arr[0], (float)arr[1], (float)arr[2]);
                value = o;
            }
            if (type == typeof(Rect) && value is JObject ro)
                return new Rect((float?)ro["x"] ?? 0f, (float?)ro["y"] ?? 0f, (float?)ro["width"] ?? 0f, (float?)ro["height"] ?? 0f);
            return value.ToObject(type, s_Serializer);
        }

        static void ResolveRef(GameObject root, PendingRef r)
        {
            Type mt = MemberType(r.Member);
            object value;
            if (r.Value is JArray arr)
            {
                Type et = mt.IsArray ? mt.GetElementType() : mt.IsGenericType ? mt.GetGenericArguments()[0] : typeof(Object);
                List<object> items = new List<object>();
                foreach (JToken e in arr) items.Add(e.Type == JTokenType.Null ? null : RefTarget(root, (string)e["ref"], et));
                if (mt.IsArray)
                {
                    Array a = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    value = a;
                }
                else
                {
                    IList list = (IList)Activator.CreateInstance(mt);
                    foreach (object o in items) list.Add(o);
                    value = list;
                }
            }
            else value = RefTarget(root, (string)r.Value["ref"], mt);
            try { Assign(r.Target, r.Member, value); }
            catch (Exception e) { Debug.LogWarning("View: cannot set reference " + r.Member.Name + ": " + e.Message); }
        }

        static object RefTarget(GameObject root, string path, Type type)
        {
            Transform t = string.IsNullOrEmpty(path) || path == "." ? root.m_Transform : root.m_Transform.Find(path);
            if (t == null && path != null && path.StartsWith(root.name + "/")) t = root.m_Transform.Find(path.Substring(root.name.Length + 1));
            if (t == null && path == root.name) t = root.m_Transform;
            if (t == null)
            {
                Debug.LogWarning("View '" + root.name + "': no node '" + path + "' for a reference");
                return null;
            }
            if (type.IsAssignableFrom(typeof(GameObject))) return t.gameObject;
            if (typeof(Component).IsAssignableFrom(type) || type.IsInterface) return t.gameObject.GetComponent(type);
            return null;
        }
    }
}
