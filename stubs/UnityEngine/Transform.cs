// Stand-in for Unity's engine: UnityEngine.Transform, a position, rotation and scale relative to a
// parent.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// With worldPositionStays, only world position and rotation are restored here and localScale
    /// is left as it was, unlike Unity, which also adjusts localScale to keep the world scale.
    /// </summary>
    public class Transform : Component
    {
        private Transform parentTr;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTr;
            set => SetParent(value, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            parentTr?.children.Remove(this);
            parentTr = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Engine.ActiveChanged(gameObject, wasActive);
        }

        public Transform root => parentTr == null ? this : parentTr.root;

        public Vector3 position
        {
            get => parentTr == null ? localPosition : parentTr.TransformPoint(localPosition);
            set => localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTr == null ? localRotation : parentTr.rotation * localRotation;
            set => localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                return parentTr == null ? s : Vector3.Scale(parentTr.lossyScale, s);
            }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTr == null ? local : parentTr.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTr != null) p = parentTr.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        private static float Div(float a, float b) => b == 0 ? 0 : a / b;

        /// <summary>
        /// Finds a descendant by a '/'-separated path of names, inactive ones included; empty parts
        /// are ignored.
        /// </summary>
        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform child in cur.children)
                {
                    if (!child.destroyed && child.gameObject.name == part) { next = child; break; }
                }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        internal IEnumerable<Transform> Children => children;

        internal void Detach()
        {
            parentTr?.children.Remove(this);
            parentTr = null;
        }
    }
}
