// Part of the stand-in for the Unity engine: legacy Animation (curves made at run time are applied; art clips
// are blank and last Engine.ClipLengths) and Animator (the host's placeholder controller maps an int to a state).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    // Straight lines between the keys.
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys.OrderBy(k => k.time).ToArray();
        }

        public int length { get { return keys.Length; } }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        /// <summary>
        /// Unity's Evaluate follows each key's tangents, and Keyframe(time, value) gives flat
        /// tangents there, so the same keys ease in and out in Unity but change at a steady rate in
        /// this stub.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            return keys[keys.Length - 1].value;
        }
    }

    public class AnimationClip : Object
    {
        internal class Curve
        {
            public string path, property;
            public Type type;
            public AnimationCurve curve;
        }

        internal readonly List<Curve> m_Curves = new List<Curve>();

        public bool legacy { get; set; }

        public WrapMode wrapMode { get; set; }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            m_Curves.RemoveAll(c => c.path == relativePath && c.type == type && c.property == propertyName);
            if (curve != null)
                m_Curves.Add(new Curve { path = relativePath, type = type, property = propertyName, curve = curve });
        }

        // The last key of its curves; an art clip (no curves) lasts what the host says.
        public float length
        {
            get
            {
                if (m_Curves.Count > 0)
                    return m_Curves.Max(c => c.curve.keys.Length == 0 ? 0f : c.curve.keys[c.curve.keys.Length - 1].time);
                float l;
                return Engine.ClipLengths.TryGetValue(name, out l) ? l : 0f;
            }
        }

        // Sets the curves' values at this time on the object (Transform position, euler angles and
        // scale; other components' properties by name, "m_FillAmount" -> fillAmount).
        internal void Sample(GameObject go, float time)
        {
            foreach (Curve c in m_Curves)
            {
                Transform target = go.m_Transform.FindChild(c.path, false);
                if (target == null)
                    continue;
                float v = c.curve.Evaluate(time);
                string[] parts = c.property.Split('.');
                string prop = parts[0].StartsWith("m_") ? parts[0].Substring(2) : parts[0];
                prop = prop.Length == 0 ? prop : char.ToLowerInvariant(prop[0]) + prop.Substring(1);
                int axis = parts.Length > 1 ? "xyzw".IndexOf(parts[1]) : -1;
                Transform t = target;
                if (typeof(Transform).IsAssignableFrom(c.type))
                {
                    if (prop.StartsWith("localEulerAngles"))
                        t.localEulerAngles = With(t.localEulerAngles, axis, v);
                    else if (prop == "localPosition")
                        t.m_LocalPosition = With(t.m_LocalPosition, axis, v);
                    else if (prop == "localScale")
                        t.m_LocalScale = With(t.m_LocalScale, axis, v);
                    continue;
                }
                Component comp = target.m_GameObject.Find(c.type);
                PropertyInfo p = comp == null ? null : c.type.GetProperty(prop);
                // Only writable float properties with no axis suffix are set on other components;
                // any other curve, such as a colour channel, is skipped in this stub, whereas
                // Unity animates those too.
                if (p != null && p.CanWrite && p.PropertyType == typeof(float) && axis < 0)
                    p.SetValue(comp, v);
            }
        }

        static Vector3 With(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value;
            else if (axis == 1) v.y = value;
            else if (axis == 2) v.z = value;
            return v;
        }
    }

    public class AnimationState
    {
        internal bool m_Playing;

        public string name { get; internal set; }

        public AnimationClip clip { get; internal set; }

        public float time { get; set; }

        public float speed { get; set; } = 1f;

        public WrapMode wrapMode { get; set; }

        public float length { get { return clip.length; } }

        public bool enabled { get { return m_Playing; } set { m_Playing = value; } }
    }

    public class Animation : Behaviour
    {
        internal Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        // the default clip, played by Play()
        public AnimationClip clip { get; set; }

        public WrapMode wrapMode { get; set; }

        public bool playAutomatically { get; set; } = true;

        internal override bool IsSpecial { get { return true; } }

        internal override void ResetClone()
        {
            Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
            foreach (KeyValuePair<string, AnimationState> p in m_States)
                states[p.Key] = new AnimationState { name = p.Value.name, clip = p.Value.clip, speed = p.Value.speed, wrapMode = p.Value.wrapMode };
            m_States = states;
        }

        // Art clips are not written: any name gives a state, its clip lasting Engine.ClipLengths[name] (0 if absent).
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                // Unity's indexer gives null for a name that has no clip; this stub instead makes
                // and stores a new state, so a lookup never fails.
                if (!m_States.TryGetValue(name, out s))
                {
                    s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                    m_States[name] = s;
                }
                return s;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_States[newName] = new AnimationState { name = newName, clip = clip };
        }

        public bool Play()
        {
            if (clip != null)
                return Play(clip.name);
            if (m_States.Count == 0)
                return false;
            return Play(m_States.Keys.First());
        }

        public bool Play(string animation)
        {
            foreach (AnimationState other in m_States.Values)
                other.m_Playing = false;
            AnimationState s = this[animation];
            s.time = 0f;
            s.m_Playing = true;
            // This stub always returns true because the indexer creates any missing state; Unity's
            // Play returns false when the Animation has no clip of that name.
            return true;
        }

        public bool isPlaying { get { return m_States.Values.Any(s => s.m_Playing); } }

        public bool IsPlaying(string name)
        {
            AnimationState s;
            return m_States.TryGetValue(name, out s) && s.m_Playing;
        }

        public void Stop()
        {
            foreach (AnimationState s in m_States.Values)
            {
                s.m_Playing = false;
                s.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState s;
            if (m_States.TryGetValue(name, out s))
            {
                s.m_Playing = false;
                s.time = 0f;
            }
        }

        // Once a frame: playing states advance on scaled time and their curves are applied.
        internal void Tick()
        {
            if (!m_Enabled || !m_GameObject.activeInHierarchy)
                return;
            foreach (AnimationState s in m_States.Values.ToArray())
            {
                if (!s.m_Playing)
                    continue;
                s.time += Time.deltaTime * s.speed;
                float length = s.length, t = s.time;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
                if (mode == WrapMode.Loop && length > 0f)
                    t = t % length;
                else if (mode == WrapMode.PingPong && length > 0f)
                {
                    t = t % (2f * length);
                    if (t > length)
                        t = 2f * length - t;
                }
                else if (t >= length)
                {
                    t = length;
                    if (mode != WrapMode.ClampForever)
                    {
                        s.m_Playing = false;
                        s.time = 0f;
                    }
                }
                s.clip.Sample(m_GameObject, t);
            }
        }
    }

    // The stand-in for an animator controller: the int parameter Parameter picks States[value].
    public class RuntimeAnimatorController : Object
    {
        public string Parameter = "sta";
        public Dictionary<int, string> States = new Dictionary<int, string>();

        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];

        internal float Length(string state)
        {
            AnimationClip clip = animationClips.FirstOrDefault(c => c != null && c.name == state);
            if (clip != null)
                return clip.length;
            float l;
            return state != null && Engine.ClipLengths.TryGetValue(state, out l) ? l : 0f;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime, m_Length;

        public bool IsName(string name) { return name == m_Name || name == "Base Layer." + m_Name; }

        // Time in the state over the clip's length (at once 1 for a clip without length).
        public float normalizedTime { get { return m_NormalizedTime; } }

        public float length { get { return m_Length; } }
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController m_Controller;
        Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        string m_State;
        float m_Time;

        internal override bool IsSpecial { get { return true; } }

        internal override void ResetClone()
        {
            m_Ints = new Dictionary<string, int>(m_Ints);
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                m_State = null;
                m_Time = 0f;
                Enter();
            }
        }

        public float speed { get; set; } = 1f;

        void Enter()
        {
            if (m_Controller == null)
                return;
            int v;
            m_Ints.TryGetValue(m_Controller.Parameter, out v);
            string state;
            if (m_Controller.States.TryGetValue(v, out state) && state != m_State)
            {
                m_State = state;
                m_Time = 0f;
            }
        }

        /// <summary>
        /// The state changes at once in this stub; in Unity a parameter change acts through the
        /// controller's transitions on a later animator update, so state info read right after
        /// still shows the old state.
        /// </summary>
        public void SetInteger(string name, int value)
        {
            m_Ints[name] = value;
            Enter();
        }

        public int GetInteger(string name)
        {
            int v;
            return m_Ints.TryGetValue(name, out v) ? v : 0;
        }

        /// <summary>
        /// layerIndex is ignored in this stub, which tracks only one state; Unity reads the state
        /// of the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = m_Controller == null ? 0f : m_Controller.Length(m_State);
            return new AnimatorStateInfo { m_Name = m_State, m_Length = length, m_NormalizedTime = length > 0f ? m_Time / length : 1f };
        }

        internal void Tick()
        {
            if (m_Enabled && m_GameObject.activeInHierarchy)
                m_Time += Time.deltaTime * speed;
        }
    }
}
