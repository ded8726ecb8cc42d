// Stand-in for the Unity engine: Gradient and its colour and alpha keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    /// <summary>
    /// Colour blended linearly between colour keys and alpha between alpha keys (keys in time
    /// order); a new gradient is white and opaque from 0 to 1.
    /// </summary>
    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } =
            { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };

        public GradientAlphaKey[] alphaKeys { get; set; } =
            { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public Color Evaluate(float time)
        {
            Color color = Color.white;
            GradientColorKey[] ck = colorKeys;
            if (ck != null && ck.Length > 0)
            {
                float t;
                int i = FindSegment(Array.ConvertAll(ck, k => k.time), time, out t);
                color = Color.LerpUnclamped(ck[i].color, ck[Math.Min(i + 1, ck.Length - 1)].color, t);
            }
            GradientAlphaKey[] ak = alphaKeys;
            if (ak != null && ak.Length > 0)
            {
                float t;
                int i = FindSegment(Array.ConvertAll(ak, k => k.time), time, out t);
                float from = ak[i].alpha;
                color.a = from + (ak[Math.Min(i + 1, ak.Length - 1)].alpha - from) * t;
            }
            else
                color.a = 1f;
            return color;
        }

        // Index of the key that starts the segment holding time, and how far along it time is
        // (0 before the first key, 1 after the last).
        static int FindSegment(float[] times, float time, out float t)
        {
            t = 0f;
            if (time <= times[0])
                return 0;
            int last = times.Length - 1;
            if (time >= times[last])
            {
                t = 1f;
                return Math.Max(last - 1, 0);
            }
            int i = 0;
            while (times[i + 1] <= time)
                i++;
            t = (time - times[i]) / (times[i + 1] - times[i]);
            return i;
        }
    }
}
