// Stand-in for Unity's engine: UnityEngine.Application.
namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; }

        public static void Quit() { Engine.RaiseQuit(); }
    }
}
