// Stand-in for UnityEngine's Debug: each message is one line on standard error (standard output stays the player's).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("Log", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning", message);
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception", exception);
        }

        private static void Write(string kind, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Line breaks become " | " or spaces, so each message is one line; Unity keeps
            // multi-line messages.
            text = text.Replace("\r\n", " | ").Replace('\n', ' ').Replace('\r', ' ');
            Console.Error.WriteLine("[" + kind + "] " + text);
        }
    }
}
