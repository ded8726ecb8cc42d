/*
 * Extension methods on numbers, vectors and Color for bit access, range math, rounding and
 * formatting. Some build on each other: map goes through percent, and toNumberString goes through
 * roundInt. The float and double versions differ in how they clamp and round. All string
 * formatting shares one culture object that GetCulture creates on first use and then reuses.
 */
using System.Globalization;
using UnityEngine;

public static class PrimitiveExtenstion
{
    /// <summary>
    /// Null until GetCulture first runs, then holds nl-NL, whose number formats use a comma for
    /// decimals and a period between thousands.
    /// </summary>
    static CultureInfo cult;

    private static CultureInfo GetCulture()
    {
        if (cult is null)
            cult = new CultureInfo("nl-NL");

        return cult;
    }



    #region Int ===================================================================================================

    /// <summary>
    /// Counts binary digits as floor(log2 b) + 1, using a float logarithm: 5 gives log2 ≈ 2.32,
    /// floor 2, result 3 (binary 101).
    /// </summary>
    public static int bitsNeeded(this int b) {
        return Mathf.Log(b, 2).floorInt() + 1;
    }

    /// <summary>
    /// Position 0 is the lowest bit: 5 (binary 101) gives true at 0 and 2 and false at 1.
    /// </summary>
    public static bool getBit(this int b, int position) {
        return (b & (1 << position)) != 0;
    }

    public static bool getBit(this short b, int position) {
        return (b & (1 << position)) != 0;
    }

    public static bool getBit(this byte b, int position) {
        return (b & (1 << position)) != 0;
    }

    /// <summary>
    /// The mask is an int and the result is cast back to byte, so positions 8 and up leave the byte
    /// unchanged.
    /// </summary>
    public static byte setBit(this byte b, int position, bool state)
    {
        return state ? setBit1(b, position) : setBit0(b, position);
    }

    /// <summary>
    /// OR sets the bit: setBit1(5, 1) is 0101 | 0010 = 0111, which is 7.
    /// </summary>
    public static byte setBit1(this byte b, int position)
    {
        return (byte)(b | (1 << position));
    }

    /// <summary>
    /// AND with the inverted mask clears the bit: setBit0(7, 0) is 0111 &amp; 1110, which is 6.
    /// </summary>
    public static byte setBit0(this byte b, int position)
    {
        return (byte)(b & ~(1 << position));
    }

    /// <summary>
    /// C# uses only the low five bits of an int shift count, so position 32 acts like position 0.
    /// </summary>
    public static int setBit(this int b, int position, bool state)
    {
        return state ? setBit1(b, position) : setBit0(b, position);
    }

    public static int setBit1(this int b, int position)
    {
        return b | (1 << position);
    }

    public static int setBit0(this int b, int position)
    {
        return b & ~(1 << position);
    }

    #endregion
    #region Float ==================================================================================================

    /// <summary>
    /// True when main lies strictly between the two bounds, given in either order. Both
    /// 5.isBetween(10, 0) and 5.isBetween(0, 10) are true, and a value equal to either bound gives
    /// false.
    /// </summary>
    public static bool isBetween(this float main, float other1, float other2) => main < other1 ? main > other2 : main < other2;
    /// <summary>
    /// Open interval: a difference of exactly range gives false.
    /// </summary>
    public static bool isApproximately(this float main, float other, float range) => main < other + range && main > other - range;
    public static bool isApproximately(this float main, float other) => Mathf.Abs(main - other) < 0.00001f;

    /// <summary>
    /// Writes the larger value into other, so x.maximize(ref best) keeps a running maximum.
    /// minimize does the same with the smaller value.
    /// </summary>
    public static void maximize(this float main, ref float other) => other = main.max(other);
    public static void minimize(this float main, ref float other) => other = main.min(other);

    /// <summary>
    /// Not clamped: 15 over 0..10 gives 1.5. The percent overloads do the same division but clamp
    /// the result to 0..1.
    /// </summary>
    public static float normalize(this float value, float min, float max) => (value - min) / (max - min);
    /// <summary>
    /// Because it goes through the clamped percent, the result stays inside toMin..toMax. Mapping
    /// 15 from 0..10 to 0..100 gives 100, and 5 gives 50.
    /// </summary>
    public static float map(this float value, float fromMin, float fromMax, float toMin, float toMax) => toMin + (value.percent(fromMin, fromMax) * (toMax - toMin));

    public static float normalize(this float value, float max) => value / max;
    public static float percent(this float value, float min, float max) => Mathf.Clamp01((value - min) / (max - min));
    public static float percent(this float value, float max) => Mathf.Clamp01(value / max);

