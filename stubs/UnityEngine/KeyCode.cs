// Stand-in for the Unity engine: KeyCode, the keys that the game reads (Unity's numbers).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Tab = 9,
        Return = 13,
        Escape = 27,
        BackQuote = 96,
        A = 97,
        C = 99,
        E = 101,
        K = 107,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        U = 117,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        RightShift = 303,
        LeftShift = 304,
        LeftControl = 306,
        LeftAlt = 308
    }
}
