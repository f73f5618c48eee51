// Stand-in for Unity's engine: UnityEngine.WaitForFixedUpdate.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
