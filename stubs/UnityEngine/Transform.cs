// Part of the stand-in for the Unity engine: Transform (hierarchy, local and world placement) and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        internal override void ResetClone()
        {
            m_Parent = null;
            m_Children = new List<Transform>();
        }

        static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }

        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Mul(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_LocalRotation * Mul(m_LocalScale, p) + m_LocalPosition;
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null)
                p = m_Parent.InverseTransformPoint(p);
            return Div(Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public Vector3 InverseTransformDirection(Vector3 d) { return Inverse(rotation) * d; }

        // In local space, as Unity's default Space.Self.
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void Rotate(Vector3 eulers)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            m_LocalRotation = m_LocalRotation * AngleAxis(angle, axis);
        }

        static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            double h = angle * Math.PI / 360.0;
            float s = (float)Math.Sin(h);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
        }

        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        // Points forward (z) at the target, up as near worldUp as it can; a zero direction changes nothing.
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 f = worldPosition - position;
            if (f.magnitude < 1e-6f)
                return;
            f = f.normalized;
            Vector3 r = Cross(worldUp, f);
            if (r.magnitude < 1e-6f)
                r = Cross(Math.Abs(f.x) < 0.9f ? Vector3.right : Vector3.up, f);
            r = r.normalized;
            Vector3 u = Cross(f, r);
            // rows of the rotation matrix with columns r, u, f
            float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
            float tr = m00 + m11 + m22;
            Quaternion q;
            if (tr > 0f)
            {
                float s = (float)Math.Sqrt(tr + 1f) * 2f;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            rotation = q;
        }

        static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                    t = t.m_Parent;
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
                throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        /// <summary>
        /// Walks a copy of the child list taken at the call, so children added, removed or
        /// reordered inside the loop do not change it; Unity's enumerator reads the live children
        /// by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Check();
            if (parent != null && parent == m_Parent)
                return;
            for (Transform t = parent; t != null; t = t.m_Parent)
                if (t == this)
                {
                    Engine.Log("Cannot make '" + name + "' a child of itself or of its own child.");
                    return;
                }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = m_GameObject.activeInHierarchy;
            if (!ReferenceEquals(m_Parent, null))
                m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
                m_GameObject.m_DontDestroy = false;
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                m_LocalScale = parent == null ? ws : Div(ws, parent.lossyScale);
            }
            bool now = m_GameObject.activeInHierarchy;
            if (!was && now)
                Engine.Activate(m_GameObject);
            else if (was && !now)
                Engine.Deactivate(m_GameObject);
        }

        /// <summary>
        /// A root gives 0 in this stub; Unity gives its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex()
        {
            return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // A root is left where it is in this stub, while Unity reorders it among the scene's
            // root objects.
            if (m_Parent == null)
                return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Math.Max(0, Math.Min(index, m_Parent.m_Children.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
                if (t == parent)
                    return true;
            return false;
        }

        // Sees inactive children too. A missing path under UI (a RectTransform or a Canvas) is made of
        // empty (active) children: the UI content that is not written. The world objects are written
        // whole by the host, so there a missing child is null, as the scripts' checks expect; the
        // host's paths make none.
        public Transform Find(string n)
        {
            Check();
            bool ui = false;
            for (Transform t = this; t != null && !ui; t = t.m_Parent)
                ui = t is RectTransform || t.m_GameObject.m_Components.Exists(c => c is UI.Canvas);
            return FindChild(n, ui);
        }

        internal Transform FindChild(string path, bool create)
        {
            Transform t = this;
            if (path.Length == 0)
                return t;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.m_Children)
                    if (!c.m_Destroyed && c.m_GameObject.name == part)
                    {
                        next = c;
                        break;
                    }
                if (next == null)
                {
                    if (!create)
                        return null;
                    GameObject go = new GameObject(part, t is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
                    go.m_Layer = t.m_GameObject.m_Layer;
                    next = go.m_Transform;
                    next.m_Parent = t;
                    t.m_Children.Add(next);
                }
                t = next;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        // Where the anchors put this rect's pivot in the parent's local space (0 with the default anchors).
        Vector2 AnchorPoint()
        {
            RectTransform p = m_Parent as RectTransform;
            if (p == null)
                return Vector2.zero;
            Rect r = p.rect;
            float ax = anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x;
            float ay = anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y;
            return new Vector2(r.x + r.width * ax, r.y + r.height * ay);
        }

        public Vector2 anchoredPosition
        {
            get { Vector2 a = AnchorPoint(); return new Vector2(m_LocalPosition.x - a.x, m_LocalPosition.y - a.y); }
            set { Vector2 a = AnchorPoint(); m_LocalPosition = new Vector3(value.x + a.x, value.y + a.y, m_LocalPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, m_LocalPosition.z); }
            set { anchoredPosition = new Vector2(value.x, value.y); m_LocalPosition.z = value.z; }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += new Vector2(offset.x * (1f - pivot.x), offset.y * (1f - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDelta.x * (1f - pivot.x), sizeDelta.y * (1f - pivot.y)); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += new Vector2(offset.x * pivot.x, offset.y * pivot.y);
            }
        }

        // In local space around the pivot: anchors apart by the parent's size, plus sizeDelta.
        public Rect rect
        {
            get
            {
                float w = sizeDelta.x, h = sizeDelta.y;
                RectTransform p = m_Parent as RectTransform;
                if (p != null)
                {
                    Rect r = p.rect;
                    w += r.width * (anchorMax.x - anchorMin.x);
                    h += r.height * (anchorMax.y - anchorMin.y);
                }
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
