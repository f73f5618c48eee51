// Stand-in for Unity's engine: UnityEngine.BoxCollider2D.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 HalfExtents
        {
            get
            {
                Vector2 s = AbsScale;
                return new Vector2(size.x * s.x * 0.5f, size.y * s.y * 0.5f);
            }
        }
    }
}
