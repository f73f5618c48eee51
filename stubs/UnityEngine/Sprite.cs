// Stand-in for Unity's engine: UnityEngine.Sprite, a blank placeholder with a name.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
}
