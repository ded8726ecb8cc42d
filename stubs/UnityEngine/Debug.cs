// Stand-in for the Unity engine: Debug and LogType (one line on standard output per message).
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    /// <summary>
    /// Each message goes to standard output ("Warning: ", "Error: " or "Exception: " before the
    /// text) and to Application.logMessageReceived.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// False: this is a release build.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message, "");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, new StackTrace(1, false).ToString());
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        /// <summary>
        /// Pauses the editor in Unity; nothing here.
        /// </summary>
        public static void Break()
        {
        }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = "";
            if (type == LogType.Warning)
                prefix = "Warning: ";
            else if (type == LogType.Error || type == LogType.Assert)
                prefix = "Error: ";
            else if (type == LogType.Exception)
                prefix = "Exception: ";

            Console.WriteLine(type == LogType.Exception ? prefix + text + "\n" + stackTrace : prefix + text);
            Application.CallLogMessageReceived(text, stackTrace, type);
        }
    }
}
