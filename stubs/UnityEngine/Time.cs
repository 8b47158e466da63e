// Stands in for UnityEngine.Time and Input: 60 frames a second of game time, and the one mouse press the host feeds.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static int s_Frame;

        public static float time => (float)s_Time;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => unscaledDeltaTime * timeScale;
        public static float unscaledDeltaTime => 1f / 60f;
    }

    public static class Input
    {
        internal static bool s_MouseDown;

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_MouseDown;
    }
}
