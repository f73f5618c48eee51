// Stand-in for Unity's engine: UnityEngine.Collider2D, an axis-aligned shape for the plain physics
// (rotation is ignored).
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        /// <summary>The Rigidbody2D on this object or an ancestor; null for a static collider.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal bool IsLive => !destroyed && enabled && gameObject.activeInHierarchy;

        internal Vector2 Center => transform.TransformPoint(offset);

        internal abstract Vector2 HalfExtents { get; }

        /// <summary>Distance from a point to the shape, 0 inside it.</summary>
        internal virtual float Distance(Vector2 p)
        {
            Vector2 c = Center, h = HalfExtents;
            float dx = System.Math.Max(0, Mathf.Abs(p.x - c.x) - h.x);
            float dy = System.Math.Max(0, Mathf.Abs(p.y - c.y) - h.y);
            return new Vector2(dx, dy).magnitude;
        }

        protected Vector2 AbsScale
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }
    }
}
