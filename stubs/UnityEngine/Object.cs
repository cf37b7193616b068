// Part of the stand-in for the Unity engine: UnityEngine.Object (fake null, Destroy, Instantiate, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

#pragma warning disable SYSLIB0050 // [Serializable] and [NonSerialized] are read through these flags
namespace UnityEngine
{
    public class Object
    {
        internal int m_InstanceID = Engine.NextId();
        internal bool m_Destroyed, m_DestroyPending;
        string m_Name = "";

        public string name { get { return GetName(); } set { SetName(value); } }

        /// <summary>
        /// The base accessors read and write the stored name even after the object is destroyed,
        /// while Unity throws a MissingReferenceException when a destroyed object's name is used.
        /// </summary>
        internal virtual string GetName() { return m_Name; }

        internal virtual void SetName(string value) { m_Name = value; }

        public int GetInstanceID() { return m_InstanceID; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (ReferenceEquals(o, null) && other != null)
                return false;
            return this == o;
        }

        public override int GetHashCode() { return m_InstanceID; }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb)
                return la == lb;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return Alive(o); }

        internal Object CloneRaw() { return (Object)MemberwiseClone(); }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            if (obj is Transform)
            {
                Engine.Log("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).m_GameObject : null);
            if (go != null && go.IsAsset)
            {
                Engine.Log("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).m_GameObject : null);
            if (go == null)
                return;
            if (!ReferenceEquals(go.m_Transform.m_Parent, null))
            {
                Engine.Log("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_DontDestroy = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (go.m_Destroyed || go.IsAsset || !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    return go;
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                        return c;
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        // A GameObject (or a component's GameObject) is cloned with its whole hierarchy; references inside it
        // are remapped to the clone, which is then woken. Another Object is copied.
        public static Object Instantiate(Object original)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original is Component ? ((Component)original).m_GameObject : null);
            if (src == null)
            {
                // MemberwiseClone makes a shallow copy, so reference fields such as lists and
                // arrays stay shared with the original; Unity instead copies the object's
                // serialized data into a new instance.
                Object o = original.CloneRaw();
                o.m_InstanceID = Engine.NextId();
                o.m_DestroyPending = false;
                o.name = original.name + "(Clone)";
                return o;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = Cloning.CloneTree(src, null, map);
            clone.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component)
                    Cloning.Fix((Component)pair.Key, (Component)pair.Value, map);
            if (clone.m_ActiveSelf)
                Engine.Activate(clone);
            return original is GameObject ? clone : map[original];
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    // Unity's serialization rules, as far as Instantiate and new components need them.
    static class Cloning
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, false);
            g.m_ActiveSelf = src.m_ActiveSelf;
            g.m_Tag = src.m_Tag;
            g.m_Layer = src.m_Layer;
            map[src] = g;
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed)
                    continue;
                Component cc = (Component)c.CloneRaw();
                cc.m_InstanceID = Engine.NextId();
                cc.m_DestroyPending = false;
                cc.m_GameObject = g;
                cc.ResetClone();
                g.m_Components.Add(cc);
                map[c] = cc;
                Transform t = cc as Transform;
                if (t != null)
                {
                    g.m_Transform = t;
                    t.m_Parent = parent;
                    if (parent != null)
                        parent.m_Children.Add(t);
                }
                if (cc.IsSpecial)
                    Engine.special.Add(cc);
            }
            foreach (Transform t in src.m_Transform.m_Children.ToArray())
                if (!t.m_Destroyed)
                    CloneTree(t.m_GameObject, g.m_Transform, map);
            return g;
        }

        static bool IsCore(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        // The engine's own fields are copied as they are (their references remapped, events emptied);
        // a script's serialized fields are copied deep, its other fields start as in a new instance.
        internal static void Fix(Component src, Component dst, Dictionary<Object, Object> map)
        {
            Type type = dst.GetType();
            object fresh = null;
            bool triedFresh = false;
            for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral)
                        continue;
                    if (t.Assembly == engine)
                    {
                        object v = f.GetValue(dst);
                        if (v is Object || v is UnityEventBase)
                            f.SetValue(dst, Copy(v, map, 0));
                    }
                    else if (IsSerialized(f))
                        f.SetValue(dst, Copy(f.GetValue(src), map, 0));
                    else
                    {
                        if (!triedFresh)
                        {
                            triedFresh = true;
                            try { fresh = Activator.CreateInstance(type, true); }
                            catch (Exception) { }
                        }
                        if (fresh != null)
                            f.SetValue(dst, f.GetValue(fresh));
                    }
                }
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null)
                return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            if (v is UnityEventBase)
                return Activator.CreateInstance(v.GetType());
            Type vt = v.GetType();
            if (vt.IsArray)
            {
                Array a = (Array)v;
                Array r = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    r.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (IsList(vt))
            {
                IList r = (IList)Activator.CreateInstance(vt);
                foreach (object e in (IList)v)
                    r.Add(Copy(e, map, depth + 1));
                return r;
            }
            if (IsCustom(vt) && !vt.IsValueType && depth < 8)
            {
                object r = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Fields))
                        if (IsSerialized(f))
                            f.SetValue(r, Copy(f.GetValue(v), map, depth + 1));
                return r;
            }
            return v;
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool IsCustom(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsPrimitive && !t.IsEnum
                && t.Assembly != typeof(object).Assembly && t.Assembly != engine && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsSerializable(Type t, bool element)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return !element && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), true);
            if (IsList(t))
                return !element && IsSerializable(t.GetGenericArguments()[0], true);
            if (t.Assembly == engine)
                return t.IsValueType || typeof(UnityEventBase).IsAssignableFrom(t) || t == typeof(AnimationCurve);
            return IsCustom(t);
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                return false;
            if (!f.IsPublic && !f.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField"))
                return false;
            return IsSerializable(f.FieldType, false);
        }

        // What Unity's deserialization leaves in a script's serialized fields: no null strings, arrays,
        // lists or [Serializable] class instances.
        internal static void Fill(object target, int depth)
        {
            for (Type t = target.GetType(); t != null && t.Assembly != engine && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!IsSerialized(f))
                        continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(target);
                    if (v == null)
                    {
                        if (ft == typeof(string)) v = "";
                        else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                        else if (IsList(ft) || typeof(UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract) v = Activator.CreateInstance(ft);
                        else if (IsCustom(ft) && !ft.IsValueType && depth < 7)
                        {
                            try { v = Activator.CreateInstance(ft, true); }
                            catch (Exception) { }
                        }
                        if (v != null)
                            f.SetValue(target, v);
                    }
                    if (v != null && IsCustom(ft) && !ft.IsValueType && depth < 7)
                        Fill(v, depth + 1);
                }
        }
    }
}
