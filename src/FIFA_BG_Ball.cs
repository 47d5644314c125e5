/*
 * Moves a ball sprite to a target using a position tween and a scale tween of equal length while
 * its sprite animation plays. When the position tween finishes, an unblocked move hides the ball
 * and stops its animation, while a blocked move leaves it visible at the target.
 */
using UnityEngine;

public class FIFA_BG_Ball : MonoBehaviour {
    public GameObject _Ball = null;
    private UISprite m_uBall = null;
    private UISpriteAnimationPlus m_BallAnim = null;

    private TweenPosition m_twnPos = null;
    private TweenScale m_twnScale = null;

	// Use this for initialization
	void Start ()
    {
        // MoveTo and the animation methods use these references, so they need Start to have run.
        m_uBall = _Ball.GetComponent<UISprite>();
        m_BallAnim = _Ball.GetComponent<UISpriteAnimationPlus>();
        m_twnPos = this.GetComponent<TweenPosition>();
        m_twnScale = this.GetComponent<TweenScale>();
	}
	
	public void MoveTo(Vector3 endPos, float fTime, bool bBlocked)
    {
        PlayScrollAnimation();
        m_twnPos.enabled = false;
        m_twnPos.Reset();
        m_twnPos.from = this.transform.localPosition;
        // The target is lowered by 60: an endPos of (100, 200, 0) tweens to (100, 140, 0).
        m_twnPos.to = new Vector3( endPos.x, endPos.y - 60.0f, endPos.z);
        m_twnPos.duration = fTime; 
        m_twnPos.eventReceiver = this.gameObject;
        if( bBlocked )
        {
            m_twnPos.callWhenFinished = string.Empty;
        }
        else
        {
            // Only an unblocked move sets Disappear as the finish callback.
            m_twnPos.callWhenFinished = "Disappear";
        }
        m_twnPos.enabled = true;

        m_twnScale.enabled = false;
        m_twnScale.Reset();
        m_twnScale.from = this.transform.localScale;
        // Shrinks from the current scale to 0.8 on every axis over the same fTime.
        m_twnScale.to = new Vector3(0.8f, 0.8f, 0.8f);
        m_twnScale.duration = fTime; 

        m_twnScale.enabled = true;
    }

    public void PlayScrollAnimation()
    {
        m_uBall.enabled = true;
        m_BallAnim.enabled = false;
        m_BallAnim.Reset();
        m_BallAnim.enabled = true;
    }

    public void StopScrollAnimation()
    {
        m_BallAnim.enabled = false;
    }

    public void Disappear()
    {
        m_uBall.enabled = false;
        m_BallAnim.enabled = false;
    }
}
