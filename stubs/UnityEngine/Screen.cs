// Stand-in for the Unity engine: Screen (a fixed 1920x1080 screen), Cursor and CursorMode.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        /// <summary>
        /// Nothing is drawn here.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }
}
