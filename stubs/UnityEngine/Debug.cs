// Stand-in for the engine: the log, printed to the console.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => EngineLoop.Print("log: " + message);

        public static void LogWarning(object message) => EngineLoop.Print("warning: " + message);

        public static void LogError(object message) => EngineLoop.Print("error: " + message);
    }
}
