// Stand-in for the Unity engine: GameObject, a node of the scene tree carrying components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private readonly Transform ownTransform;
        private bool isActiveSelf = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;

        /// <summary>
        /// Any string can be stored in this tag; Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.buildingAsset > 0;
            ownTransform = new Transform();
            ownTransform.go = this;
            components.Add(ownTransform);
            Engine.Register(this);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return isActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !isActiveSelf) return false;
                var p = ownTransform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        internal void SetActiveRaw(bool value) { isActiveSelf = value; }

        public void SetActive(bool value)
        {
            if (isActiveSelf == value) return;
            isActiveSelf = value;
            Engine.Refresh(this, true);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            // Only the first type named by each RequireComponent attribute, m_Type0, is added
            // here, while Unity also adds the second and third required types when the attribute
            // names them.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in components)
                if (c.GetType().Name == type && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !(g.isAsset ? g.activeSelf : g.activeInHierarchy)) return;
            foreach (var c in g.components)
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            foreach (var child in g.ownTransform.children.ToArray()) Collect(child.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public static GameObject Find(string name)
        {
            foreach (var g in Engine.Objects())
            {
                if (!g.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    var path = name.TrimStart('/');
                    int slash = path.IndexOf('/');
                    if (g.transform.parent == null && g.name == path.Substring(0, slash))
                    {
                        var t = g.transform.Find(path.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                }
                else if (g.name == name) return g;
            }
            return null;
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    }
}
