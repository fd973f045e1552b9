using System;
using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
    // Also an extension: DateTime.Now.SameDay(other).
    public static bool SameDay(this DateTime a, DateTime b)
    {
        return a.Date == b.Date;
    }

    // Calendar days from first to now.
    public static double HasDay(DateTime now, DateTime first)
    {
        return (now.Date - first.Date).TotalDays;
    }

    // Milliseconds since 1970-01-01 UTC.
    public static long GetTimeStamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    // "hh:mm:ss", or "mm:ss" without hours.
    public static string clockFormat(int seconds, bool showHours)
    {
        int s = seconds % 60;
        if (showHours)
        {
            int h = seconds / 3600;
            int m = seconds / 60 % 60;
            return string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
        }
        return string.Format("{0:00}:{1:00}", seconds / 60, s);
    }

    // min inclusive, max exclusive.
    public static int CountRoundRandom(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static float CountRoundRandom(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static T GetRandomInList<T>(List<T> list)
    {
        if (list.Count == 0)
        {
            return default(T);
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    // count different items of the list (all of them when it is shorter), in random order.
    public static List<T> GetRandomItemInList<T>(List<T> list, int count)
    {
        List<T> result = new List<T>(list);
        randomList(result);
        if (count < result.Count)
        {
            result.RemoveRange(count, result.Count - count);
        }
        return result;
    }

    // Shuffles the list in place.
    public static void randomList<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    public static T GetItemByWeight<T>(List<T> list) where T : IWeight
    {
        int total = 0;
        foreach (T item in list)
        {
            total += item.Weight;
        }
        int value = UnityEngine.Random.Range(0, total);
        foreach (T item in list)
        {
            value -= item.Weight;
            if (value < 0)
            {
                return item;
            }
        }
        return default(T);
    }

    // Picks a key; each value is that key's weight.
    public static T CalcWeightSection<T>(Dictionary<T, int> weights)
    {
        int total = 0;
        foreach (KeyValuePair<T, int> pair in weights)
        {
            total += pair.Value;
        }
        int value = UnityEngine.Random.Range(0, total);
        foreach (KeyValuePair<T, int> pair in weights)
        {
            value -= pair.Value;
            if (value < 0)
            {
                return pair.Key;
            }
        }
        return default(T);
    }

    // Each element is its own weight; returns the chosen element.
    public static int GetValueByWeight(List<int> weights)
    {
        int total = 0;
        foreach (int weight in weights)
        {
            total += weight;
        }
        int value = UnityEngine.Random.Range(0, total);
        foreach (int weight in weights)
        {
            value -= weight;
            if (value < 0)
            {
                return weight;
            }
        }
        return 0;
    }

    // A point on the ground plane around center, between minRange and maxRange away.
    public static Vector3 GetRandomPointInRange(Vector3 center, float minRange, float maxRange)
    {
        float angle = UnityEngine.Random.Range(0f, 360f) * Mathf.Deg2Rad;
        float range = UnityEngine.Random.Range(minRange, maxRange);
        return center + new Vector3(Mathf.Cos(angle) * range, 0, Mathf.Sin(angle) * range);
    }

    // The angle in degrees from v1 to v2 around the axis n, with the sign of the turn about n.
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }
}
