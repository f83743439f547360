/*
 * Fixed build flags: always a release, non-editor, non-debug build with ads, in-app purchases and
 * Firebase on.
 */
using UnityEngine;

namespace Sydelio.Common
{
    public class Build
    {
        public static bool IsEditor => false;

        public static bool IsDebug => false;

        public static bool IsRelease => true;
        
        public static bool IsAdsEnable => true;

        public static bool IsIapEnable => true;

        public static bool IsFirebaseEnable => true;
    }
}
