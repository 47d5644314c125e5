using System;
using UnityEngine;

namespace com.dalverex.logutil
{
    /// <summary>
    /// The game's log. Every message goes through to Unity's log (UnityEngine.Debug).
    /// The global Debug and App.Debug derive from it, so the scripts reach it as "Debug".
    /// </summary>
    public class Debug
    {
        /// <summary>How widely a message is printed; the scripts print at "all".</summary>
        public enum PrintLevel
        {
            all,
        }

        protected Debug()
        {
        }

        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void Log(object message, PrintLevel level)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void Log(object message, UnityEngine.Object context)
        {
            UnityEngine.Debug.Log(message, context);
        }

        public static void LogWarning(object message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        public static void LogWarning(object message, UnityEngine.Object context)
        {
            UnityEngine.Debug.LogWarning(message, context);
        }

        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public static void LogError(object message, UnityEngine.Object context)
        {
            UnityEngine.Debug.LogError(message, context);
        }

        public static void LogException(Exception exception)
        {
            UnityEngine.Debug.LogException(exception);
        }

        public static void Break()
        {
            UnityEngine.Debug.Break();
        }
    }
}
