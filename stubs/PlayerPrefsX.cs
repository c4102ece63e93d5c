// Replacement for the community PlayerPrefsX helper, written from its callers: an int array is kept in
// PlayerPrefs as one string of comma-separated numbers. A key never set, or set to an empty array, reads
// back as an empty array.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
    public static int[] GetIntArray(string key)
    {
        string saved = PlayerPrefs.GetString(key);
        return saved == "" ? new int[0] : Array.ConvertAll(saved.Split(','), int.Parse);
    }

    public static void SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
    }
}
