using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The daily login bonus window (the "DailyBonus" prefab that LobbyHost.DailyBonusShow opens): asks
/// the server for today's bonus (GET_DAILY_BONUS) and shows the day of the streak and the coins paid,
/// with the new balance. Closing it, or a bonus already taken today, gives the lobby back (nothing
/// is shown in front any more).
/// </summary>
public class DailyBonus : MonoBehaviour
{
    public UILabel m_DayLabel;
    public UILabel m_CoinLabel;

    private void Start()
    {
        NetworkConnt.Instance.ReceiveGetDailyBonus += OnReceiveDailyBonus;
        NetworkConnt.Instance.sendGetDailyBonus();
    }

    private void OnDestroy()
    {
        NetworkConnt.Instance.ReceiveGetDailyBonus -= OnReceiveDailyBonus;
    }

    private void OnReceiveDailyBonus(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
        if (args.m_iCode != 0)
        {
            Close();
            return;
        }
        IDictionary data = args.m_Data;
        m_DayLabel.text = Convert.ToInt32(data["day"]).ToString();
        m_CoinLabel.text = BaseFunc.RoundDownToPositiveIntStrWithComma(Convert.ToDouble(data["coin"]));
        PlayerData.Instance.m_dMoneyNum = Convert.ToDouble(data["balance"]);
        BarManager.Instance.UpdateMoneyNumbers(true);
    }

    /// <summary>The window's close button.</summary>
    public void OnClickClose()
    {
        Close();
    }

    private void Close()
    {
        LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
        Destroy(gameObject);
    }
}
