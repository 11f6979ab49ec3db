// Stand-in for UnityEngine.Debug: lines go to the EngineLoop's log (the Player prints them as they happen).
namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// A null message reaches the log as null here, whereas Unity writes "Null".
        /// </summary>
        public static void Log(object message) => EngineLoop.Log(message?.ToString());
        public static void LogWarning(object message) => EngineLoop.Log("Warning: " + message);
    }
}