    /// <summary>
    /// Inverse of normalize and also unclamped: 0.5 over 10..20 gives 15, and 1.5 gives 25.
    /// </summary>
    public static float interpolate(this float value, float min, float max) => value * (max - min) + min;
    public static Vector2 interpolate(this float value, Vector2 min, Vector2 max) => value * (max - min) + min;
    public static Vector3 interpolate(this float value, Vector3 min, Vector3 max) => value * (max - min) + min;
    public static Color interpolate(this float value, Color min, Color max) => value * (max - min) + min;

    public static float max(this float main, float other) => main > other ? main : other;
    public static float min(this float main, float other) => main < other ? main : other;
    public static float abs(this float main) => main > 0 ? main : -main;
    /// <summary>
    /// Zero is not positive, so it gives -1, the same as a negative value.
    /// </summary>
    public static float sign(this float main) => main > 0 ? 1 : -1;
    public static float clamp(this float main, float min, float max) => main < min ? min : main > max ? max : main;
    /// <summary>
    /// The lower bound is fixed at 0. The overload without arguments clamps to 0..1.
    /// </summary>
    public static float clamp(this float main, float max) => main < 0 ? 0 : main > max ? max : main;
    public static float clamp(this float main) => main < 0 ? 0 : main > 1 ? 1 : main;

    public static float floor(this float main) => Mathf.Floor(main);
    public static float ceil(this float main) => Mathf.Ceil(main);
    public static float round(this float main) => Mathf.Round(main);

    public static int floorInt(this float main) => (int)Mathf.Floor(main);
    public static int ceilInt(this float main) => (int)Mathf.Ceil(main);
    /// <summary>
    /// Mathf.RoundToInt sends halves to the even integer, so 2.5 gives 2 and 3.5 gives 4, unlike
    /// the double roundInt below.
    /// </summary>
    public static int roundInt(this float main) => Mathf.RoundToInt(main);

    /// <summary>
    /// percent is not clamped: 0 gives main, 1 gives target, and 2 overshoots by the full
    /// difference.
    /// </summary>
    public static float lerp(this float main, float target, float percent) => main + (target - main) * percent;

    public static float mutate(this float main, float max) => main + Randomg.Symmetrical(max);

    /// <summary>
    /// Timeg.safeDelta with this value as the speed.
    /// </summary>
    public static float safeDelta(this float speed) => Timeg.safeDelta(speed);

    /// <summary>
    /// With decimals 0, roundInt rounds the value and "d" prints it without group separators, so
    /// 1234.6 gives 1235. Otherwise "n" uses nl-NL grouping and the decimal comma: 1234.5 with one
    /// decimal gives 1.234,5.
    /// </summary>
    public static string toNumberString(this float number, int decimals = 0) {
        return (decimals == 0) ? number.roundInt().ToString("d", GetCulture()) : number.ToString("n" + decimals, GetCulture());
    }

    #endregion
    #region Double =================================================================================================

    public static void maximize(this double main, ref double other) => other = main.max(other);
    public static void minimize(this double main, ref double other) => other = main.min(other);

    public static double normalize(this double value, double min, double max) => (value - min) / (max - min);
    public static double normalize(this double value, double max) => value / max;
    /// <summary>
    /// Clamps with explicit comparisons: 0 below min and 1 above max.
    /// </summary>
    public static double percent(this double value, double min, double max) => value < min ? 0 : value > max ? 1 : (value - min) / (max - min);
    public static double percent(this double value, double max) => value < 0 ? 0 : value > max ? 1 : (value / max);

    public static double interpolate(this double value, double min, double max) => value * (max - min) + min;

    public static double max(this double main, double other) => main > other ? main : other;
    public static double min(this double main, double other) => main < other ? main : other;
    public static double clamp(this double main, double min, double max) => main < min ? min : main > max ? max : main;
    public static double clamp(this double main, double max) => main < 0 ? 0 : main > max ? max : main;
    public static double clamp(this double main) => main < 0 ? 0 : main > 1 ? 1 : main;
    public static double abs(this double main) => main > 0 ? main : -main;
    public static double sign(this double main) => main > 0 ? 1 : -1;

    public static double floor(this double main) => System.Math.Floor(main);
    public static double ceil(this double main) => System.Math.Ceiling(main);
    public static double round(this double main) => System.Math.Round(main);

    public static int floorInt(this double main) => (int)System.Math.Floor(main);
    public static int ceilInt(this double main) => (int)System.Math.Ceiling(main);
    /// <summary>
    /// A fraction of .5 or more above the floor rounds up: 2.5 gives 3 and -2.5 gives -2.
    /// </summary>
    public static int roundInt(this double main) => main - floor(main) >= 0.5 ? ceilInt(main) : floorInt(main);

    public static double lerp(this double main, double target, double percent) => main + (target - main) * percent;

