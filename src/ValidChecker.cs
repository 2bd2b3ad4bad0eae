/*
 * Static length checks for the ID and password, each 6 to 40 characters inclusive, plus a loose
 * address shape for the ID. Inputs must not be null, since .Length is read first.
 */
using System;

public class ValidChecker
{
    public const int ID_LEN_MIN = 6;
    public const int ID_LEN_MAX = 40;

    public const int PWD_LEN_MIN = 6;
    public const int PWD_LEN_MAX = 40;

    public static bool CheckID(string strID)
    {
        if (strID.Length < ID_LEN_MIN)
        {
            return false;
        }

        if (strID.Length > ID_LEN_MAX)
        {
            return false;
        }

        int nAt = strID.IndexOf("@");
        int nLastDot = strID.LastIndexOf(".");
        if (nAt < 0 || nLastDot < 0 || nAt > nLastDot)
        {
            return false;
        }

        return true;
    }

    public static bool CheckPwd(string strPwd)
    {
        if (strPwd.Length < PWD_LEN_MIN)
        {
            return false;
        }

        if (strPwd.Length > PWD_LEN_MAX)
        {
            return false;
        }

        return true;
    }

    public static string GetIDText()
    {
        return ID_LEN_MIN.ToString() + " ~ " + ID_LEN_MAX.ToString();
    }

    public static string GetPWDText()
    {
        return PWD_LEN_MIN.ToString() + " ~ " + PWD_LEN_MAX.ToString();
    }
}
