// Stand-in for the Unity engine: Random, one shared generator that InitState reseeds.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>A number from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * Value01();
        }

        /// <summary>A whole number from min included to max excluded; min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            long span = (long)max - min;
            return (int)(min + (long)Math.Floor(generator.NextDouble() * span));
        }

        /// <summary>A point spread evenly inside the circle of radius 1.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = Value01() * 2.0 * Math.PI;
                double radius = Math.Sqrt(Value01());
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }

        // From 0 to 1, both included.
        static float Value01()
        {
            return (float)(generator.Next() / (double)(int.MaxValue - 1));
        }
    }
}
