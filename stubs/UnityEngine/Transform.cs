// Stand-in for the Unity engine (UnityEngine): Transform, the place of a GameObject in the hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale relative to the parent; enumerates its children.</summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>Reparents keeping the world position, rotation and scale (Unity 4).</summary>
        public Transform parent
        {
            get { return parentT; }
            set
            {
                if (ReferenceEquals(value, parentT)) return;
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                Engine.ChangeActive(gameObject, () =>
                {
                    Link(value);
                    position = p;
                    rotation = r;
                    Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                    localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
                });
            }
        }

        internal void Link(Transform newParent)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        Vector3 ToParent(Vector3 p) { return localRotation * Vector3.Scale(localScale, p) + localPosition; }

        Vector3 ToWorld(Vector3 p) { p = ToParent(p); return parentT == null ? p : parentT.ToWorld(p); }

        Vector3 FromWorld(Vector3 p)
        {
            if (parentT != null) p = parentT.FromWorld(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
        }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.ToWorld(localPosition); }
            set { localPosition = parentT == null ? value : parentT.FromWorld(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return parentT == null ? local : parentT.localToWorldMatrix * local;
            }
        }
    }
}
