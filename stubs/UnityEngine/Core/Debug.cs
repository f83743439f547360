// Stand-in for UnityEngine (Unity engine): Debug — logs to the console; drawing is a no-op.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        // A release player's build, as the start runs.
        public static bool isDebugBuild => false;

        public static void Log(object message)
        {
            Console.WriteLine(message ?? "Null");
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("[Warning] " + message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            // Besides printing, each exception is kept in EngineHost.Exceptions, whereas Unity's
            // LogException only writes it to the console and log.
            EngineHost.Exceptions.Add(exception);
            Console.WriteLine("[Exception] " + exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
