using UnityEngine;

/// <summary>
/// G18 fever: one card of the pick table. It holds the card's free spins and multiplier (m_allWin),
/// shows them, and reports a tap (NGUI OnClick) to Heroines_MG_FeverGame.OnTouchItem with its
/// place in the fever game's item list.
/// </summary>
public class Heroines_MG_FeverItemController : MonoBehaviour
{
    public enum ItemControllerType
    {
        DIRECTION_BTN = 0,
        ICON_NORMAL,
        ICON_NORMAL_WHITE,
        ICON_GOLD,
        ICON_GOLD_WHITE,
        EFFCET,
    }

    public int m_freeSpin;
    public int m_allWin;

    /// <summary>Objects in ItemControllerType order.</summary>
    public GameObject[] m_ItemObjs = new GameObject[6];
    public UILabel m_FreeSpinLabel;
    public UILabel m_AllWinLabel;
    public UITweener m_BtnClickTween;
    public UIWidget m_BtnWidget;
    public float m_fBtnAlpha = 0.5f;

    public void init()
    {
        for (int i = 0; i < m_ItemObjs.Length; i++)
        {
            if (m_ItemObjs[i] != null)
                m_ItemObjs[i].SetActive(false);
        }
        SetItemActive(ItemControllerType.DIRECTION_BTN, true);
        SetItemActive(ItemControllerType.ICON_GOLD_WHITE, true);
        SetBtnClickAnim(false);
        SetBtnAlpha(false);
        SetCollider(true);
    }

    public void SetItemActive(ItemControllerType type, bool bActive)
    {
        int idx = (int)type;
        if (idx < m_ItemObjs.Length && m_ItemObjs[idx] != null)
            m_ItemObjs[idx].SetActive(bActive);
    }

    public void SetCollider(bool bEnable)
    {
        GetComponent<Collider>().enabled = bEnable;
    }

    public void SetBtnClickAnim(bool bPlay)
    {
        if (m_BtnClickTween == null)
            return;
        if (bPlay)
        {
            m_BtnClickTween.ResetToBeginning();
            m_BtnClickTween.PlayForward();
        }
        else
        {
            m_BtnClickTween.enabled = false;
        }
    }

    /// <summary>Dims the card (bAlpha) or shows it fully.</summary>
    public void SetBtnAlpha(bool bAlpha)
    {
        if (m_BtnWidget != null)
            m_BtnWidget.alpha = bAlpha ? m_fBtnAlpha : 1f;
    }

    public void SetAllWin(int allWin)
    {
        m_allWin = allWin;
        if (m_AllWinLabel != null)
            m_AllWinLabel.text = "x" + allWin;
    }

    public void SetFreeSpin(int freeSpin)
    {
        m_freeSpin = freeSpin;
        if (m_FreeSpinLabel != null)
            m_FreeSpinLabel.text = freeSpin.ToString();
    }

    void OnClick()
    {
        Heroines_MG_FeverGame game = Heroines_MG_FeverGame.Instance;
        int index = game.m_feverItemList.IndexOf(this);
        if (index >= 0)
            game.OnTouchItem(index);
    }
}
