/*
 * Animates one character sprite in three moods: wait, laugh and cry. Each mood sets a sprite
 * prefix, frame rate and play style, then restarts the animation. Laugh and cry fall back to wait
 * after 2 seconds, and wait reschedules itself, so the idle animation replays at random intervals.
 * Laugh and cry also play a sound chosen by _CategoryName.
 */
using UnityEngine;
public class HalloWin_BG_Character : MonoBehaviour
{
    public GameObject _SpriteObj;

    enum State
    {
        NONE = -1,
        WAIT,
        CRY,
        LAUGH
    }
    State m_State;

    public string _CategoryName;
    float m_fDelayTime;
    float m_fLastTime;
    
    UISprite m_uSprite;
    UISpriteAnimationPlus m_uAnimPlus;

    void Awake()
    {
        m_uSprite = _SpriteObj.GetComponent<UISprite>();
        m_uAnimPlus = _SpriteObj.GetComponent<UISpriteAnimationPlus>();
        m_uAnimPlus.enabled = false;
    }

    void Update()
    {
        // m_fDelayTime starts at 0, so nothing happens here until one of the Play methods has run.
        if (m_fDelayTime > 0f && Time.time - m_fLastTime > m_fDelayTime)
        {
            PlayWaitAnim();
        }
    }


    public void PlayWaitAnim()
    {
        ChangeState(State.WAIT);
        // Disabling, resetting and re-enabling restarts the animation from its first frame, even
        // when the same mood plays again.
        m_uAnimPlus.enabled = false;
        m_uAnimPlus.Reset();
        m_uAnimPlus.enabled = true;

        // The int overload of Random.Range excludes its upper bound, so the idle replays after 1
        // to 4 whole seconds.
        SetDelayTime(Random.Range(1, 5));
    }

    public void PlayLaughAnim()
    {
        ChangeState(State.LAUGH);
        m_uAnimPlus.enabled = false;
        m_uAnimPlus.Reset();
        m_uAnimPlus.enabled = true;

        SetDelayTime(2f);
        PlayHappySound();
    }

    public void PlayCryAnim()
    {
        ChangeState(State.CRY);
        m_uAnimPlus.enabled = false;
        m_uAnimPlus.Reset();
        m_uAnimPlus.enabled = true;

        SetDelayTime(2f);
        PlaySadSound();
    }

    /// <summary>
    /// Sprite names are built from _CategoryName plus a mood letter and a frame number. Wait plays
    /// once; cry and laugh loop.
    /// </summary>
    void ChangeState(State _state)
    {
        switch (_state)
        {
            case State.WAIT:
                m_uSprite.spriteName = _CategoryName + "_A_0001";
                m_uSprite.MakePixelPerfect();
                m_uAnimPlus.namePrefix = _CategoryName + "_A_";
                m_uAnimPlus.framesPerSecond = 6;
                m_uAnimPlus.style = UITweener.Style.Once;
                break;
            case State.CRY:
                m_uSprite.spriteName = _CategoryName + "_C_0001";
                m_uSprite.MakePixelPerfect();
                m_uAnimPlus.namePrefix = _CategoryName + "_C_";
                m_uAnimPlus.framesPerSecond = 6;
                m_uAnimPlus.style = UITweener.Style.Loop;
                break;
            case State.LAUGH:
                m_uSprite.spriteName = _CategoryName + "_B_01";
                m_uSprite.MakePixelPerfect();
                m_uAnimPlus.namePrefix = _CategoryName + "_B_";
                m_uAnimPlus.framesPerSecond = 2;
                m_uAnimPlus.style = UITweener.Style.Loop;
                break;
        }
    }

    void SetDelayTime(float fTime)
    {
        m_fDelayTime = fTime;
        m_fLastTime = Time.time;
    }

    void PlayHappySound()
    {
        // Category names other than the three listed play no sound.
        switch (_CategoryName)
        {
            case "mummy":
                MonoSingleton<BgmManager>.Instance.PlayBgm("Sound_MummyHappy");
                break;

            case "sorceress":
                MonoSingleton<BgmManager>.Instance.PlayBgm("Sound_WitchHappy");
                break;
            
            case "vampire":
                MonoSingleton<BgmManager>.Instance.PlayBgm("Sound_VampireHappy");
                break;
        }
    }

    void PlaySadSound()
    {
        switch (_CategoryName)
        {
            case "mummy":
                MonoSingleton<BgmManager>.Instance.PlayBgm("Sound_MummySad");
                break;

            case "sorceress":
                MonoSingleton<BgmManager>.Instance.PlayBgm("Sound_WitchSad");
                break;
            
            case "vampire":
                MonoSingleton<BgmManager>.Instance.PlayBgm("Sound_VampireSad");
                break;
        }
    }
}
