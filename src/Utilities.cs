using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Utilities
{
    private static System.Random rng = new System.Random();
    private static List<SuffixPair> _suffixPairList = new List<SuffixPair>();
    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    private static void FillList()
    {
        if (_suffixPairList.Count == 0)
        {
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 357, SuffixName = "eq"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 354, SuffixName = "ep"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 351, SuffixName = "eo"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 348, SuffixName = "en"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 345, SuffixName = "em"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 342, SuffixName = "el"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 339, SuffixName = "ek"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 336, SuffixName = "ej"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 333, SuffixName = "ei"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 330, SuffixName = "eh"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 327, SuffixName = "eg"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 324, SuffixName = "ef"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 321, SuffixName = "ee"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 318, SuffixName = "ed"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 315, SuffixName = "ec"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 312, SuffixName = "eb"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 309, SuffixName = "ea"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 306, SuffixName = "dt"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 303, SuffixName = "ds"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 300, SuffixName = "dr"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 297, SuffixName = "dq"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 294, SuffixName = "dp"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 291, SuffixName = "do"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 288, SuffixName = "dn"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 285, SuffixName = "dm"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 282, SuffixName = "dl"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 279, SuffixName = "dk"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 276, SuffixName = "dj"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 273, SuffixName = "di"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 270, SuffixName = "dh"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 267, SuffixName = "dg"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 264, SuffixName = "df"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 261, SuffixName = "de"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 258, SuffixName = "dd"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 255, SuffixName = "dc"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 252, SuffixName = "db"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 249, SuffixName = "da"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 246, SuffixName = "cz"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 243, SuffixName = "cy"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 240, SuffixName = "cx"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 237, SuffixName = "cw"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 234, SuffixName = "cv"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 231, SuffixName = "cu"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 228, SuffixName = "ct"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 225, SuffixName = "cs"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 222, SuffixName = "cr"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 219, SuffixName = "cq"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 216, SuffixName = "cp"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 213, SuffixName = "co"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 210, SuffixName = "cn"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 207, SuffixName = "cm"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 204, SuffixName = "cl"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 201, SuffixName = "ck"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 198, SuffixName = "cj"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 195, SuffixName = "ci"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 192, SuffixName = "ch"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 189, SuffixName = "cg"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 186, SuffixName = "cf"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 183, SuffixName = "ce"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 180, SuffixName = "cd"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 177, SuffixName = "cc"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 174, SuffixName = "cb"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 171, SuffixName = "ca"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 168, SuffixName = "bz"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 165, SuffixName = "by"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 162, SuffixName = "bx"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 159, SuffixName = "bw"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 156, SuffixName = "bv"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 153, SuffixName = "bu"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 150, SuffixName = "bt"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 147, SuffixName = "bs"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 144, SuffixName = "br"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 141, SuffixName = "bq"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 138, SuffixName = "bp"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 135, SuffixName = "bo"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 132, SuffixName = "bn"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 129, SuffixName = "bm"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 126, SuffixName = "bl"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 123, SuffixName = "bk"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 120, SuffixName = "bj"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 117, SuffixName = "bi"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 114, SuffixName = "bh"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 111, SuffixName = "bg"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 108, SuffixName = "bf"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 105, SuffixName = "be"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 102, SuffixName = "bd"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 99, SuffixName = "bc"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 96, SuffixName = "bb"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 93, SuffixName = "ba"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 90, SuffixName = "az"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 87, SuffixName = "ay"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 84, SuffixName = "ax"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 81, SuffixName = "aw"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 78, SuffixName = "av"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 75, SuffixName = "au"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 72, SuffixName = "at"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 69, SuffixName = "as"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 66, SuffixName = "ar"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 63, SuffixName = "aq"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 60, SuffixName = "ap"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 57, SuffixName = "ao"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 54, SuffixName = "an"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 51, SuffixName = "am"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 48, SuffixName = "al"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 45, SuffixName = "ak"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 42, SuffixName = "aj"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 39, SuffixName = "ai"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 36, SuffixName = "ah"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 33, SuffixName = "ag"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 30, SuffixName = "af"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 27, SuffixName = "ae"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 24, SuffixName = "ad"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 21, SuffixName = "ac"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 18, SuffixName = "ab"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 15, SuffixName = "aa"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 12, SuffixName = "T"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 9, SuffixName = "B"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 6, SuffixName = "M"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 3, SuffixName = "K"});
            _suffixPairList.Add(new SuffixPair() {DecimalValue = 0, SuffixName = string.Empty});
        }
    }

    private class SuffixPair
    {
        public int DecimalValue { get; set; }
        public string SuffixName { get; set; }
    }

    public static string NiceCurrencyFormatFromReddit(double valueToConvert, int round = 2)
    {
        FillList();
        valueToConvert = Math.Round(valueToConvert, round);
        string output;
        SuffixPair selectedValuePair = _suffixPairList.FirstOrDefault(x => Math.Log10(valueToConvert) >= x.DecimalValue);
        if (selectedValuePair != null)
        {
            if (valueToConvert > 1000)
            {
                output = (valueToConvert / double.Parse("1e" + selectedValuePair.DecimalValue)).ToString("N") + " " +
                         selectedValuePair.SuffixName;
            }
            else
            {
                output = Convert.ToInt32(valueToConvert).ToString();
            }
        }
        else
            return "0";
        return output;
    }

    public static string NiceCurrencyFormat(this double valueToConvert, int round = 2)
    {
        return NiceCurrencyFormatFromReddit(valueToConvert, round);
    }

    /// <summary>
    /// Нормально отображает время независимо от количества прошедшего времени
    /// </summary>
    public static string NiceReadableTime(TimeSpan t)
    {
        string output = string.Format("{0}:{1:D2}:{2:D2}"
            , (int)t.TotalHours
            , t.Minutes
            , t.Seconds
            );
        return output;
    }

    public static string NiceReadableTime2Digit(TimeSpan t)
    {
        string output = string.Format("{0}:{1:D2}"
            , t.Minutes
            , t.Seconds
            );
        return output;
    }

    public static string NiceReadableHoursMinutes(this TimeSpan t)
    {
        string output = string.Format("{0}h:{1:D2}m"
            , t.Hours
            , t.Minutes
            );
        return output;
    }

    public static string NiceReadableHoursMinutesSeconds(TimeSpan t)
    {
        string output = string.Format("{0}h:{1:D2}m:{2:D2}s"
            , t.Hours
            , t.Minutes
            , t.Seconds
            );
        return output;
    }

    public static string NiceReadableDaysHoursMinutesSeconds(TimeSpan t)
    {
        string output;
        if (t.Days > 0)
        {
            output = string.Format("{0}d:{1:D2}h:{2:D2}m:{3:D2}s"
                , t.Days
                , t.Hours
                , t.Minutes
                , t.Seconds
            );
        }
        else
            output = string.Format("{0}h:{1:D2}m:{2:D2}s"
                , t.Hours
                , t.Minutes
                , t.Seconds
            );

        return output;
    }

    /// <summary>
    /// Функция отображает время в разных вариантах, в зависимости от выбора
    /// </summary>
    public static string FloatToTime(float toConvert, string format)
    {
        switch (format)
        {
            case "00.0":
                return string.Format("{0:00}.{1:0}", Mathf.Floor(toConvert) % 60, Mathf.Floor((toConvert * 10) % 10));

            case "#0.0":
                return string.Format("{0:#0}.{1:0}", Mathf.Floor(toConvert) % 60, Mathf.Floor((toConvert * 10) % 10));

            case "00.00":
                return string.Format("{0:00}.{1:00}", Mathf.Floor(toConvert) % 60, Mathf.Floor((toConvert * 100) % 100));

            case "00.000":
                return string.Format("{0:00}.{1:000}", Mathf.Floor(toConvert) % 60,
                    Mathf.Floor((toConvert * 1000) % 1000));

            case "#00.000":
                return string.Format("{0:#00}.{1:000}", Mathf.Floor(toConvert) % 60,
                    Mathf.Floor((toConvert * 1000) % 1000));

            case "#0:00":
                return string.Format("{0:#0}:{1:00}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60);

            case "#00:00":
                return string.Format("{0:#00}:{1:00}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60);

            case "0:00.0":
                return string.Format("{0:0}:{1:00}.{2:0}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60,
                    Mathf.Floor((toConvert * 10) % 10));

            case "#0:00.0":
                return string.Format("{0:#0}:{1:00}.{2:0}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60,
                    Mathf.Floor((toConvert * 10) % 10));

            case "0:00.00":
                return string.Format("{0:0}:{1:00}.{2:00}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60,
                    Mathf.Floor((toConvert * 100) % 100));
            case "#0:00.00":
                return string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60,
                    Mathf.Floor((toConvert * 100) % 100));

            case "0:00.000":
                return string.Format("{0:0}:{1:00}.{2:000}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60,
                    Mathf.Floor((toConvert * 1000) % 1000));

            case "#0:00.000":
                return string.Format("{0:#0}:{1:00}.{2:000}", Mathf.Floor(toConvert / 60), Mathf.Floor(toConvert) % 60,
                    Mathf.Floor((toConvert * 1000) % 1000));
        }

        return "error";
    }

    public static bool isAppInstalled(string bundleID)
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject> ("getPackageManager");

        Debug.Log(" ********LaunchOtherApp " );
        AndroidJavaObject launchIntent = null;
        //if the app is installed, no errors. Else, doesn't get past next line
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject> ("getLaunchIntentForPackage",bundleID);
        }
        catch (Exception ex)
        {
            Debug.Log("exception" + ex.Message);
        }
        up.Dispose();
        ca.Dispose();
        packageManager.Dispose();

        if (launchIntent == null)
            return false;
        else
        {
            launchIntent.Dispose();
            return true;
        }
#else
        return true;
#endif
    }
}
