using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Helpers shared by the scripts: version and number comparison, time and number text, picture
/// checks, NGUI widget helpers, and the encoding of the config file (website.sc) and of the
/// saved password.
/// </summary>
public static class BaseFunc
{
    /// <summary>
    /// The key setting of the config encoding (decodeAES), set at start: the server that serves
    /// website.sc encodes with the same string.
    /// </summary>
    public static string st_sConfigKey = string.Empty;

    //////////////////////
    // encoding          //
    //////////////////////
    /// <summary>
    /// Decodes Base64( IV(16 bytes) + AES-256-CBC-PKCS7(UTF-8 text) ) with the key
    /// SHA-256(UTF-8(st_sConfigKey)). Empty when the text is empty or does not decode.
    /// </summary>
    public static string decodeAES(string sEncoded)
    {
        if (string.IsNullOrEmpty(sEncoded))
        {
            return string.Empty;
        }
        try
        {
            byte[] data = Convert.FromBase64String(sEncoded.Trim());
            if (data.Length <= 16)
            {
                return string.Empty;
            }
            using (Aes aes = CreateAes())
            {
                byte[] iv = new byte[16];
                Buffer.BlockCopy(data, 0, iv, 0, 16);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, 16, data.Length - 16);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("decodeAES: " + e.Message);
            return string.Empty;
        }
    }

