// Stand-in for Unity's engine: UnityEngine.WaitForEndOfFrame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
