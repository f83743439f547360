// Stand-in for UnityEngine (Unity engine): Screen — a 1920x1080 landscape screen; the host may change it with SetResolution (EngineHost.Reset restores it).
namespace UnityEngine
{
    public static class Screen
    {
        static Screen()
        {
            EngineHost.Resetting += () => SetResolution(1920, 1080, true);
        }

        public static int width { get; private set; } = 1920;

        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
