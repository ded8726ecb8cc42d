using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shortcuts over Unity's shared random generator, so Random.InitState seeds these draws too. Int
/// ranges leave out the upper bound and float ranges include it, as Random.Range does.
/// </summary>
public static class Randomg
{
    /// <summary>
    /// Every run of draws between UseTemporarySeed and ReturnFromTemporarySeed starts from this
    /// seed, so it comes out the same each time.
    /// </summary>
    const int TEMPORARY_SEED = 0;

    /// <summary>
    /// One generator per open UseTemporarySeed, the latest on top. While any is open, draws come
    /// from the top one and Unity's generator is not touched.
    /// </summary>
    static Stack<System.Random> temporaryGenerators = new Stack<System.Random>();

    public static float Range(float min, float max)
    {
        if (temporaryGenerators.Count > 0)
            return min + (max - min) * (float)temporaryGenerators.Peek().NextDouble();
        return Random.Range(min, max);
    }

    public static int Range(int min, int max)
    {
        if (temporaryGenerators.Count > 0)
            return temporaryGenerators.Peek().Next(min, max);
        return Random.Range(min, max);
    }

    public static float Range(float max) => Range(0f, max);
    /// <summary>
    /// Each component is drawn on its own, so the result lies anywhere in the box between min and
    /// max.
    /// </summary>
    public static Vector2 Range(Vector2 min, Vector2 max) => new Vector2(Range(min.x, max.x), Range(min.y, max.y));
    public static float Range01() => Range(0f, 1f);

    public static bool Boolean() => Range(0, 2) == 0;

    /// <summary>
    /// A value in -amplitude..amplitude.
    /// </summary>
    public static float Symmetrical(float amplitude) => Range(-amplitude, amplitude);
    /// <summary>
    /// A value in mean - amplitude..mean + amplitude: Symmetrical(2, 0.5) lies in 1.5..2.5.
    /// </summary>
    public static float Symmetrical(float mean, float amplitude) => mean + Symmetrical(amplitude);
    /// <summary>
    /// Both ends are included: Symmetrical(2) gives -2, -1, 0, 1 or 2.
    /// </summary>
    public static int Symmetrical(int amplitude) => Range(-amplitude, amplitude + 1);

    /// <summary>
    /// Draws from here on come from a fresh generator on the temporary seed, until the matching
    /// ReturnFromTemporarySeed. Calls may nest.
    /// </summary>
    public static void UseTemporarySeed()
    {
        temporaryGenerators.Push(new System.Random(TEMPORARY_SEED));
    }

    /// <summary>
    /// Closes the latest UseTemporarySeed. Unity's generator was not drawn from in between, so
    /// its sequence goes on as if the temporary draws had not happened.
    /// </summary>
    public static void ReturnFromTemporarySeed()
    {
        temporaryGenerators.Pop();
    }
}
