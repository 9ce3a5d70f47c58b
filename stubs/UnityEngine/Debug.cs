// Stand-in for the Unity engine: Debug, one line to standard error per message.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine("Log: " + message); }

        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }

        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }

        public static void LogException(Exception exception)
        {
            Engine.Errors.Add(exception);
            Console.Error.WriteLine("Exception: " + exception);
        }
    }
}
