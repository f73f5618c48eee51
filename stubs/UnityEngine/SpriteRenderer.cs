// Stand-in for Unity's engine: UnityEngine.SpriteRenderer; nothing is drawn, the state is kept.
namespace UnityEngine
{
    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public int sortingOrder { get; set; }
    }
}
