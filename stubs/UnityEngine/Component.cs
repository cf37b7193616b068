// Part of the stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        internal override string GetName() { return m_GameObject == null ? "" : m_GameObject.name; }

        internal override void SetName(string value)
        {
            if (m_GameObject != null)
                m_GameObject.name = value;
        }

        // components the loop looks at each frame (colliders, renderers, cameras, animation)
        internal virtual bool IsSpecial { get { return false; } }

        // right after AddComponent
        internal virtual void Init() { }

        // right after Instantiate copied this component
        internal virtual void ResetClone() { }

        internal void Check()
        {
            if (m_Destroyed)
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
        }

        public GameObject gameObject { get { Check(); return m_GameObject; } }

        public Transform transform { get { Check(); return m_GameObject.m_Transform; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        // m_Awoken: Awake has run; m_Live: OnEnable has run (and OnDisable not since); m_Started: Start has run
        internal bool m_Awoken, m_Live, m_Started;

        internal override void ResetClone()
        {
            m_Awoken = m_Live = m_Started = false;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Check();
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!m_GameObject.activeInHierarchy)
            {
                Engine.Log("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        // Stops the coroutine started with this very enumerator (a new enumerator stops nothing).
        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
                Engine.StopCoroutines(this, co => co.m_Routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                Engine.StopCoroutines(this, co => co == routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, null);
        }

        // By method name, on scaled time; they go on while the object is inactive, and end with it.
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // Unity throws a UnityException when the repeat rate is not larger than 0.00001; this
            // stub raises any smaller rate, zero or negative included, to 1e-5 and goes on
            // repeating.
            Engine.AddInvoke(this, methodName, time, Math.Max(repeatRate, 1e-5f));
        }

        public void CancelInvoke()
        {
            foreach (Engine.InvokeEntry i in Engine.invokes)
                if (i.b == this)
                    i.removed = true;
        }

        public void CancelInvoke(string methodName)
        {
            foreach (Engine.InvokeEntry i in Engine.invokes)
                if (i.b == this && i.name == methodName)
                    i.removed = true;
        }

        public bool IsInvoking()
        {
            return Engine.invokes.Exists(i => i.b == this && !i.removed);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.invokes.Exists(i => i.b == this && !i.removed && i.name == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
