/*
 * Stores booleans, Vector3 values and int, float and string arrays in Unity's PlayerPrefs, which
 * itself keeps only ints, floats and strings. Booleans map to 1 or 0 ints, and arrays are joined
 * into one string with a separator ('|' for numbers, a newline by default for strings) and split
 * again on read. A Vector3 goes through the float-array path as three elements. Getters return an
 * empty array when the key is absent, or in their default overloads an array filled with the given
 * value.
 */
using UnityEngine;
using System;
using System.Text;

[System.Serializable]
public class PlayerPrefsX : MonoBehaviour
{

    static public void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, (value) ? 1 : 0);
    }

    static public bool GetBool(string name)
    {
        // Any stored int other than 1 reads as false, as does a missing key, since GetInt then
        // returns 0.
        return PlayerPrefs.GetInt(name) == 1 ? true : false;
    }

    static public bool GetBool(string name, bool defaultValue)
    {
        // HasKey separates a missing key from a stored false, which plain GetBool cannot do.
        return PlayerPrefs.HasKey(name) ? GetBool(name) : defaultValue;
    }

    static public bool SetVector3(string key, Vector3 vector)
    {
        return PlayerPrefsX.SetFloatArray(key, new float[3] { vector.x, vector.y, vector.z });
    }

    static public Vector3 GetVector3(string key)
    {
        float[] tempArray = PlayerPrefsX.GetFloatArray(key);
        // Fewer than three stored elements, including a missing key, yields Vector3.zero, and any
        // extra elements are ignored.
        return (tempArray.Length >= 3) ? new Vector3(tempArray[0], tempArray[1], tempArray[2]) : Vector3.zero;
    }

    static public bool SetIntArray(string key, int[] intArray)
    {
        // An empty array is not stored at all and returns false, so the key keeps any earlier
        // value.
        if (intArray.Length == 0) return false;

        StringBuilder stringBuilder = new StringBuilder();
        int i = 0;

        // Separators go after all but the last element; e.g. {4, 7, 9} becomes "4|7|9".
        for (; i < intArray.Length - 1; i++)
            stringBuilder.Append(intArray[i]).Append("|");
        stringBuilder.Append(intArray[i]);

        // Any exception from SetString becomes a false return instead of propagating.
        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    static public int[] GetIntArray(string key)
    {
        if (!PlayerPrefs.HasKey(key))
            return new int[0];
        // A stored string with no separator yields a one-element array.
        string[] stringArray = PlayerPrefs.GetString(key).Split('|');
        int[] intArray = new int[stringArray.Length];

        for (int i = 0; i < stringArray.Length; i++)
            intArray[i] = UnityScript.Lang.UnityBuiltins.parseInt(stringArray[i]);

        return intArray;
    }

    static public int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            // The default array holds defaultSize copies of defaultValue; when the key exists both
            // are ignored and the stored length wins.
            int[] intArray = new int[defaultSize];
            for (int i = 0; i < defaultSize; i++)
                intArray[i] = defaultValue;
            return intArray;
        }

        return GetIntArray(key);
    }

    static public bool SetFloatArray(string key, float[] floatArray)
    {
        if (floatArray.Length == 0) return false;

        StringBuilder stringBuilder = new StringBuilder();
        int i = 0;

        // Same '|'-joined layout as SetIntArray, also used by SetVector3 for its three components.
        for (; i < floatArray.Length - 1; i++)
            stringBuilder.Append(floatArray[i]).Append("|");
        stringBuilder.Append(floatArray[i]);

        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    static public float[] GetFloatArray(string key)
    {
        if (!PlayerPrefs.HasKey(key))
            return new float[0];

        string[] stringArray = PlayerPrefs.GetString(key).Split('|');
        float[] floatArray = new float[stringArray.Length];

        for (int i = 0; i < stringArray.Length; i++)
            floatArray[i] = UnityScript.Lang.UnityBuiltins.parseFloat(stringArray[i]);

        return floatArray;
    }

    static public float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            float[] floatArray = new float[defaultSize];
            for (int i = 0; i < defaultSize; i++)
                floatArray[i] = defaultValue;
            return floatArray;
        }

        return GetFloatArray(key);
    }

    static public bool SetStringArray(string key, string[] stringArray, char separator)
    {
        // Only empty arrays are refused; an element containing the separator is not escaped, so
        // reading it back splits it into extra elements.
        if (stringArray.Length == 0) return false;

        try
        {
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    static public bool SetStringArray(string key, string[] stringArray)
    {
        // Newline is the default separator, matching the one-argument GetStringArray.
        return PlayerPrefsX.SetStringArray(key, stringArray, '\n') ? true : false;
    }

    static public string[] GetStringArray(string key, char separator)
    {
        // The separator must match the one used when storing, or the string comes back unsplit or
        // split in the wrong places.
        return !PlayerPrefs.HasKey(key) ? new string[0] : PlayerPrefs.GetString(key).Split(separator);
    }

    static public string[] GetStringArray(string key)
    {
        return !PlayerPrefs.HasKey(key) ? new string[0] : PlayerPrefs.GetString(key).Split('\n');
    }

    static public string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            string[] stringArray = new string[defaultSize];
            for (int i = 0; i < defaultSize; i++)
                stringArray[i] = defaultValue;

            return stringArray;
        }

        // Split keeps empty entries, so {"a", "", "b"} stored as "a\n\nb" comes back with three
        // elements.
        return PlayerPrefs.GetString(key).Split(separator);
    }

    static public string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        // Delegates with newline as separator, like the other default-separator overloads.
        return GetStringArray(key, '\n', defaultValue, defaultSize);
    }

}
