// Stand-in for Unity's engine: UnityEngine.Coroutine, one running routine and what it waits for.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int readyFrame;
        internal int readyFixedStep;
        internal float resumeAt;
    }
}
