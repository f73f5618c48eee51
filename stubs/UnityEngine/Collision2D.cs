// Stand-in for Unity's engine: UnityEngine.Collision2D, sent with OnCollisionEnter2D.
namespace UnityEngine
{
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }
}
