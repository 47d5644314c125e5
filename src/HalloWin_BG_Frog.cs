/*
 * Shows the frog result for a select item. It is hidden on wake, plays a one-shot rise animation
 * that Update swaps for a looping idle two seconds later, and has a darkening tween used when the
 * remaining items are revealed. The rise also activates the fail object and reports a bonus to the
 * bonus core. The darkening tween calls OpenNextObj on the owning item when its color tween
 * finishes, which hands control back to the select manager.
 */
using UnityEngine;

public class HalloWin_BG_Frog : MonoBehaviour {

    public HalloWin_BG_SelectItem _SelectNode;

    public GameObject   _Frog;
    public GameObject   _Fail;

    UISprite    m_Sprite;
    UISpriteAnimationPlus   m_Anim;
    /// <summary>
    /// A positive m_fNextTime means a switch to the loop animation is pending, counted from
    /// m_fLastTime.
    /// </summary>
    float       m_fLastTime;
    float       m_fNextTime;

    TweenColor  m_twc;
    TweenAlpha  m_twa;

	// Use this for initialization
	void Awake () {
        m_Sprite    = _Frog.GetComponent<UISprite>();
        m_Anim      = _Frog.GetComponent<UISpriteAnimationPlus>();

        m_twc   = _Frog.GetComponent<TweenColor>();
        m_twa   = _Frog.GetComponent<TweenAlpha>();

        Display(false);
	}
	
	// Update is called once per frame
	void Update () {
        // Update sets the delay back to -1 after the loop starts, so the switch happens once; a
        // rise started at time 5 switches on the first frame after time 7.
        if(m_fNextTime > 0.0f && Time.time - m_fLastTime > m_fNextTime)
        {
            PlayLoopAnim();
            m_fNextTime = -1.0f;
        }

	}

    public void     Display(bool bDisplay)
    {
        m_Sprite.enabled = bDisplay;
    }

    public void     ShowUpAnim()
    {
        m_Sprite.spriteName = "BG_Frog_Up_001";
        m_Sprite.MakePixelPerfect();

        m_Anim.namePrefix = "BG_Frog_Up_";
        m_Anim.framesPerSecond = 10;
        m_Anim.style = UITweener.Style.Once;

        Display(true);

        m_Anim.ResetSpriteAnim();
        m_Anim.PlaySpriteAnim();

        m_fLastTime = Time.time;
        m_fNextTime = 2.0f;

        _Fail.SetActive(true);

        HalloWin_BG_BonusGameCore.Instance.OnAddBonus();
    }

    public void     PlayLoopAnim()
    {
        m_Sprite.spriteName = "BG_Frog_Loop_001";
        m_Sprite.MakePixelPerfect();

        m_Anim.namePrefix = "BG_Frog_Loop_";
        m_Anim.framesPerSecond = 5;
        m_Anim.style = UITweener.Style.Loop;

        Display(true);

        m_Anim.ResetSpriteAnim();
        m_Anim.PlaySpriteAnim();
    }

    public void PlayDarkenAnim()
    {
        // Both tweens are disabled and reset first, so a repeated call restarts them from the
        // beginning.
        m_twc.enabled = false;
        m_twc.Reset();

        m_twa.enabled = false;
        m_twa.Reset();

        m_Sprite.spriteName = "BG_Frog_Loop_001";
        m_Sprite.MakePixelPerfect();

        Display(true);

        // Only the color tween carries the finish callback, so OpenNextObj fires once even though
        // the alpha tween runs alongside it.
        m_twc.eventReceiver     = _SelectNode.gameObject;
        m_twc.callWhenFinished  = "OpenNextObj";

        m_twa.enabled = true;
        m_twc.enabled = true;
    }

    public void FadeOutFailLabel()
    {
        _Fail.GetComponent<TweenAlpha>().enabled = true;
    }
}
