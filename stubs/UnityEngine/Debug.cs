// Stand-in for Unity's UnityEngine.Debug and Gizmos (log lines go to the console; drawing does nothing).
using System;
using System.Linq;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        // One line on stdout; warnings and errors prefixed with their type; an exception with the place it was thrown.
        static void Write(LogType type, object message)
        {
            var e = message as Exception;
            var text = e == null ? (message == null ? "Null" : message.ToString()) : e.GetType().FullName + ": " + e.Message + Where(e);
            var line = type == LogType.Log ? text : type + ": " + text;
            Console.Out.WriteLine(line.Replace("\r", "").Replace('\n', ' '));
            Application.Log(text, e == null ? "" : e.StackTrace ?? "", type);
        }

        static string Where(Exception e)
        {
            var frame = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
            return frame == null ? "" : " (" + frame + ")";
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
