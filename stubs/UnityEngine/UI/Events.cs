// Stand-in for UnityEngine.Events (Unity engine): UnityEvent, UnityEvent<T0>, UnityAction, UnityAction<T0>.
// Runtime listeners are plain delegates. Listeners wired in a view (what Unity keeps as persistent
// calls) are the JSON key "calls": [{"target": {"ref": "Path"}, "method": "OnClickX", "argument": "..."}].
// The path is found from the object that sends the event (a clicked Button, an EventTrigger, a typed
// InputField) upwards: at each ancestor, the path below it or starting with its name ("." is the
// sender; a copy's "(Clone)" does not count); failing that, the visible object with that path. The
// method is looked up on the target's components (the project's before the engine's) and the
// GameObject; it may take no argument, the event's argument(s), or one string/int/float/bool from
// "argument". Instantiate must copy `calls` (core's Cloner) for views loaded through Instantiate.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        /// <summary>The object whose event is being sent (set by ExecuteEvents and Engine.Type).</summary>
        [ThreadStatic]
        internal static GameObject s_Sender;

        [JsonIgnore]
        public Object target;
        [JsonIgnore]
        public string targetPath;
        public string method;
        public string argument;

        [JsonProperty("target")]
        private JToken TargetJson
        {
            get { return targetPath; }
            set { targetPath = value is JObject o ? (string)o["ref"] : value?.Type == JTokenType.String ? (string)value : null; }
        }

        private Object Resolve()
        {
            if (target != null || targetPath == null)
            {
                return target;
            }
            string path = targetPath.Trim('/');
            for (Transform a = s_Sender != null ? s_Sender.transform : null; a != null; a = a.parent)
            {
                string n = a.name;
                while (n.EndsWith("(Clone)"))
                {
                    n = n.Substring(0, n.Length - 7).TrimEnd();
                }
                if (path == "." || path == "" || path == a.name || path == n)
                {
                    return a.gameObject;
                }
                Transform t = a.Find(path) ?? (path.StartsWith(n + "/") ? a.Find(path.Substring(n.Length + 1)) : null);
                if (t != null)
                {
                    return t.gameObject;
                }
            }
            return StandIn.Engine.FindVisible(path);
        }

        internal void Invoke(object[] args)
        {
            Object target = Resolve();
            if (target == null || string.IsNullOrEmpty(method))
            {
                return;
            }
            var receivers = new List<object> { target };
            if (target is GameObject go)
            {
                // The project's components first, so a method name is not taken for an engine one
                // (an EventTrigger's own OnDrag, say).
                Component[] all = go.GetComponents<Component>();
                receivers.InsertRange(0, Array.FindAll(all, c => c.GetType().Assembly != typeof(Object).Assembly));
                receivers.AddRange(Array.FindAll(all, c => c.GetType().Assembly == typeof(Object).Assembly));
            }
            foreach (object r in receivers)
            {
                foreach (MethodInfo m in r.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != method)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    object[] call = null;
                    if (ps.Length == 0)
                    {
                        call = new object[0];
                    }
                    else if (ps.Length == args.Length && Matches(ps, args))
                    {
                        call = args;
                    }
                    else if (ps.Length == 1 && argument != null)
                    {
                        call = new[] { Convert.ChangeType(argument, ps[0].ParameterType, CultureInfo.InvariantCulture) };
                    }
                    if (call != null)
                    {
                        try
                        {
                            m.Invoke(r, call);
                        }
                        catch (TargetInvocationException e)
                        {
                            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                        }
                        return;
                    }
                }
            }
            Debug.LogWarning("[UnityEvent] no method " + method + " on " + target.name);
        }

        private static bool Matches(ParameterInfo[] ps, object[] args)
        {
            for (int i = 0; i < ps.Length; i++)
            {
                if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> calls = new List<PersistentCall>();
        [NonSerialized]
        private List<Delegate> m_Listeners = new List<Delegate>();

        protected void AddDelegate(Delegate d)
        {
            if (d != null)
            {
                (m_Listeners ??= new List<Delegate>()).Add(d);
            }
        }

        public void RemoveAllListeners()
        {
            m_Listeners?.Clear();
        }

        // Runs the view's calls and returns the runtime listeners to call, as they were at the start.
        protected Delegate[] Begin(params object[] args)
        {
            Delegate[] snapshot = m_Listeners == null ? new Delegate[0] : m_Listeners.ToArray();
            if (calls != null)
            {
                foreach (PersistentCall c in calls.ToArray())
                {
                    c?.Invoke(args);
                }
            }
            return snapshot;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }
        public void Invoke() { foreach (Delegate d in Begin()) { ((UnityAction)d)(); } }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Begin(arg0)) { ((UnityAction<T0>)d)(arg0); } }
    }
}
