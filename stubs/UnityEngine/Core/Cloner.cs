// Stand-in for Unity's Object.Instantiate (Unity engine internals): copies a GameObject tree and its
// components' fields; references to objects inside the copied tree point to the copy, others stay.
// Fields copied: for the project's own classes, what Unity serializes (public or [SerializeField], not
// [NonSerialized]/static/readonly/delegate; classes must be [Serializable]); for engine and plug-in
// stand-ins, every field but delegates. Plain data (arrays, lists, dictionaries, serializable classes)
// is copied deeply; delegates and UnityEvent runtime listeners are not copied, a UnityEvent's persistent
// calls (wired in the view) are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneObject(original);

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> created = new List<GameObject>();
            GameObject copy;
            Runtime.s_BuildingAsset++;
            try
            {
                copy = CopyTree(source, map, created);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
            }
            finally { Runtime.s_BuildingAsset--; }
            copy.name = source.name + "(Clone)";

            Transform t = copy.m_Transform;
            if (parent != null && !parent.m_Destroyed)
            {
                Vector3 wp = source.m_Transform.position;
                Quaternion wr = source.m_Transform.rotation;
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (worldSpace && position == null) { t.rotation = wr; t.position = wp; }
            }
            if (position != null) { t.position = position.Value; t.rotation = rotation ?? Quaternion.identity; }
            if (Runtime.s_BuildingAsset == 0 && !(parent != null && parent.gameObject.m_IsAsset))
            {
                Runtime.Adopt(created);
                Runtime.RefreshActive(copy);
            }
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<GameObject> created)
        {
            GameObject go = new GameObject(src.name);
            created.Add(go);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            if (src.m_Transform is RectTransform) go.AddComponent(typeof(RectTransform));
            go.m_Transform.CopyValues(src.m_Transform);
            map[src.m_Transform] = go.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed || c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(cc);
                if (c is Behaviour b) ((Behaviour)cc).m_Enabled = b.m_Enabled;
                cc.hideFlags = c.hideFlags;
                map[c] = cc;
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cg = CopyTree(child.gameObject, map, created);
                cg.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cg.m_Transform);
            }
            return go;
        }

        /// <summary>Instantiate of a non-GameObject object (material, texture, ScriptableObject...).</summary>
        static Object CloneObject(Object original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            // Every instance field except constants and delegates is copied, whether it is
            // serialized or not, whereas Unity's Instantiate carries over only serialized data.
            Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            map[original] = copy;
            for (Type t = original.GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (!f.IsLiteral && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(copy, Clone(f.GetValue(original), map));
            copy.AssignNewId();
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject) Runtime.s_OtherObjects.Add(copy);
            return copy;
        }

        static bool IsEngineType(Type t)
        {
            string a = t.Assembly.GetName().Name;
            return t.Assembly == typeof(Object).Assembly || a == "Plugins";
        }
        static bool IsCore(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        static FieldInfo[] FieldsOf(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !UnitySerializes(f)) continue;
                    list.Add(f);
                }
            }
            return s_Fields[type] = list.ToArray();
        }
        static bool UnitySerializes(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return SerializableType(f.FieldType);
        }
        static bool SerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            // The recursion accepts lists and arrays of lists or arrays, so such a field is copied
            // here, whereas Unity does not serialize nested collections and leaves them uncopied.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t) || IsEngineType(t)) return true;
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.Assembly.GetName().Name.StartsWith("System") && t.Assembly != typeof(object).Assembly;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(type)) f.SetValue(to, Clone(f.GetValue(from), map));
        }

        static bool IsUnityEvent(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.Name.StartsWith("UnityEvent")) return true;
            return false;
        }

        static bool IsFrameworkType(Type t)
        {
            string a = t.Assembly.GetName().Name;
            return t.Assembly == typeof(object).Assembly || a.StartsWith("System") || a.StartsWith("Microsoft") || a == "netstandard"
                || a.StartsWith("Newtonsoft") || a.StartsWith("ICSharpCode") || a.StartsWith("Ionic") || a.StartsWith("zxing") || a.StartsWith("Stb");
        }

        static object Clone(object v, Dictionary<object, object> map)
        {
            // A null field stays null in the copy, whereas Unity fills a null field of a
            // serializable class type with a new instance when it serializes for a clone.
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out object mapped) ? mapped : uo;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || v is Type || v is MemberInfo) return v;
            if (v is Delegate) return null;
            if (t.IsValueType) return v;
            // An object that has already been copied is reused, so two fields sharing one plain
            // object still share one copy, and cycles are kept; Unity serializes plain classes
            // inline, giving each field its own copy and cutting cycles at a depth limit.
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Array arr)
            {
                Array a = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = a;
                for (int i = 0; i < arr.Length; i++) a.SetValue(Clone(arr.GetValue(i), map), i);
                return a;
            }
            if (IsUnityEvent(t))
            {
                object e = Activator.CreateInstance(t, true);
                map[v] = e;
                ((Events.UnityEventBase)e).calls = (List<Events.PersistentCall>)Clone(((Events.UnityEventBase)v).calls, map);
                return e;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                bool delegates = false;
                foreach (Type g in t.GetGenericArguments()) delegates |= typeof(Delegate).IsAssignableFrom(g);
                object c = Activator.CreateInstance(t);
                map[v] = c;
                if (delegates) return c;
                if (v is IDictionary d)
                    foreach (DictionaryEntry e in d) ((IDictionary)c).Add(Clone(e.Key, map), Clone(e.Value, map));
                else
                    foreach (object o in (IList)v) ((IList)c).Add(Clone(o, map));
                return c;
            }
            if (IsFrameworkType(t))
            {
                // other framework collections (HashSet, Queue, Stack...): a new one with copied elements
                Type[] g = t.IsGenericType ? t.GetGenericArguments() : Type.EmptyTypes;
                if (g.Length != 1 || !(v is IEnumerable items) || typeof(Delegate).IsAssignableFrom(g[0])) return v;
                ConstructorInfo ctor = t.GetConstructor(new[] { typeof(IEnumerable<>).MakeGenericType(g[0]) });
                if (ctor == null) return v;
                IList elems = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(g[0]));
                foreach (object o in items) elems.Add(Clone(o, map));
                if (t.Name.StartsWith("Stack")) ArrayList.Adapter(elems).Reverse();
                object c = ctor.Invoke(new object[] { elems });
                map[v] = c;
                return c;
            }
            object copy = RuntimeHelpers.GetUninitializedObject(t);
            map[v] = copy;
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(Declared))
                    if (!f.IsLiteral) f.SetValue(copy, typeof(Delegate).IsAssignableFrom(f.FieldType) ? null : Clone(f.GetValue(v), map));
            return copy;
        }
    }
}
