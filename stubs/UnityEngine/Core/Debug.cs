// Stand-in for UnityEngine.Debug (Unity engine): writes to the console ("[Warning] ", "[Error] ",
// "[Exception] " prefixes) and raises Application.logMessageReceived; drawing calls do nothing.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static readonly object s_Lock = new object();

        internal static void Write(LogType type, string message, string stackTrace)
        {
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : "[Error] ";
            lock (s_Lock) Console.WriteLine(prefix + message);
            Application.RaiseLog(message, stackTrace ?? "", type);
        }
        static string Str(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, Str(message), null); }
        /// <summary>
        /// The context argument is ignored in this stub; Unity logs the same message and uses the
        /// context only to link the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, Str(message), null); }
        public static void LogError(object message) { Write(LogType.Error, Str(message), null); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception == null ? "Null" : exception.GetType().Name + ": " + exception.Message, exception?.StackTrace);
            if (exception != null) lock (s_Lock) Console.WriteLine(exception.StackTrace);
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
