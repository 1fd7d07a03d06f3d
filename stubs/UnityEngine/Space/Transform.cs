// Stand-in for Unity's Transform (UnityEngine): local position/rotation/scale under a parent chain, children in sibling order.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        /// <summary>True for a Screen Space canvas root: its frame is the screen, whatever its parent.</summary>
        internal virtual bool IsScreenRoot => false;
        Transform WorldParent => IsScreenRoot ? null : m_Parent;

        /// <summary>
        /// Setting this on a RectTransform gives no warning here; Unity logs one that suggests
        /// SetParent.
        /// </summary>
        public Transform parent { get => m_Parent; set => SetParent(value, true); }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent is not null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount => m_Children.Count;
        /// <summary>
        /// An out-of-range index throws List's ArgumentOutOfRangeException here, where Unity throws
        /// its own out-of-bounds exception.
        /// </summary>
        public Transform GetChild(int index) => m_Children[index];

        public void SetAsLastSibling()
        {
            if (m_Parent is null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Add(this);
        }

        /// <summary>A child by name, or a path of names joined by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_Children.Find(c => c.gameObject.name == part);
                if (t is null) return null;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            Vector3 pos = Vector3.zero, scale = Vector3.one;
            Quaternion rot = Quaternion.identity;
            if (worldPositionStays) { pos = position; rot = rotation; scale = lossyScale; }
            if (m_Parent is not null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p is not null) p.m_Children.Add(this);
            if (!worldPositionStays) return;
            rotation = rot;
            position = pos;
            Transform wp = WorldParent;
            Vector3 ps = wp is null ? Vector3.one : wp.lossyScale;
            localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }

        public Vector3 localPosition { get => GetLocalPosition(); set => SetLocalPosition(value); }
        internal virtual Vector3 GetLocalPosition() => m_LocalPosition;
        internal virtual void SetLocalPosition(Vector3 v) { m_LocalPosition = v; }

        public Quaternion localRotation { get => IsScreenRoot ? Quaternion.identity : m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => IsScreenRoot ? Vector3.one : m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => TransformPoint(Vector3.zero);
            set { Transform wp = WorldParent; localPosition = wp is null ? value : wp.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { Transform wp = WorldParent; return wp is null ? localRotation : wp.rotation * localRotation; }
            set { Transform wp = WorldParent; localRotation = wp is null ? value : Quaternion.Inverse(wp.rotation) * value; }
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 lossyScale
        {
            get { Transform wp = WorldParent; return wp is null ? localScale : Vector3.Scale(wp.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            point = localPosition + localRotation * Vector3.Scale(localScale, point);
            Transform wp = WorldParent;
            return wp is null ? point : wp.TransformPoint(point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Transform wp = WorldParent;
            if (wp is not null) point = wp.InverseTransformPoint(point);
            point = Quaternion.Inverse(localRotation) * (point - localPosition);
            Vector3 s = localScale;
            return new Vector3(Div(point.x, s.x), Div(point.y, s.y), Div(point.z, s.z));
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Rotate(Quaternion.Euler(eulers), relativeTo);

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Rotate(Quaternion.AngleAxis(angle, axis), relativeTo);

        void Rotate(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        /// <summary>For Instantiate: the local values of src (and its rect values when both are RectTransforms).</summary>
        internal void CopyLocalFrom(Transform src)
        {
            m_LocalRotation = src.m_LocalRotation;
            m_LocalScale = src.m_LocalScale;
            if (this is RectTransform to && src is RectTransform from) to.CopyRectFrom(from);
            else if (this is RectTransform) localPosition = src.m_LocalPosition;
            else m_LocalPosition = src.localPosition;
        }

        /// <summary>to takes from's place under its parent, its children and its local values.</summary>
        internal static void Swap(Transform from, Transform to)
        {
            Transform p = from.m_Parent;
            if (to.m_Parent is not null) to.m_Parent.m_Children.Remove(to);
            to.m_Parent = p;
            if (p is not null) p.m_Children[p.m_Children.IndexOf(from)] = to;
            from.m_Parent = null;
            foreach (Transform c in from.m_Children)
            {
                c.m_Parent = to;
                to.m_Children.Add(c);
            }
            from.m_Children.Clear();
            to.CopyLocalFrom(from);
        }
    }
}
