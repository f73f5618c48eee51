// Stand-in for Unity's engine: UnityEngine.ParticleSystem; no particles, the play count is kept.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public int playCount { get; private set; }

        public void Play() { playCount++; }

        public void Clear() { }
    }
}
