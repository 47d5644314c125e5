// Stand-in for the Unity engine: Debug, the engine log (messages go to Application.logMessageReceived and the host's sink).
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) { Runtime.Logging.Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Runtime.Logging.Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Runtime.Logging.Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Runtime.Logging.WriteException(exception); }

        // The editor's pause button: nothing to pause outside the editor.
        public static void Break() { }
    }
}
