/*
 * Formats integer amounts for display. Values under 100000 are shown in full, and larger ones are
 * divided by 1000 and given a K suffix, with optional comma formatting through
 * ParseNumberToStringWithComma. CheckMoney returns the string, while the UILabelPlus extension
 * rewrites a label's own numeric text in place using the same threshold.
 */
using UnityEngine;

/// <summary>
/// 轉換金額為k顯示用
/// </summary>
public class ChangeThousandToK
{
    public static string CheckMoney(int Money, bool IsComma = true)
    {
        // Values below 100000, including zero and negatives, keep their full value and only get
        // the optional comma formatting.
        if (Money < 100000)
        {
            if (IsComma)
                return ParseNumberToStringWithComma.Parse(Money);
            else
                return Money.ToString();
        }

        // Integer division truncates, so 100000 gives 100 before the K and 199999 gives 199.
        int outMoney = Money / 1000;
        string moneyStr = string.Empty;
        if (IsComma)
            moneyStr = ParseNumberToStringWithComma.Parse(outMoney) + "K";
        else
            moneyStr = outMoney.ToString() + "K";
        return moneyStr;
    }
}

namespace ExtensionMethods
{
    /// <summary>
    /// 擴充Extension Method
    /// UILabel可以自動轉換為千位數格式
    /// </summary>
    public static class UILabelExtension
    {
        public static void CheckMoneyWithComma(this UILabelPlus Label)
        {
            int moneyTemp = 0;
            string strTemp = Label.text;
            if (strTemp.Equals("0"))
            {
                return;
            }
            Debug.Log("Label [" + Label.name + "] " + strTemp, Debug.PrintLevel.all);

            // Text that does not parse as an integer, for example one already ending in K, leaves
            // the label untouched, so a second call does not reformat it.
            if (!int.TryParse(strTemp, out moneyTemp))
            {
                return;
            }

            if (moneyTemp < 100000)
            {
                Label.text = ParseNumberToStringWithComma.Parse(moneyTemp);
                return;
            }

            int outMoney = moneyTemp / 1000;
            Label.text = ParseNumberToStringWithComma.Parse(outMoney) + "K";
        }
    }
}
