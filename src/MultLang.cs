using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's languages. GetText(Txt) gives a built-in text; GetText(set, id), SetWidgetSize and
/// GetWidgetPos read the text sets that LoadMultLangSetting loads from the scene's text assets,
/// one line per item: id, text, then optionally width, height, x, y, tab-separated.
/// </summary>
public static class MultLang
{
    /// <summary>The languages, in the order of the scenes' text assets.</summary>
    public enum LangType
    {
        zh_Hant,
        zh_Hans,
        ja,
        en,
        es,
    }

    /// <summary>A language the player picked, or none.</summary>
    public enum EnumLang
    {
        none = -1,
        zh_Hant,
        zh_Hans,
        ja,
        en,
        es,
    }

    /// <summary>What a text set holds: label texts or picture (sprite) names.</summary>
    public enum WidgetType
    {
        Label,
        Picture,
    }

    /// <summary>The device language codes of LangType, in its order.</summary>
    public static readonly string[] con_sLangList = { "zh-Hant", "zh-Hans", "ja", "en", "es" };

    private static Dictionary<string, string[]> st_Items = new Dictionary<string, string[]>();

    public static LangType NowLangType
    {
        get { return GetUsingLangType(); }
    }

    /// <summary>The language picked by the player, else the device's, else English.</summary>
    public static LangType GetUsingLangType()
    {
        MultLang.EnumLang eSelect = LoginData.Instance.GetSelectLangType();
        if (eSelect > EnumLang.none)
        {
            return (LangType)eSelect;
        }
        string sLang = DeviceInformation.Languages(false);
        for (int i = 0; i < con_sLangList.Length; i++)
        {
            if (con_sLangList[i] == sLang)
            {
                return (LangType)i;
            }
        }
        return LangType.en;
    }

    /// <summary>The built-in text: its name read as words.</summary>
    public static string GetText(Txt txt)
    {
        if (txt == Txt.NON)
        {
            return string.Empty;
        }
        return txt.ToString().Replace('_', ' ').Trim();
    }

    /// <summary>The text of an item of a loaded set (empty when not loaded).</summary>
    public static string GetText(MultLangSet set, int iID)
    {
        string[] item = GetItem(set, WidgetType.Label, iID);
        return item != null ? item[1].Replace("\\n", "\n") : string.Empty;
    }

    public static void SetLabel(UILabel label, Txt txt)
    {
        SetLabel(label, GetText(txt));
    }

    public static void SetLabel(UILabel label, string sText)
    {
        label.text = sText;
    }

    public static void SetLabel(UILabel label, MultLangSet set, int iID)
    {
        SetLabel(label, GetText(set, iID));
    }

    /// <summary>Sizes the widget as the loaded set gives for the item (left as it is when the set gives none).</summary>
    public static void SetWidgetSize(UIWidget widget, MultLangSet set, WidgetType type, int iID)
    {
        string[] item = GetItem(set, type, iID);
        int iValue;
        if (item == null)
        {
            return;
        }
        if (item.Length > 2 && int.TryParse(item[2], out iValue))
        {
            widget.width = iValue;
        }
        if (item.Length > 3 && int.TryParse(item[3], out iValue))
        {
            widget.height = iValue;
        }
    }

    /// <summary>The position the loaded set gives for the item (zero when none).</summary>
    public static Vector3 GetWidgetPos(MultLangSet set, WidgetType type, int iID)
    {
        string[] item = GetItem(set, type, iID);
        float x, y;
        if (item != null && item.Length > 5 && float.TryParse(item[4], out x) && float.TryParse(item[5], out y))
        {
            return new Vector3(x, y, 0f);
        }
        return Vector3.zero;
    }

    /// <summary>Loads a text set from a text asset (replacing the set's items of that type).</summary>
    public static void SetTextData(MultLangSet set, TextAsset textData, WidgetType type)
    {
        if (textData == null || string.IsNullOrEmpty(textData.text))
        {
            return;
        }
        foreach (string sLine in textData.text.Split('\n'))
        {
            string[] item = sLine.TrimEnd('\r').Split('\t');
            int iID;
            if (item.Length > 1 && int.TryParse(item[0], out iID))
            {
                st_Items[Key(set, type, iID)] = item;
            }
        }
    }

    private static string[] GetItem(MultLangSet set, WidgetType type, int iID)
    {
        string[] item;
        return st_Items.TryGetValue(Key(set, type, iID), out item) ? item : null;
    }

    private static string Key(MultLangSet set, WidgetType type, int iID)
    {
        return (int)set + "/" + (int)type + "/" + iID;
    }
}
