// Stand-in for the Unity engine: AnimationCurve, Keyframe and WrapMode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        ClampForever = 8
    }

    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    /// <summary>
    /// Keys kept in time order. Between two keys the value follows the cubic Hermite spline set by
    /// the first key's out tangent and the second key's in tangent; before the first key and after
    /// the last one it stays at that key's value. The wrap modes are kept but not applied.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> keyList = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        /// <summary>A copy of the keys; setting replaces them all.</summary>
        public Keyframe[] keys
        {
            get { return keyList.ToArray(); }
            set
            {
                keyList = new List<Keyframe>();
                if (value == null)
                    return;
                foreach (Keyframe key in value)
                    AddKey(key);
            }
        }

        /// <summary>
        /// Inserts the key in time order and answers its index, or -1 when a key already sits at
        /// that time.
        /// </summary>
        public int AddKey(Keyframe key)
        {
            int index = 0;
            while (index < keyList.Count && keyList[index].time < key.time)
                index++;
            if (index < keyList.Count && keyList[index].time == key.time)
                return -1;
            keyList.Insert(index, key);
            return index;
        }

        public void RemoveKey(int index)
        {
            if (index < 0 || index >= keyList.Count)
                throw new ArgumentException("Index out of bounds.", "index");
            keyList.RemoveAt(index);
        }

        public float Evaluate(float time)
        {
            int count = keyList.Count;
            if (count == 0)
                return 0f;
            if (time <= keyList[0].time)
                return keyList[0].value;
            if (time >= keyList[count - 1].time)
                return keyList[count - 1].value;

            int next = 1;
            while (keyList[next].time < time)
                next++;
            Keyframe k0 = keyList[next - 1];
            Keyframe k1 = keyList[next];

            float dt = k1.time - k0.time;
            // An infinite tangent holds the value until the next key (a step).
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
                return k0.value;

            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }

        /// <summary>A straight line between the two points.</summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(
                new Keyframe(timeStart, valueStart, 0f, tangent),
                new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }
    }
}
