// Stand-in for Unity's engine: UnityEngine.AudioSource. Play reports the clip to the engine's
// SoundPlayed event; the source counts as playing until the clip's length has passed.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float endsAt = -1f;

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;

        public bool isPlaying => Time.unscaledTime < endsAt;

        public void Play()
        {
            if (clip == null) return;
            endsAt = Time.unscaledTime + clip.length;
            Engine.RaiseSound(clip);
        }
    }
}
