/*
 * Shows the free-game or bonus result message with a slide-in. Each method fills the text through
 * the base class, resets the TweenPosition, activates the whole object tree, plays the tween
 * forward and shows the black backing block.
 */
using UnityEngine;

public class Wedding_ResultMsg : ResultMsg
{
    private TweenPosition m_twp;
    void Start()
    {
        if (m_twp == null)
        {
            m_twp = this.gameObject.GetComponent<TweenPosition>();
        }
    }

    public override void setFreeGameMsgAndShow(int iFreeGameTimes, double dFreeGameWin)
    {
        setFreeGameMsg(iFreeGameTimes, dFreeGameWin);
        // A show call can come before Start, so the tween is also looked up here.
        if (m_twp == null)
        {
            m_twp = this.gameObject.GetComponent<TweenPosition>();
        }
        m_twp.Reset();
        this.gameObject.SetActiveRecursively(true);
        m_twp.Play(true);
        showBlackBlock(true);
    }

    //Bonus
    public override void setBonusGameMsgAndShow(double dBonusGameWin)
    {
        setBonusGameMsg(dBonusGameWin);
        if (m_twp == null)
        {
            m_twp = this.gameObject.GetComponent<TweenPosition>();
        }
        m_twp.Reset();
        this.gameObject.SetActiveRecursively(true);
        m_twp.Play(true);
        showBlackBlock(true);
        TourCloseShareButton();
    }
}
