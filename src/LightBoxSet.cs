/*
 * Drives one prize box whose display switches between three modes: a normal coin amount, a max-win
 * amount, or a free-spin count. Each mode is shown by turning child objects on and off.
 * ChangeToNum, ChangeToSilverStart and ChangeToGoldStart set the stored mode, and ShowHit later
 * reads that mode to decide which objects to toggle. A lock flag decides which alpha setter is
 * active. SetShowHitAlpha only acts while unlocked, and ShowLoopAlpha only acts while locked, so
 * outside callers can drive both without fighting over the hit overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class LightBoxSet : MonoBehaviour {
    private enum BoxType
    {
        Normal = 0,
        Max = 1,
        Free = 2,
    }

    [Header("Normal")]
    public GameObject   BgDark;
    public GameObject WinCoins;
    [Header("Hit")]
    public GameObject   Hit;
    public GameObject LightHit;
    public GameObject   HitCoins;
        [Header("Free")]
    public GameObject   BgLight;
    public GameObject   FreespinTimes;
    public GameObject FreespinText;
        [Header("Max")]
    public GameObject   BgDarkMax;
    public GameObject MaxWinCoins;
    public ParticleSystem MaxWinEffect;

    /// <summary>
    /// Amount last passed to SetShowWinCoin; zeroed when the box turns into a free-spin box, so
    /// GetCanWin then returns 0.
    /// </summary>
    private int         iWinCoins;
    /// <summary>
    /// Free-spin count set by ChangeToSilverStart or ChangeToGoldStart; any later SetShowWinCoin
    /// call resets it to 0.
    /// </summary>
    private int         iMutiBonusCnt;
    private bool        bIsLockShow;
    private bool        bIsMaxWinEffect;
    private BoxType     m_Type;
	
    /// <summary>
    /// Hides hit and free-spin objects and returns to Normal mode, then re-renders the stored
    /// amount, which also zeroes the free-spin count.
    /// </summary>
    public void Init()
	{
        Hit.SetActive(false);
        LightHit.SetActive(false);
        HitCoins.SetActive(false);
        FreespinTimes.SetActive(false);
        FreespinText.SetActive(false);
        bIsMaxWinEffect = false;
        m_Type = BoxType.Normal;
        SetShowWinCoin(iWinCoins);
    }

    public bool IsMaxWinEffect()
    {
        return bIsMaxWinEffect;
    }

    public void PlayMaxWinEffect()
    {
        MaxWinEffect.Play();
    }

    public void SetShowWinCoin(int iNum)
    {
        string str = string.Empty;
		// Large values are shortened with integer division, which truncates. For example,
		// 1,234,567 gives 1234 and shows as "1,234K", and 1,500,000,000 shows as "1,500M". The
		// "n0" format inserts the current culture's group separator.
		if (iNum >= 1000000000)
			str = (iNum / (1000 * 1000)).ToString("n0") + "M";
		else if(iNum >=1000000)
			str = (iNum / (1000)).ToString("n0")+"K";
		else
			str = iNum.ToString("n0");
		// The same text goes to all three amount labels, so whichever one the current mode shows
		// is already up to date.
		WinCoins.GetComponent<UILabelPlus>().text = str;
        MaxWinCoins.GetComponent<UILabelPlus>().text = str;
        HitCoins.GetComponent<UILabelPlus>().text = str;
        iWinCoins = iNum;
        // Any amount update clears the free-spin count, so ChangeToNum leaves GetMultiCnt at 0.
        iMutiBonusCnt = 0;
    }

    public void SetBoxBgDark()
    {
        BgLight.SetActive(false);
        BgDarkMax.SetActive(false);
        BgDark.SetActive(true);
    }

    public void ShowHit(bool bHit)
    {
        // While locked, hit visibility stays as it was.
        if (!bIsLockShow)
        {
            // Free boxes only toggle the light overlay. In the other modes, the amount label for
            // the current mode is hidden while the hit label is shown, so the two amounts never
            // appear together.
            if (m_Type == BoxType.Free)
            {
                LightHit.SetActive(bHit);
            }
            else
            {
                HitCoins.SetActive(bHit);
                Hit.SetActive(bHit);
                if (m_Type == BoxType.Max)
                {
                    MaxWinCoins.SetActive(!bHit);
                }
                else if (m_Type == BoxType.Normal)
                {
                    WinCoins.SetActive(!bHit);
                }
            }
        }
    }

    public int GetCanWin()
    {
        return iWinCoins;
    }

    public int GetMultiCnt()
    {
        return iMutiBonusCnt;
    }

    public void ChangeToSilverStart(int iAddCnt)//银色起始动画
    {
        // Free mode also raises the max-win flag, so IsMaxWinEffect reports true for free-spin
        // boxes.
        m_Type = BoxType.Free;
        bIsMaxWinEffect = true;
        FreespinTimes.SetActive(true);
        FreespinText.SetActive(true);
        BgDark.SetActive(false);
        BgLight.SetActive(true);
        BgDarkMax.SetActive(false);
        WinCoins.SetActive(false);
        MaxWinCoins.SetActive(false);
        HitCoins.SetActive(false);
        iWinCoins = 0;
        iMutiBonusCnt = iAddCnt;
        FreespinTimes.GetComponent<UILabelPlus>().text = iMutiBonusCnt.ToString();
        
    }

    public void ChangeToGoldStart(int iAddCnt)//金色起始动画
    {
        m_Type = BoxType.Free;
        bIsMaxWinEffect = true;
        FreespinText.SetActive(true);
        FreespinTimes.SetActive(true);
        BgDark.SetActive(false);
        BgLight.SetActive(true);
        WinCoins.SetActive(false);
        MaxWinCoins.SetActive(false);
        HitCoins.SetActive(false);
        iWinCoins = 0;
        iMutiBonusCnt = iAddCnt;
        FreespinTimes.GetComponent<UILabelPlus>().text = iMutiBonusCnt.ToString();
    }

    /// <summary>
    /// SetShowWinCoin runs before the mode branch, so every label carries the new amount whichever
    /// mode follows.
    /// </summary>
    public void ChangeToNum(int iWinCnt,bool bIsMaxAmount = false)//奖励数义
    {
        bIsMaxWinEffect = bIsMaxAmount;
        FreespinText.SetActive(false);
        FreespinTimes.SetActive(false);
        SetShowWinCoin(iWinCnt);
        if (bIsMaxAmount)
        {
            m_Type = BoxType.Max;
            MaxWinCoins.SetActive(true);
            WinCoins.SetActive(false);
            HitCoins.SetActive(false);
            BgDark.SetActive(false);
            BgLight.SetActive(false);
            BgDarkMax.SetActive(true);
        }
        else
        {
            m_Type = BoxType.Normal;
            WinCoins.SetActive(true);
            MaxWinCoins.SetActive(false);
            HitCoins.SetActive(false);
        }
    }

    public void SetShowHitAlpha(float fAlpha)
    {
        // The global force-light switch overrides the requested alpha with full opacity.
        if (DailyGame.bForceLight)
        {
            fAlpha = 1.0f;
        }
        if (!bIsLockShow)
        {
            SetHitAlpha(fAlpha);
        }
    }

    public void ShowLoopAlpha(float fAlpha)
    {
        // Counterpart of SetShowHitAlpha, acting only while the box is locked.
        if (!bIsLockShow)
            return;
        SetHitAlpha(fAlpha);
    }

    public void SetBoxIsLockSwitch(bool bFlag)
    {
        bIsLockShow = bFlag;
    }

    public Vector3 GetShowNodeAxis()
    {
        return gameObject.transform.localPosition;
    }

    void SetHitAlpha(float Alpha)
    {
        Hit.GetComponent<UISprite>().alpha = Alpha;

        // Color is a struct, so the alpha is changed on a copy that must be assigned back to take
        // effect.
        Color _color = HitCoins.GetComponent<UILabelPlus>().color;

        _color.a = Alpha;

        HitCoins.GetComponent<UILabelPlus>().color = _color;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
	}

}
