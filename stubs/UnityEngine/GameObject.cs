// Part of the stand-in for the Unity engine: GameObject (components, active state, tag, layer, Find) and LayerMask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true, m_Asset, m_DontDestroy;
        internal string m_Tag = "Untagged";
        internal int m_Layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            m_Asset = Engine.BuildingPrefab;
            Engine.objects.Add(this);
            if (withTransform)
            {
                m_Transform = new Transform();
                m_Transform.m_GameObject = this;
                m_Components.Add(m_Transform);
            }
        }

        // An asset is a prefab built by Resources.Load (or anything under one): never woken, never found.
        internal bool IsAsset
        {
            get
            {
                Transform t = m_Transform;
                while (!ReferenceEquals(t.m_Parent, null))
                    t = t.m_Parent;
                return t.m_GameObject.m_Asset;
            }
        }

        internal void Check()
        {
            if (m_Destroyed)
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
        }

        public Transform transform { get { Check(); return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Reading activeSelf, activeInHierarchy, tag or layer on a destroyed object does not throw
        /// in this stub, unlike Unity, which throws MissingReferenceException.
        /// </summary>
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed)
                    return false;
                for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf)
                        return false;
                return true;
            }
        }

        public string tag { get { return m_Tag; } set { m_Tag = value; } }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        public int layer { get { return m_Layer; } set { m_Layer = value; } }

        public void SetActive(bool value)
        {
            Check();
            if (m_ActiveSelf == value)
                return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now)
                Engine.Activate(this);
            else if (was && !now)
                Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Check();
            if (type == typeof(Transform))
                return m_Transform;
            if (type == typeof(RectTransform))
                return ToRectTransform();
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c.GetType().Assembly != typeof(Object).Assembly)
                Cloning.Fill(c, 0);
            c.Init();
            if (c.IsSpecial)
                Engine.special.Add(c);
            Engine.Wake(c);
            return c;
        }

        // Unity swaps the Transform for a RectTransform, keeping its place in the hierarchy.
        RectTransform ToRectTransform()
        {
            RectTransform rt = m_Transform as RectTransform;
            if (rt != null)
                return rt;
            Transform old = m_Transform;
            rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            rt.m_Children = old.m_Children;
            foreach (Transform child in rt.m_Children)
                child.m_Parent = rt;
            if (!ReferenceEquals(old.m_Parent, null))
                old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        // Engine and UI components that are missing are added (the scene content that is not written);
        // the game's own scripts never are.
        static bool Lazy(Type t)
        {
            return t.Assembly == typeof(Object).Assembly && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
                && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
        }

        internal Component Find(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public Component GetComponent(Type type)
        {
            Check();
            Component c = Find(type);
            // Unity returns null for a missing component instead of adding one.
            if (c == null && Lazy(type))
                c = AddComponent(type);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            Check();
            return m_Components.Where(c => !c.m_Destroyed && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Check();
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            Check();
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && c is T)
                    found.Add((T)(object)c);
            foreach (Transform t in go.m_Transform.m_Children)
                Collect(t.m_GameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            Check();
            // Inactive objects are searched as well in this stub; Unity's GetComponentInParent
            // without includeInactive returns only components on active GameObjects.
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
                foreach (Component c in t.m_GameObject.m_Components)
                    if (!c.m_Destroyed && c is T)
                        return (T)(object)c;
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, false); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, true); }

        void SendMessage(string methodName, object value, bool hasValue)
        {
            Check();
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour && !c.m_Destroyed)
                    received |= Engine.Call((MonoBehaviour)c, methodName, value, hasValue);
            if (!received)
                Engine.Log("SendMessage " + methodName + " has no receiver!");
        }

        // Active objects only; "a/b" names an object b whose parent is a ("/a/b": a is a root).
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (go.name != parts[parts.Length - 1] || go.m_Destroyed || go.IsAsset || !go.activeInHierarchy)
                    continue;
                Transform t = go.m_Transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if (ReferenceEquals(t, null) || t.m_GameObject.name != parts[i])
                        break;
                }
                if (i < 0 && (!name.StartsWith("/") || ReferenceEquals(t.m_Parent, null)))
                    return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        /// <summary>
        /// An undefined tag gives an empty array here, and null from FindGameObjectWithTag, while
        /// Unity throws UnityException for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(go => !go.m_Destroyed && go.m_Tag == tag && !go.IsAsset && go.activeInHierarchy).ToArray();
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers and the ones the scripts name.
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "role", 8 }
        };

        public static int NameToLayer(string layerName)
        {
            int layer;
            return layers.TryGetValue(layerName, out layer) ? layer : -1;
        }

        public static string LayerToName(int layer)
        {
            return layers.FirstOrDefault(p => p.Value == layer).Key ?? "";
        }
    }
}
