// Stand-in for Unity's engine: UnityEngine.Debug.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Engine.RaiseLog(message?.ToString() ?? "Null"); }
    }
}
