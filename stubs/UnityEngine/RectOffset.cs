// Stand-in for the Unity engine: RectOffset, the padding of a layout.
using System;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int right { get; set; }
    }
}
