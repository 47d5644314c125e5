// Stand-in for the Unity engine: the log pipe behind Debug (thread-safe; Application.logMessageReceived, then the host's sink).
using System;

namespace UnityEngine.Runtime
{
    internal static class Logging
    {
        static readonly object s_lock = new object();

        internal static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // By default, Unity records a stack trace for plain logs too, but here plain logs get
            // an empty one.
            string stack = type == LogType.Log ? "" : Environment.StackTrace;
            Dispatch(text, stack, type);
        }

        internal static void WriteException(Exception e)
        {
            if (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Dispatch(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);
        }

        static void Dispatch(string text, string stack, LogType type)
        {
            lock (s_lock)
            {
                try { Application.RaiseLog(text, stack, type); }
                catch (Exception e) { Hosting.Host.Sink?.Invoke(LogType.Exception, "log callback threw: " + e.Message, e.StackTrace ?? ""); }
                Hosting.Host.Sink?.Invoke(type, text, stack);
            }
        }
    }
}
