/*
 * Shows the pumpkin result for an item in the same way as the frog. It is hidden on wake, plays a
 * one-shot rise that Update replaces with a looping idle after two seconds, and has a darkening
 * color and alpha tween whose finish calls OpenNextObj on the owning item. The rise is skipped
 * when the item's Point is negative; otherwise it reports a bonus to the bonus core.
 */
using UnityEngine;

public class HalloWin_BG_Pumpkin : MonoBehaviour {

    public HalloWin_BG_SelectItem   _SelectNode;

    UISprite    m_Sprite;
    UISpriteAnimationPlus   m_Anim;
    float       m_fLastTime;
    float       m_fNextTime;

    TweenColor  m_twc;
    TweenAlpha  m_twa;

	// Use this for initialization
	void Awake () {
        m_Sprite    = GetComponent<UISprite>();
        m_Anim      = GetComponent<UISpriteAnimationPlus>();

        m_twc       = GetComponent<TweenColor>();
        m_twa       = GetComponent<TweenAlpha>();

        Display(false);
	}
	
	// Update is called once per frame
	void Update () {
        if (m_fNextTime > 0.0f && Time.time - m_fLastTime > m_fNextTime)
        {
            PlayLoopAnim();
            m_fNextTime = -1.0f;
        }

	}

    public void Display(bool bDisplay)
    {
        m_Sprite.enabled = bDisplay;
    }

    public void ShowUpAnim()
    {
        // A negative Point leaves the pumpkin hidden and adds no bonus.
        if (_SelectNode.Point < 0)
        {
            return;
        }
        
        m_Sprite.spriteName = "BG_Pumpkin_Up_001";
        m_Sprite.MakePixelPerfect();

        m_Anim.namePrefix = "BG_Pumpkin_Up_";
        m_Anim.framesPerSecond = 10;
        m_Anim.style = UITweener.Style.Once;

        Display(true);
        
        m_Anim.ResetSpriteAnim();
        m_Anim.PlaySpriteAnim();

        m_fLastTime = Time.time;
        m_fNextTime = 2.0f;

        HalloWin_BG_BonusGameCore.Instance.OnAddBonus();
    }

    public void PlayLoopAnim()
    {
        m_Sprite.spriteName = "BG_Pumpkin_Loop_001";
        m_Sprite.MakePixelPerfect();

        m_Anim.namePrefix = "BG_Pumpkin_Loop_";
        m_Anim.framesPerSecond = 5;
        m_Anim.style = UITweener.Style.Loop;

        // This path does not call Display, so a caller that needs the pumpkin visible shows it
        // first, as RecoverPoint does.
        m_Anim.ResetSpriteAnim();
        m_Anim.PlaySpriteAnim();
    }

    public void PlayDarkenAnim()
    {
        // Resetting before re-enabling restarts both tweens from their start values on repeated
        // calls.
        m_twc.enabled = false;
        m_twc.Reset();

        m_twa.enabled = false;
        m_twa.Reset();

        m_Sprite.spriteName = "BG_Pumpkin_Loop_001";
        m_Sprite.MakePixelPerfect();

        Display(true);

        m_twc.eventReceiver = _SelectNode.gameObject;
        m_twc.callWhenFinished = "OpenNextObj";

        m_twa.enabled = true;
        m_twc.enabled = true;
    }
}
