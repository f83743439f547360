/*
 * The game's logger. Errors always reach the console; IsEnable tells whether the build also keeps
 * its verbose logs, which only a debug or editor build does.
 */
using UnityEngine;

namespace Sydelio.Common
{
    public static class Logs
    {
        public static bool IsEnable()
        {
            return Build.IsDebug || Build.IsEditor;
        }

        public static void LogError(object message)
        {
            Debug.LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Debug.LogErrorFormat(format, args);
        }
    }
}
