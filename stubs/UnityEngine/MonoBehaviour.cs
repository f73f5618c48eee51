// Stand-in for Unity's engine: UnityEngine.MonoBehaviour. The engine calls Awake, Start, Update,
// FixedUpdate, LateUpdate and OnCollisionEnter2D by name, private ones included.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield, then from the engine's frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }
}
