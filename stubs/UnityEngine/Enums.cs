// Stand-in for the Unity engine: small enums and constants (TextAnchor, Space, SleepTimeout, RenderTextureFormat).
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        MiddleLeft = 3,
        MiddleRight = 5
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum RenderTextureFormat
    {
        Default = 7
    }
}
