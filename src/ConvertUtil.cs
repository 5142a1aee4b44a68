/*
 * Converts loosely typed values to int, float, string or bool by parsing their string form, and
 * returns the caller's default when the value is null.
 */
using System;

public class ConvertUtil
{
    public static int ToInt32(object val, int ret = 0)
    {
        if (val != null)
        {
            // TryParse writes its out value even when parsing fails, so text that does not parse
            // gives 0, 0f or false rather than the passed default. The default survives only a
            // null input.
            Int32.TryParse(ToString(val), out ret);
        }
        return ret;
    }

    public static float ToFloat(object val, float ret = 0f)
    {
        if (val != null)
        {
            Single.TryParse(ToString(val), out ret);
        }
        return ret;
    }

    public static string ToString(object val, string ret = "")
    {
        if (val != null)
        {
            ret = val.ToString();
        }
        return ret;
    }

    public static bool ToBool(object val, bool ret = false)
    {
        if (val != null)
        {
            Boolean.TryParse(ToString(val), out ret);
        }
        return ret;
    }
}
