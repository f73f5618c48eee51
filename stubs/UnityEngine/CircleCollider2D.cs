// Stand-in for Unity's engine: UnityEngine.CircleCollider2D.
namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        private float WorldRadius
        {
            get
            {
                Vector2 s = AbsScale;
                return radius * System.Math.Max(s.x, s.y);
            }
        }

        internal override Vector2 HalfExtents => new Vector2(WorldRadius, WorldRadius);

        internal override float Distance(Vector2 p) => System.Math.Max(0, (p - Center).magnitude - WorldRadius);
    }
}