    /// <summary>The encoding decodeAES reads, with a fresh IV.</summary>
    public static string encodeAES(string sPlain)
    {
        if (string.IsNullOrEmpty(sPlain))
        {
            return string.Empty;
        }
        using (Aes aes = CreateAes())
        {
            aes.GenerateIV();
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(sPlain);
                byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                byte[] data = new byte[16 + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, data, 0, 16);
                Buffer.BlockCopy(cipher, 0, data, 16, cipher.Length);
                return Convert.ToBase64String(data);
            }
        }
    }

    private static Aes CreateAes()
    {
        Aes aes = Aes.Create();
        aes.KeySize = 256;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        using (SHA256 sha = SHA256.Create())
        {
            aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(st_sConfigKey));
        }
        return aes;
    }

    //////////////////////
    // comparison        //
    //////////////////////
    /// <summary>Compares dotted versions number by number ("1.10.0" is above "1.9"): -1, 0 or 1.</summary>
    public static int CompareVersion(string sVersionA, string sVersionB)
    {
        string[] partsA = sVersionA.Split('.');
        string[] partsB = sVersionB.Split('.');
        int iCount = Math.Max(partsA.Length, partsB.Length);
        for (int i = 0; i < iCount; i++)
        {
            int a = i < partsA.Length ? LeadingNumber(partsA[i]) : 0;
            int b = i < partsB.Length ? LeadingNumber(partsB[i]) : 0;
            if (a != b)
            {
                return a < b ? -1 : 1;
            }
        }
        return 0;
    }

    private static int LeadingNumber(string sPart)
    {
        int iValue = 0;
        foreach (char c in sPart.Trim())
        {
            if (c < '0' || c > '9')
                break;
            iValue = iValue * 10 + (c - '0');
        }
        return iValue;
    }

    /// <summary>Compares two amounts rounded to that many decimals: -1, 0 or 1.</summary>
    public static int CompareDouble(double dA, double dB, int iDecimals = 3)
    {
        double a = Math.Round(dA, iDecimals);
        double b = Math.Round(dB, iDecimals);
        if (a == b)
            return 0;
        return a < b ? -1 : 1;
    }

    //////////////////////
    // numbers as text   //
    //////////////////////
    /// <summary>The whole part of an amount, never below 0 ("1234").</summary>
    public static string RoundDownToPositiveIntStr(double dValue)
    {
        return Math.Max(0, Math.Floor(dValue)).ToString("0", CultureInfo.InvariantCulture);
    }

    /// <summary>The whole part of an amount, never below 0, grouped by thousands ("1,234").</summary>
    public static string RoundDownToPositiveIntStrWithComma(double dValue)
    {
        return Math.Max(0, Math.Floor(dValue)).ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>A number grouped by thousands, with at most that many decimals ("12,345.6").</summary>
    public static string ToThree(string sNumber, string sDecimals)
    {
        double dValue;
        int iDecimals;
        if (!double.TryParse(sNumber, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
            return sNumber;
        if (!int.TryParse(sDecimals, out iDecimals))
            iDecimals = 0;
        string sFormat = iDecimals > 0 ? "#,0." + new string('#', iDecimals) : "#,0";
        return dValue.ToString(sFormat, CultureInfo.InvariantCulture);
    }

    //////////////////////
    // time              //
    //////////////////////
    /// <summary>Seconds as hours:minutes:seconds ("01:02:03"); 0 below zero.</summary>
    public static string getTimeString(float fSeconds)
    {
        TimeSpan ts = TimeSpan.FromSeconds(Math.Max(0, Math.Floor(fSeconds)));
        return string.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
    }

    /// <summary>Seconds as days and hours:minutes:seconds ("2d 01:02:03"), the days only when there are any.</summary>
    public static string getTimeString_day(int iSeconds)
    {
        TimeSpan ts = TimeSpan.FromSeconds(Math.Max(0, iSeconds));
        string sTime = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
        return ts.Days > 0 ? ts.Days + "d " + sTime : sTime;
    }

    /// <summary>The time left until a moment, as getTimeString_day gives it.</summary>
    public static string GetTimeCountFormat(DateTime endTime)
    {
        return getTimeString_day((int)Math.Max(0, endTime.Subtract(DateTime.Now).TotalSeconds));
    }

    /// <summary>month/day ("10/2"), or year/month/day ("2024/10/2") when not short.</summary>
    public static string GetDateString(DateTime dateTime, bool bIsShort)
    {
        return bIsShort ? dateTime.Month + "/" + dateTime.Day : dateTime.Year + "/" + dateTime.Month + "/" + dateTime.Day;
    }

    /// <summary>hour:minute am/pm ("6:00 PM"), with seconds when asked.</summary>
    public static string GetTimeString_12HourClock(DateTime dateTime, bool bIsWithSeconds)
    {
        return dateTime.ToString(bIsWithSeconds ? "h:mm:ss tt" : "h:mm tt", CultureInfo.InvariantCulture);
    }

    private static readonly DateTime st_UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>Unix seconds as local time.</summary>
    public static DateTime UnixTimeStampToDateTime(double dUnixTimeStamp)
    {
        return st_UnixEpoch.AddSeconds(dUnixTimeStamp).ToLocalTime();
    }

    /// <summary>Unix seconds as UTC time.</summary>
    public static DateTime ConvertFromUnixTimestamp(double dUnixTimeStamp)
    {
        return st_UnixEpoch.AddSeconds(dUnixTimeStamp);
    }

    /// <summary>Unix seconds as local time.</summary>
    public static DateTime TimeStampConvertToDateTime(long lTimeStamp)
    {
        return UnixTimeStampToDateTime(lTimeStamp);
    }

    /// <summary>A time as Unix seconds.</summary>
    public static double DateTimeConvertToTimeStamp(DateTime dateTime)
    {
        return (dateTime.ToUniversalTime() - st_UnixEpoch).TotalSeconds;
    }

    //////////////////////
    // files and data    //
    //////////////////////
    /// <summary>The file name an address ends with, without its query ("a.png" of ".../a.png?v=1").</summary>
    public static string getFileNameFromeWebSite(string sWebSite)
    {
        if (string.IsNullOrEmpty(sWebSite))
            return string.Empty;
        string sPath = sWebSite;
        int iQuery = sPath.IndexOfAny(new char[] { '?', '#' });
        if (iQuery >= 0)
            sPath = sPath.Substring(0, iQuery);
        return sPath.Substring(sPath.LastIndexOf('/') + 1);
    }

    /// <summary>The value of a key of a JSON text whose quotes may be escaped (empty when missing).</summary>
    public static string GetValueByKey(string sJson, string sKey)
    {
        if (string.IsNullOrEmpty(sJson))
            return string.Empty;
        System.Collections.IDictionary dic = MiniJSON.Json.Deserialize(sJson.Replace("\\\"", "\"")) as System.Collections.IDictionary;
        if (dic == null || !dic.Contains(sKey) || dic[sKey] == null)
            return string.Empty;
        object value = dic[sKey];
        return value is string ? (string)value : MiniJSON.Json.Serialize(value);
    }

    private static bool IsPNG(byte[] data)
    {
        return data.Length > 8 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47;
    }

    private static bool IsJPG(byte[] data)
    {
        return data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8 && data[2] == 0xFF;
    }

    public static bool IsPNG(WWW www)
    {
        return string.IsNullOrEmpty(www.error) && IsPNG(www.bytes);
    }

    public static bool IsJPG(WWW www)
    {
        return string.IsNullOrEmpty(www.error) && IsJPG(www.bytes);
    }

    //////////////////////
    // screen and NGUI   //
    //////////////////////
    /// <summary>A tablet-like screen (4:3 or squarer).</summary>
    public static bool IsPadScale
    {
        get { return Screen.height > 0 && (float)Screen.width / Screen.height < 1.5f; }
    }

    /// <summary>A screen wider than 16:9.</summary>
    public static bool IsLongScreen
    {
        get { return Screen.height > 0 && (float)Screen.width / Screen.height > 16f / 9f + 0.01f; }
    }

    /// <summary>Screen pixels per unit of the root UI.</summary>
    public static float GetRootPixelMultiplier()
    {
        UIRoot root = GameObject.FindObjectOfType(typeof(UIRoot)) as UIRoot;
        if (root == null || root.manualHeight <= 0 || Screen.height <= 0)
            return 1f;
        return (float)Screen.height / root.manualHeight;
    }

    /// <summary>Enables or disables a button; a disabled one is darkened by the given amount.</summary>
    public static void SetButtonEnble(UIButton button, bool bEnable, float fDarken = 0.5f)
    {
        if (button == null)
            return;
        button.isEnabled = bEnable;
        button.disabledColor = new Color(1f - fDarken, 1f - fDarken, 1f - fDarken, 1f);
    }

    public static void SetUIButtonEnbleWithColor(UIButton button, bool bEnable)
    {
        SetButtonEnble(button, bEnable, 0.5f);
    }

    /// <summary>Shows every widget under the object in its colours, or greyed.</summary>
    public static void SetGameObjectToColor(GameObject go, bool bIsColor)
    {
        if (go == null)
            return;
        foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
        {
            Color c = widget.color;
            float grey = bIsColor ? 1f : 0.5f;
            widget.color = new Color(grey, grey, grey, c.a);
        }
    }

    public static bool GetSpriteNameExist(UIAtlas atlas, string sSpriteName)
    {
        return atlas.GetSprite(sSpriteName) != null;
    }

    /// <summary>The size a widget takes (a label's printed text).</summary>
    public static Vector2 CalcWidgetSize(UIWidget widget)
    {
        Vector3 scale = widget.transform.localScale;
        Vector2 size = widget.localSize;
        return new Vector2(size.x * scale.x, size.y * scale.y);
    }

    /// <summary>Shrinks a label's font until its text fits the size (in width and/or height).</summary>
    public static void FitLabelFontSize(UIWidget widget, Vector2 fitSize, bool bFitWidth, bool bFitHeight)
    {
        UILabel label = widget as UILabel;
        if (label == null)
            return;
        while (label.fontSize > 1)
        {
            Vector2 size = label.printedSize;
            bool bTooWide = bFitWidth && size.x > fitSize.x;
            bool bTooHigh = bFitHeight && size.y > fitSize.y;
            if (!bTooWide && !bTooHigh)
                break;
            label.fontSize--;
        }
    }
}
