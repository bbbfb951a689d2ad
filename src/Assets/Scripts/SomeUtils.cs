/*
 * Static helpers: cached WaitForSeconds and TimeSpan objects keyed by their value, a lookup for
 * components in children only, a generic swap, and a random sign and bool. Nothing here removes
 * cache entries, so each cache grows with every distinct key.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SomeUtils
{
    private static Dictionary<float, WaitForSeconds> _waitForSecondsDictionary = new Dictionary<float, WaitForSeconds>();
    public const float twoPI = 2 * Mathf.PI;
    /// <summary>
    /// Returns the same WaitForSeconds for equal durations, so repeated yields don't allocate a new
    /// object each time.
    /// </summary>
    public static WaitForSeconds waitForSeconds(float seconds)
    {
        if (!_waitForSecondsDictionary.ContainsKey(seconds))
        {
            _waitForSecondsDictionary.Add(seconds, new WaitForSeconds(seconds));
        }
        return _waitForSecondsDictionary[seconds];
    }

    public static T[] GetComponentsInChildrenWithoutSelf<T>(this Component root)
    {
        List<T> descendants = new List<T>();
        root.GetComponentsInChildren<T>(descendants);
        // Drops the root's own component from the results, leaving only its descendants.
        descendants.Remove(root.GetComponent<T>());
        return descendants.ToArray();
    }


    public static void swap<T>(ref T a, ref T b)
    {
        T temp = a;
        a = b;
        b = temp;
    }

    public static float getRandomSign()
    {
        // Returns -1 or 1 with roughly equal odds.
        return UnityEngine.Random.value > 0.5f ? -1f : 1f;
    }

    public static bool getRandomBool()
    {
        return UnityEngine.Random.value > 0.5f ? true : false;
    }

    private static Dictionary<long, System.TimeSpan> _fromMilliseconds = new Dictionary<long, System.TimeSpan>();
    /// <summary>
    /// Caches one TimeSpan per distinct millisecond value.
    /// </summary>
    public static System.TimeSpan getTimeSpanFromMilliseconds(long milliseconds)
    {
        if (!_fromMilliseconds.ContainsKey(milliseconds))
        {
            _fromMilliseconds.Add(milliseconds, System.TimeSpan.FromMilliseconds(milliseconds));
        }
        return _fromMilliseconds[milliseconds];
    }
}