    /// <summary>
    /// max is cast to float for Randomg, so the offset has only float precision.
    /// </summary>
    public static double mutate(this double main, double max) => main + Randomg.Symmetrical((float)max);

    /// <summary>
    /// Same formatting as the float overload, but it uses the half-up double roundInt, so 2.5 gives
    /// 3.
    /// </summary>
    public static string toNumberString(this double number, int decimals = 0) {
        return (decimals == 0) ? number.roundInt().ToString("d", GetCulture()) : number.ToString("n" + decimals, GetCulture());
    }

    #endregion
    #region Int ======================================================================================================

    public static void maximize(this int main, ref int other) => other = main.max(other);
    public static void minimize(this int main, ref int other) => other = main.min(other);

    public static int max(this int main, int other) => main > other ? main : other;
    public static int min(this int main, int other) => main < other ? main : other;
    public static int clamp(this int main, int min, int max) => main < min ? min : main > max ? max : main;
    public static int abs(this int main) => main > 0 ? main : -main;
    public static int sign(this int main) => main > 0 ? 1 : -1;
    /// <summary>
    /// percent is an int, so it moves only in whole steps: lerp(10, 20, 2) is 10 + 10 * 2, which is
    /// 30.
    /// </summary>
    public static int lerp(this int main, int target, int percent) => main + (target - main) * percent;

    public static int mutate(this int main, int max) => main + Randomg.Symmetrical(max);

    /// <summary>
    /// "n0" puts periods between thousands in nl-NL: 1234567 gives 1.234.567.
    /// </summary>
    public static string toFormattedString(this int number) => number.ToString("n0", GetCulture());

    #endregion
    #region Vector =================================================================================================

    /// <summary>
    /// Returns a new vector with y replaced. Vector2 is a struct, so main itself is unchanged.
    /// </summary>
    public static Vector2 sety(this Vector2 main, float y) => new Vector2(main.x, y);
    /// <summary>
    /// Scales x only: (200, 20) times 0.5 gives (100, 20).
    /// </summary>
    public static Vector2 timesx(this Vector2 main, float factor) => new Vector2(main.x * factor, main.y);
    /// <summary>
    /// Drops z.
    /// </summary>
    public static Vector2 castxy(this Vector3 main) => new Vector2(main.x, main.y);
    public static float distance(this Vector2 main, Vector2 other) => (other - main).magnitude;
    /// <summary>
    /// Signed angle in degrees from main to other, counterclockwise positive: right to up gives 90,
    /// up to right gives -90.
    /// </summary>
    public static float angle(this Vector2 main, Vector2 other) => Vector2.SignedAngle(main, other);

    /// <summary>
    /// Each setter returns a new vector with one component replaced.
    /// </summary>
    public static Vector3 setx(this Vector3 main, float x) => new Vector3(x, main.y, main.z);
    public static Vector3 sety(this Vector3 main, float y) => new Vector3(main.x, y, main.z);
    public static Vector3 setz(this Vector3 main, float z) => new Vector3(main.x, main.y, z);
    /// <summary>
    /// z is 0.
    /// </summary>
    public static Vector3 castxy(this Vector2 main) => new Vector3(main.x, main.y, 0);
    /// <summary>
    /// Component by component: (2, 3, 4) times (1, 2, 0.5) gives (2, 6, 2).
    /// </summary>
    public static Vector3 times(this Vector3 main, Vector3 other) => new Vector3(main.x * other.x, main.y * other.y, main.z * other.z);
    /// <summary>
    /// Component by component; a zero component in other gives infinity or NaN there.
    /// </summary>
    public static Vector3 divide(this Vector3 main, Vector3 other) => new Vector3(main.x / other.x, main.y / other.y, main.z / other.z);
    public static Vector3 flipy(this Vector3 main) => new Vector3(main.x, -main.y, main.z);
    /// <summary>
    /// Turned a quarter counterclockwise about the z axis, to its left in the xy plane: (1, 0, z)
    /// gives (0, 1, z).
    /// </summary>
    public static Vector3 perpLz(this Vector3 main) => new Vector3(-main.y, main.x, main.z);
    public static float distance(this Vector3 main, Vector3 other) => (other - main).magnitude;
    /// <summary>
    /// percent is not clamped, so values above 1 go past target, as with the float lerp.
    /// </summary>
    public static Vector3 lerp(this Vector3 main, Vector3 target, float percent) => main + (target - main) * percent;

    #endregion
    #region Color ==================================================================================================

    /// <summary>
    /// Returns a new color with the alpha replaced and r, g and b kept.
    /// </summary>
    public static Color seta(this Color main, float a) => new Color(main.r, main.g, main.b, a);

    #endregion
    #region Bool =================================================================================================

    #endregion
}
