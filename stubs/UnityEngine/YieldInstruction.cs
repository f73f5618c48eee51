// Stand-in for Unity's engine: UnityEngine.YieldInstruction and the waits the game yields.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
