// Stand-in for the Unity engine's Debug: log messages go to the console (errors to standard error).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object p_message) => Console.WriteLine(p_message);

        public static void LogError(object p_message) => Console.Error.WriteLine("Error: " + p_message);
    }
}
