using System;
using System.Collections.Generic;

/// <summary>
/// Random helpers on UnityEngine.Random. Unlike Unity's own integer Range, Range(int, int)
/// includes its upper bound: Range(0, 1) is a coin flip and Range(0, list.Count - 1) any index.
/// </summary>
public static class EpicRandom
{
    #region Public Functions

    /// <summary>
    /// A whole number from min to max, both included.
    /// </summary>
    public static int Range(int min, int max)
    {
        return UnityEngine.Random.Range(min, max + 1);
    }

    /// <summary>
    /// A number from min to max, both included.
    /// </summary>
    public static float Range(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// A random element of the list, skipping any in ignore; the default value when none is left.
    /// </summary>
    public static T GetRandomElementOfList<T>(this List<T> list, List<T> ignore = null)
    {
        List<T> choices = ignore == null ? list : list.FindAll(element => !ignore.Contains(element));
        return choices.Count == 0 ? default(T) : choices[Range(0, choices.Count - 1)];
    }

    /// <summary>
    /// A random value of the enum whose underlying number is from min to max, both included.
    /// </summary>
    public static T GetRandomEnum<T>(int min, int max) where T : struct
    {
        return (T)Enum.ToObject(typeof(T), Range(min, max));
    }

    #endregion
}
