// Stand-in for Unity's engine: UnityEngine.Animator; no animation runs, the last trigger is kept.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string lastTrigger { get; private set; }
        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) { lastTrigger = name; }

        public void Play(int stateNameHash, int layer, float normalizedTime) { }
    }
}
