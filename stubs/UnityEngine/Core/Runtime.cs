// Stand-in for the Unity player loop (Unity engine internals, not API): the registry of scene objects,
// the messages found by reflection (cached per type; the most-derived declaration of each name on any
// Behaviour subclass, public or not), activation (Awake/OnEnable/OnDisable), destruction, the frame
// (Start, Update, coroutines, Invoke, LateUpdate, end of frame, destroys) and the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal static int s_BuildingAsset;
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<GameObject> s_Assets = new List<GameObject>();
        internal static readonly List<Object> s_OtherObjects = new List<Object>();
        static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly Dictionary<Type, Type[]> s_Required = new Dictionary<Type, Type[]>();
        static int s_EndOfFramePhase;

        sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Due, Rate;
            public int Frame;
        }

        // ---- registry ----
        internal static void Register(GameObject go) { (go.m_IsAsset ? s_Assets : s_Objects).Add(go); }
        /// <summary>Turns objects built as assets (by Instantiate) into scene objects.</summary>
        internal static void Adopt(List<GameObject> gos)
        {
            foreach (GameObject g in gos)
            {
                if (!g.m_IsAsset) continue;
                g.m_IsAsset = false;
                s_Assets.Remove(g);
                s_Objects.Add(g);
            }
        }
        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>(s_Objects.Count);
            foreach (GameObject go in s_Objects) if (!go.m_Destroyed) list.Add(go);
            return list;
        }
        internal static IEnumerable<Object> FindAll(Type type, bool includeInactiveAndAssets)
        {
            List<GameObject> gos = SceneObjects();
            if (includeInactiveAndAssets) gos.AddRange(s_Assets.FindAll(g => !g.m_Destroyed));
            foreach (GameObject go in gos)
            {
                if (!includeInactiveAndAssets && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
            foreach (Object o in s_OtherObjects.ToArray())
                if (!o.m_Destroyed && type.IsInstanceOfType(o)) yield return o;
        }
        internal static List<Component> Collect(GameObject go, Type type, bool children, bool parents, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            if (children) CollectDown(go, type, includeInactive, list, true);
            else if (parents)
            {
                for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
                    if (includeInactive || t.gameObject.activeInHierarchy || t.gameObject.m_IsAsset) AddOf(t.gameObject, type, list);
            }
            else AddOf(go, type, list);
            return list;
        }
        static void CollectDown(GameObject go, Type type, bool includeInactive, List<Component> list, bool first)
        {
            if (!first && !includeInactive && !go.m_ActiveSelf) return;
            if (first && !includeInactive && !go.activeInHierarchy && !go.m_IsAsset) return;
            AddOf(go, type, list);
            foreach (Transform c in go.m_Transform.m_Children) CollectDown(c.gameObject, type, includeInactive, list, false);
        }
        static void AddOf(GameObject go, Type type, List<Component> list)
        {
            foreach (Component c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
        }
        internal static Type[] RequiredComponents(Type type)
        {
            if (!s_Required.TryGetValue(type, out Type[] req))
            {
                List<Type> list = new List<Type>();
                foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                        if (t != null && !typeof(Transform).IsAssignableFrom(t)) list.Add(t);
                s_Required[type] = req = list.ToArray();
            }
            return req;
        }

        // ---- messages ----
        internal static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            if (!s_Messages.TryGetValue(type, out Dictionary<string, MethodInfo> map))
                s_Messages[type] = map = new Dictionary<string, MethodInfo>();
            string key = argCount == 0 ? name : name + "/" + argCount;
            if (map.TryGetValue(key, out MethodInfo m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(Object) && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(flags))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == argCount) { m = mi; break; }
            map[key] = m;
            return m;
        }
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e, target as Object); return null; }
        }
        internal static object Call(Behaviour b, string name)
        {
            MethodInfo m = FindMessage(b.GetType(), name, 0);
            return m == null ? null : Invoke(b, m, null);
        }
        /// <summary>Sends an application message (OnApplicationPause/Focus/Quit) to every live behaviour.</summary>
        internal static void Broadcast(string name, object arg)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Destroyed || !b.m_Live) continue;
                MethodInfo m = FindMessage(b.GetType(), name, arg == null ? 0 : 1) ?? FindMessage(b.GetType(), name, 0);
                if (m != null) Invoke(b, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
        }
        internal static bool SendMessage(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = value != null ? FindMessage(c.GetType(), name, 1) ?? FindMessage(c.GetType(), name, 0)
                                             : FindMessage(c.GetType(), name, 0) ?? FindMessage(c.GetType(), name, 1);
                if (m == null) continue;
                any = true;
                Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return any;
        }

        // ---- activation ----
        internal static void OnComponentAdded(Component c) { if (c is Behaviour b) Sync(b); }
        internal static void OnParentChanged(Transform t) { RefreshActive(t.gameObject); }
        internal static void RefreshActive(GameObject go)
        {
            if (go.m_IsAsset || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray()) if (c is Behaviour b) Sync(b);
            foreach (Transform child in go.m_Transform.ChildrenSnapshot()) RefreshActive(child.gameObject);
        }
        /// <summary>Brings a behaviour's Awake/OnEnable/OnDisable state in line with enabled and activeInHierarchy.</summary>
        internal static void Sync(Behaviour b)
        {
            if (b.m_Destroyed || b.m_Destroying || b.m_GameObject == null) return;
            GameObject go = b.m_GameObject;
            bool active = go.activeInHierarchy && !go.m_Destroying;
            if (active && !b.m_Awoken)
            {
                b.m_Awoken = true;
                s_Behaviours.Add(b);
                Call(b, "Awake");
                if (b.m_Destroyed) return;
                active = go.activeInHierarchy && !go.m_Destroying;
            }
            bool live = active && b.m_Enabled;
            if (live && !b.m_Live)
            {
                b.m_Live = true;
                Call(b, "OnEnable");
            }
            else if (!live && b.m_Live)
            {
                b.m_Live = false;
                Call(b, "OnDisable");
                if (!active && b is MonoBehaviour mb) StopCoroutines(mb, c => true);
            }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, t <= 0f ? float.NegativeInfinity : Time.time + t));
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed || obj.m_Destroying) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform tr)
                Debug.LogError("Can't destroy Transform component of '" + tr.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (obj is Component c)
            {
                c.m_Destroying = true;
                if (c is Behaviour b) EndBehaviour(b, true);
                Finish(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroying = true;
                Finish(obj);
                s_OtherObjects.Remove(obj);
            }
        }
        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            Subtree(go, all);
            foreach (GameObject g in all) g.m_Destroying = true;
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray()) if (c is Behaviour b) EndBehaviour(b, false);
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray()) if (c is Behaviour b) EndBehaviour(b, true);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray()) Finish(c);
                Finish(g);
                s_Objects.Remove(g);
                s_Assets.Remove(g);
            }
            Transform p = go.m_Transform.m_Parent;
            if (p != null) p.m_Children.Remove(go.m_Transform);
        }
        static void Subtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform c in go.m_Transform.m_Children.ToArray()) Subtree(c.gameObject, into);
        }
        static void EndBehaviour(Behaviour b, bool destroy)
        {
            if (b.m_Live)
            {
                b.m_Live = false;
                Call(b, "OnDisable");
            }
            if (b is MonoBehaviour mb) { StopCoroutines(mb, c => true); CancelInvoke(mb, null); }
            if (destroy && b.m_Awoken)
            {
                b.m_Awoken = false;
                Call(b, "OnDestroy");
                s_Behaviours.Remove(b);
            }
        }
        static void Finish(Object o)
        {
            if (o.m_Destroyed) return;
            o.m_Destroyed = true;
            try { o.OnDestroyInternal(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: routine is null"); return null; }
            if (mb.m_Destroyed || mb.m_Destroying || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = mb, m_Root = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines)
                if (c.m_Owner == mb && !c.m_Done && match(c)) c.m_Done = true;
        }
        static void Advance(Coroutine co)
        {
            co.m_Wait = null;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is YieldInstruction))
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_WaitFrame = Time.frameCount;
                co.m_WaitPhase = s_EndOfFramePhase;
                if (y is WaitForSeconds w) co.m_WaitUntilTime = Time.time + w.m_Seconds;
                return;
            }
        }
        static bool Ready(Coroutine co)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return false;
            if (Time.frameCount <= co.m_WaitFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.m_WaitUntilTime;
            if (w is Coroutine other) return other.m_Done;
            if (w is AsyncOperation op)
            {
                bool done;
                try { done = op.isDone; }
                catch (Exception e) { Debug.LogException(e); done = true; }
                if (done) op.RaiseCompleted();
                return done;
            }
            return true;
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_Owner.m_Destroyed) continue;
                if (endOfFrame)
                {
                    if (co.m_Wait is WaitForEndOfFrame && s_EndOfFramePhase > co.m_WaitPhase) Advance(co);
                }
                else if (Ready(co)) Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done || c.m_Owner.m_Destroyed);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { Target = mb, Method = method, Due = Time.time + time, Rate = rate, Frame = Time.frameCount });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            s_Invokes.RemoveAll(e => e.Target == mb && (method == null || e.Method == method));
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e)) continue;
                if (e.Target.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (e.Frame >= Time.frameCount || Time.time < e.Due) continue;
                if (e.Rate < 0f) s_Invokes.Remove(e);
                else { e.Due += Math.Max(e.Rate, 0f); e.Frame = Time.frameCount; }
                MethodInfo m = FindMessage(e.Target.GetType(), e.Method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
                else Invoke(e.Target, m, null);
            }
        }

        // ---- the frame ----
        internal static void Frame()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (Behaviour b in s_Behaviours.ToArray())
                {
                    if (!b.m_Live || b.m_Started || b.m_Destroyed) continue;
                    any = true;
                    b.m_Started = true;
                    object r = Call(b, "Start");
                    if (r is IEnumerator e && b is MonoBehaviour mb && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
                        StartCoroutine(mb, e, "Start");
                }
                if (!any) break;
            }
            // No FixedUpdate step runs in this frame, unlike Unity, which calls FixedUpdate on
            // each fixed time step before Update.
            foreach (Behaviour b in s_Behaviours.ToArray())
                if (b.m_Live && b.m_Started && !b.m_Destroyed) Call(b, "Update");
            RunCoroutines(false);
            RunInvokes();
            foreach (Behaviour b in s_Behaviours.ToArray())
                if (b.m_Live && b.m_Started && !b.m_Destroyed) Call(b, "LateUpdate");
            s_EndOfFramePhase++;
            RunCoroutines(true);
            ProcessDestroys();
        }
        static void ProcessDestroys()
        {
            float now = Time.time;
            List<KeyValuePair<Object, float>> due = s_PendingDestroy.FindAll(p => p.Value <= now);
            s_PendingDestroy.RemoveAll(p => p.Value <= now);
            foreach (KeyValuePair<Object, float> p in due) if (!p.Key.m_Destroyed) DestroyNow(p.Key);
        }

        /// <summary>Destroys every object and clears everything pending.</summary>
        internal static void ResetAll()
        {
            // OnDisable/OnDestroy may make new objects (singletons): repeat a few times so none survive.
            for (int pass = 0; pass < 4; pass++)
            {
                List<Object> all = new List<Object>();
                foreach (GameObject go in s_Objects.ToArray())
                    if (!go.m_Destroyed && (go.m_Transform.m_Parent == null || go.m_Transform.m_Parent.m_Destroyed)) all.Add(go);
                foreach (GameObject go in s_Assets.ToArray()) if (!go.m_Destroyed) all.Add(go);
                foreach (Object o in s_OtherObjects.ToArray()) if (!o.m_Destroyed) all.Add(o);
                if (all.Count == 0) break;
                foreach (Object o in all) if (!o.m_Destroyed) DestroyNow(o);
            }
            s_Objects.Clear();
            s_Assets.Clear();
            s_OtherObjects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_EndOfFramePhase = 0;
        }
    }
}
