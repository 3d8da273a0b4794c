/*
 * Caches the string for each integer, formatted with at least two digits, so the same number is
 * not formatted again.
 */
using UnityEngine;
using System.Collections.Generic;
public static class HourToStringOptimizer  {

    static Dictionary<int, string> IntToStringLookup = new Dictionary<int, string>();
    static int maxIndex = 60;

    public static string GetStringNumber(int index)
    {
        if (IntToStringLookup.ContainsKey(index))
        {
            return IntToStringLookup[index];
        }
        else
        {
            return AddIndex(index);
        }


    }

    public static string AddIndex(int index)
    {
        // Uses the format "00": 5 gives "05" and 123 gives "123". Calling this directly for an
        // index already cached throws, because Dictionary.Add rejects duplicate keys.
        IntToStringLookup.Add(index, index.ToString("00"));

        return IntToStringLookup[index];
    }
}
