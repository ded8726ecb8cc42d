using System;

/// <summary>
/// Two values of the same type, with public fields like Tuple.
/// </summary>
[Serializable]
public class Pair<T>
{
    public T one;
    public T two;
}
