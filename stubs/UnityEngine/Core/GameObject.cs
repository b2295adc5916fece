// Stand-in for UnityEngine.GameObject (Unity engine): a named node with a Transform and components,
// active state (activeSelf/activeInHierarchy with the Awake/OnEnable/OnDisable messages), tags, layers,
// Find by name or path, SendMessage/BroadcastMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroy;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_IsAsset = Runtime.s_BuildingAsset > 0;
            m_Transform = new Transform();
            Attach(m_Transform);
            Runtime.Register(this);
            if (components != null) foreach (Type t in components) AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset || !m_ActiveSelf) return false;
                Transform p = m_Transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool isStatic { get; set; }
        /// <summary>
        /// Any int is stored as the layer in this stub; Unity accepts only layers 0 to 31 and
        /// reports an error for other values.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, and null becomes "Untagged"; Unity throws a
        /// UnityException when the tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        /// <summary>
        /// An undefined tag simply compares unequal in this stub; Unity also logs an error when the
        /// tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Runtime.RefreshActive(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    RectTransform rt = new RectTransform();
                    rt.TakeOver(m_Transform);
                    int i = m_Components.IndexOf(m_Transform);
                    rt.m_GameObject = this;
                    m_Components[i] = rt;
                    m_Transform.m_Destroyed = true;
                    m_Transform = rt;
                    return rt;
                }
                return componentType.IsInstanceOfType(m_Transform) ? m_Transform : null;
            }
            foreach (Type req in Runtime.RequiredComponents(componentType))
                if (GetComponent(req) == null) AddComponent(req);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Runtime.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return Collect<T>(this, false, false, true); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = Collect<T>(this, true, false, includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return Collect<T>(this, true, false, false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(this, true, false, includeInactive); }
        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive)
        {
            T[] all = Collect<T>(this, false, true, includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        static T[] Collect<T>(GameObject go, bool children, bool parents, bool includeInactive)
        {
            List<Component> found = Runtime.Collect(go, typeof(T), children, parents, includeInactive);
            T[] result = new T[found.Count];
            for (int i = 0; i < result.Length; i++) result[i] = (T)(object)found[i];
            return result;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Runtime.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = Broadcast(this, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            bool any = Runtime.SendMessage(go, methodName, parameter);
            foreach (Transform child in go.m_Transform.ChildrenSnapshot())
                if (child.gameObject.activeInHierarchy) any |= Broadcast(child.gameObject, methodName, parameter);
            return any;
        }

        /// <summary>Finds an active GameObject by name, or by path ("A/B/C", "/Root/Child").</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name[0] == '/';
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            foreach (GameObject go in Runtime.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (slash < 0)
                {
                    if (go.name == path && (!rooted || go.m_Transform.parent == null)) return go;
                }
                else if (go.name == path.Substring(0, slash) && (!rooted || go.m_Transform.parent == null))
                {
                    Transform t = go.m_Transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }
    }
}
