/*
 * Animates the leaf cover of a select item. OpenAnim plays the opening frames. ShakeAnim plays a
 * shake sequence that Update stops by disabling the animator two seconds after it started.
 */
using UnityEngine;

public class HalloWin_BG_Leaf : MonoBehaviour {

    public HalloWin_BG_SelectItem   _SelectNode;

    UISprite    m_Sprite;
    UISpriteAnimationPlus   m_Anim;

    float   m_fDelayTime    = 2.0f;
    float   m_fLastTime;
    bool    m_bShake        = false;

	// Use this for initialization
	void Awake () {
        m_Sprite    = GetComponent<UISprite>();
        m_Anim      = GetComponent<UISpriteAnimationPlus>();
	}
	
	// Update is called once per frame
	void Update () {
        // Only a shake is timed out this way; OpenAnim clears m_bShake, so an opening started
        // during a shake is not cut off.
        if(m_bShake && Time.time - m_fLastTime > m_fDelayTime)
        {
            m_bShake = false;
            m_Anim.enabled = false;
        }
	}

    public void     Display(bool bDisplay)
    {
        m_Sprite.enabled = bDisplay;
    }

    public void     OpenAnim()
    {
        m_Sprite.spriteName = "BG_Select_b_001";

        m_Anim.namePrefix = "BG_Select_b_";
        m_Anim.framesPerSecond = 10;

        m_bShake = false;
        m_Anim.enabled = true;

        m_Anim.ResetSpriteAnim();
        m_Anim.PlaySpriteAnim();
    }

    public void     ShakeAnim()
    {
        m_Sprite.spriteName = "BG_Select_a_001";

        m_Anim.namePrefix = "BG_Select_a_";

        m_Anim.enabled = true;

        m_Anim.ResetSpriteAnim();
        m_Anim.PlaySpriteAnim();

        m_bShake    = true;
        m_fLastTime = Time.time;
    }
}
