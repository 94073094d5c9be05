/*
 * Static wrappers over PlayerPrefs that also store bools as ints. A key that was never saved reads
 * as 0 or 0.0 from the getters.
 */
using UnityEngine;

public class MyUtils: MonoBehaviour
{
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void SetBool(string key, bool value)
    {
        // A bool is stored as 1 for true and 0 for false.
        if (value)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
        }
    }

    public static bool GetBool(string key)
    {
        int val = PlayerPrefs.GetInt(key);
        // Only an exact 1 reads as true, so a missing key or any other stored int reads as false.
        if (val == 1)
        {
            return true;
        }
        return false;
    }
}
