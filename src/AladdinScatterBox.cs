/*
 * Shows the result of one fever-stage box: a waiting face, a scatter award with a free-spin count,
 * a bonus entry, or a won amount. It also has a darkened variant for the boxes the player did not
 * pick. Stage codes share one integer: values above 0 mean a number, 0 means waiting, -1 scatter
 * and -2 bonus. ScatterBoxReset returns the box to its waiting face and hides the whole object
 * until a result arrives.
 */
using UnityEngine;

public class AladdinScatterBox : MonoBehaviour
{
    /// <summary>
    /// Values match the incoming codes so that an integer can be cast directly; NONE is the
    /// starting state.
    /// </summary>
    private enum ScatterStage
    {
        NONE        = -10,
        BONUS       = -2,
        SCATTER     = -1,
        NUMBER      = 1,
        WAIT        = 0
    };

    public GameObject m_PressDarkObj;
    public GameObject m_DarkBonusObj;
    public GameObject m_DarkScatterObj;
    public GameObject m_DarkNumberObj;
    public GameObject m_DarkNormalBoxObj;
    public UILabel m_DarkNumberValueLabel;
    public UILabel m_DarkScatterTimesLabel;

    public GameObject m_BonusBoxObj;
    public GameObject m_ScatterBoxObj;
    public GameObject m_NumberBoxObj;
    public GameObject m_WaitingBoxObj;
    public UILabel m_NumberValueLabel;
    public UILabel m_ScatterTimesLabel;
    public UISpriteAnimationPlus m_Bonus;
    public UISpriteAnimationPlus m_Scatter;
    public UISpriteAnimationPlus m_Number;
    public Color32 m_PressDarkColor;

    private TweenColorAll m_TweenColorAll;
    
    /// <summary>
    /// Won total and the value shown on an unchosen number box, stored by either receive method.
    /// </summary>
    private double m_fTotalWin;
    private double m_fUnChooseValue;

    ScatterStage m_ScatterStage = ScatterStage.NONE;

    private void Awake()
    {
        m_TweenColorAll = m_PressDarkObj.GetComponent<TweenColorAll>();
    }
    
    void Start()
    {
        
    }
	
	void Update()
    {
        
    }

    public void ScatterBoxReset()
    {
        m_BonusBoxObj.SetActive(false);
        m_ScatterBoxObj.SetActive(false);
        m_NumberBoxObj.SetActive(false);
        m_WaitingBoxObj.SetActive(true);
        m_PressDarkObj.SetActive(false);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the waiting face first. Codes 0, -1 and -2 show the waiting, scatter or bonus face,
    /// and any other non-positive code leaves every face hidden. A positive code shows the number
    /// face with fTotal only when fTotal is above 0, so code 5 with a total of 0 shows nothing.
    /// </summary>
    public void ReceiveStageAndValue(int iValue, int iFreeSpinTimes, double fUnChooseValue, double fTotal)
    {
        m_fTotalWin = fTotal;
        m_fUnChooseValue = fUnChooseValue;

        m_WaitingBoxObj.SetActive(false);
        if (iValue <= 0)
        {
            m_ScatterStage = (ScatterStage)iValue;
            switch (m_ScatterStage)
            {
                case ScatterStage.WAIT:
                    m_WaitingBoxObj.SetActive(true);
                    break;
                case ScatterStage.SCATTER:
                    m_ScatterBoxObj.SetActive(true);
                    m_ScatterTimesLabel.text = iFreeSpinTimes.ToString();
                    m_Scatter.ResetSpriteAnim();
                    m_Scatter.PlaySpriteAnim();
                    break;
                case ScatterStage.BONUS:
                    m_BonusBoxObj.SetActive(true);
                    m_Bonus.ResetSpriteAnim();
                    m_Bonus.PlaySpriteAnim();
                    break;
            }
        }

        if (iValue > 0 && m_fTotalWin > 0)
        {
            m_ScatterStage = ScatterStage.NUMBER;
            m_NumberBoxObj.SetActive(true);
            m_NumberValueLabel.text = m_fTotalWin.ToString();
            m_Number.ResetSpriteAnim();
            m_Number.PlaySpriteAnim();
        }
    }

    /// <summary>
    /// 傳過來的值 >0為數字, -1為scatter, -2為enter bonus
    /// </summary>
    public void ReceivePressDarkValue(int iValue, int iFreeSpinTimes, double fUnChooseValue, double fTotal)
    {
        // Starts the darkening tween, then shows the dark overlay and dark normal box in place of
        // the waiting face. Each branch enables one dark face and hides the other two. A positive
        // code shows fUnChooseValue rather than the total, and code 0 or any other unlisted code
        // leaves the dark faces as they were.
        PressDarkTweenSetting();

        m_fTotalWin = fTotal;
        m_fUnChooseValue = fUnChooseValue;

        m_PressDarkObj.SetActive(true);
        m_DarkNormalBoxObj.SetActive(true);
        m_WaitingBoxObj.SetActive(false);

        if (iValue == -1)
        {
            m_DarkScatterObj.SetActive(true);
            m_DarkScatterTimesLabel.text = iFreeSpinTimes.ToString();
            m_DarkNumberObj.SetActive(false);
            m_DarkBonusObj.SetActive(false);
        }
        if (iValue == -2)
        {
            m_DarkBonusObj.SetActive(true);
            m_DarkScatterObj.SetActive(false);
            m_DarkNumberObj.SetActive(false);
        }
        if (iValue > 0)
        {
        m_DarkNumberObj.SetActive(true);
            m_DarkNumberValueLabel.text = m_fUnChooseValue.ToString();
            m_DarkBonusObj.SetActive(false);
            m_DarkScatterObj.SetActive(false);
        }
    }

    /// <summary>
    /// 未被選到的顏色有個變化
    /// </summary>
    private void PressDarkTweenSetting()
    {
        // Tweens from the current colour to m_PressDarkColor over half a second; Reset restarts
        // the tween on repeated calls.
        m_TweenColorAll.Reset();
        m_TweenColorAll.to = m_PressDarkColor;
        m_TweenColorAll.duration = 0.5f;
        m_TweenColorAll.enabled = true;
    }
}
