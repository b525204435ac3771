/*
 * Converts raw config cell strings into typed values: null or empty input gives 0 or "", and any
 * other text must parse or the call throws.
 */
using System.Globalization;
using UnityEngine;

public class ConfigTool
{

    public static int ToInt(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }
        return int.Parse(str);
    }

    public static float ToFloat(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }
        // Invariant culture makes a value such as "1.5" parse the same whatever the device locale.
        return float.Parse(str, CultureInfo.InvariantCulture);
    }

    public static string ToString(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return "";
        }
        return str;
    }
}
