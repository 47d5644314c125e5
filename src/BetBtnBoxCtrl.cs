using System;
using UnityEngine;

/// <summary>
/// for TableGame FishHunter : one bet button of the enter-game panel. An unlocked button shows its
/// bet and, when pressed, keeps that bet as the player's choice (GameData) and raises
/// EnterGameBtnEvent; a locked one shows the level (or VIP level) it opens at and does nothing.
/// </summary>
public class BetBtnBoxCtrl : MonoBehaviour
{
    public enum BtnType
    {
        UNLOCK_JP_BTN,
        UNLOCK_NO_JP_BTN,
        LOCK_JP_BTN,
        LOCK_NO_JP_BTN,
    }

    [SerializeField]
    private UILabel m_BetLabel;
    [SerializeField]
    private UILabel m_LockLabel;
    [SerializeField]
    private GameObject m_LockObj;
    [SerializeField]
    private GameObject m_JPObj;

    private FishHunterEnterGameCtrl.BtnBoxCtrlData m_Data;

    public event Action EnterGameBtnEvent;

    public bool IsLocked
    {
        get { return m_Data.ButtonBoxType == BtnType.LOCK_JP_BTN || m_Data.ButtonBoxType == BtnType.LOCK_NO_JP_BTN; }
    }

    public void SaveBoxData(FishHunterEnterGameCtrl.BtnBoxCtrlData data)
    {
        m_Data = data;
        bool jp = data.ButtonBoxType == BtnType.UNLOCK_JP_BTN || data.ButtonBoxType == BtnType.LOCK_JP_BTN;

        m_JPObj.SetActive(jp);
        m_LockObj.SetActive(IsLocked);
        m_BetLabel.text = IsLocked ? string.Empty : data.BetNum.ToString("N0");
        m_LockLabel.text = IsLocked ? "LV " + data.RestrictionLevel : string.Empty;
    }

    /// <summary>The button's press (NGUI sends OnClick).</summary>
    public void OnClick()
    {
        if (IsLocked)
            return;
        GameData.Instance.SetFishHunterChooseBet((int)m_Data.BetNum);
        EnterGameBtnEvent();
    }
}
