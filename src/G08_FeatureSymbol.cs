/*
 * Plays a feature-symbol sequence: a book opens, a numbered animation clip plays, then the book
 * shines while the number pulses in scale. Start builds one AudioSource per clip. The first Update
 * caches the number's TweenScale and hides every part. From then on UpdateStatus runs each frame
 * until the state reaches End. The sequence idles in the init state until FeatureSymbolShowPlus
 * resets the visuals, picks a clip name and moves to BookOpen; each state's entry work runs only
 * on the frame the state differs from _lastStatus, which also restarts the shared status timer.
 */
using UnityEngine;

public class G08_FeatureSymbol : MonoBehaviour
{
    /// <summary>
    /// Clip names for the number animation, looked up by FeatureSymbolShowPlus with a 1-based
    /// number, so entry 0 serves number 1.
    /// </summary>
    public string[] m_NumberAnimationName = null;


    //開書 關書
    public UISpriteAnimationPlus m_BookOpeningAnimation;
    /// <summary>
    /// Set in Start and cleared by the first Update, which then does the one-time caching and
    /// hiding.
    /// </summary>
    private bool bfirstInit = false;
    //動畫
    public UISpriteAnimationPlus m_BookShiningAnimation;

    public GameObject m_NumberObj;
    public Animation m_NumberAnimation;
    /// <summary>
    /// Restarted on every state change; BookOpen and BookShing read it to time their exits.
    /// </summary>
    Timer _statusTimer = new Timer();
    /// <summary>
    /// Clip name handed to m_NumberAnimation.Play in NumberJump; it keeps its previous value when
    /// FeatureSymbolShowPlus gets a number past the end of m_NumberAnimationName.
    /// </summary>
    private string m_strPlayNumberName;
    TweenScale m_TweenScale;

    /// <summary>
    /// Enum values double as indexes into m_AudioSound (FastLoop 0, SlowLoop 1, Stop 2), so Stop
    /// only sounds when m_AudioClip holds at least three clips.
    /// </summary>
    enum G08_FeatureSymbolSound
    {
        FastLoop,
        SlowLoop,
        Stop,
    }

    enum State
    {
        init,
        BookOpen,
        NumberJump,
        JumpingSlow,
        BookShing,
        End
    }

    /// <summary>
    /// _lastStatus trails _status by one UpdateStatus call, and that mismatch is how a state change
    /// is detected.
    /// </summary>
    State _status = State.init;
    State _lastStatus = State.init;

    // Use this for initialization
    void Start()
    {
        bfirstInit = true;

        // One AudioSource is added per clip, in clip order, so a clip's index equals its sound
        // enum value; playOnAwake is off so nothing sounds until PlayAudio.
        if (m_AudioClip != null)
        {
            m_AudioSound = new AudioSource[m_AudioClip.Length];
            for (int i = 0; i < m_AudioClip.Length; i++)
            {
                m_AudioSound[i] = gameObject.AddComponent<AudioSource>();
                m_AudioSound[i].clip = m_AudioClip[i];
                m_AudioSound[i].playOnAwake = false;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (bfirstInit)
        {
            // May be null when the number object has no TweenScale, in which case
            // NumberScaleEffect adds one later.
            m_TweenScale = m_NumberAnimation.gameObject.GetComponent<TweenScale>();
            bfirstInit = false;
            // Everything is hidden before any state runs, then the timer restarts.
            AnimationInit();
            _statusTimer.Reset();
        }

        // Once End is reached the state machine is no longer driven until FeatureSymbolShowPlus
        // sets a new state.
        if (_status != State.End)
        {
            UpdateStatus();
        }
    }

    public void UpdateStatus()
    {
        bool bIsStatusChange = false;

        // Entry work below runs only on this frame, so setting a state to the value it already has
        // does not re-run it.
        if (_status != _lastStatus)
        {
            _lastStatus = _status;
            _statusTimer.Reset();
            bIsStatusChange = true;
        }

        switch (_status)
        {
            case State.BookOpen:
                if (bIsStatusChange)
                {
                    m_BookOpeningAnimation.gameObject.SetActiveRecursively(true);
                    m_BookOpeningAnimation.ResetSpriteAnim();

                    m_BookOpeningAnimation.ShowSprite(true);
                    m_BookOpeningAnimation.PlaySpriteAnim();

                }
                // Leaves BookOpen once the timer's one-second IsAbove check passes, giving the
                // opening animation that long before the number appears.
                if (_statusTimer.IsAbove(1f, false))
                {
                    _status = State.NumberJump;
                }
                break;

            case State.NumberJump:
                if (bIsStatusChange)
                {
                    m_NumberObj.SetActiveRecursively(true);
                    m_NumberAnimation.gameObject.SetActiveRecursively(true);
                    // The exit check is skipped on the entry frame, so the clip is first tested
                    // with isPlaying one frame after Play is called.
                    m_NumberAnimation.Play(m_strPlayNumberName);
                }
                if (!bIsStatusChange)
                {
                    if (!m_NumberAnimation.isPlaying)
                    {
                        // Stop is the one sound PlayAudio does not loop, so it plays once as the
                        // number settles.
                        PlayAudio(G08_FeatureSymbolSound.Stop);
                        _status = State.BookShing;
                    }
                }
                break;

            case State.JumpingSlow:
                if (bIsStatusChange)
                {
                }
                else
                {
                    if (!m_NumberAnimation.isPlaying)
                    {
                        PlayAudio(G08_FeatureSymbolSound.Stop);
                        _status = State.BookShing;
                    }
                }
                break;
            // 書本
            case State.BookShing:
                if (bIsStatusChange)
                {
                    // On entry the opening book is swapped for the shining book and the number
                    // pulse starts once.
                    m_BookOpeningAnimation.gameObject.SetActiveRecursively(false);

                    // 書本 閃
                    m_BookShiningAnimation.gameObject.SetActiveRecursively(true);
                    m_BookShiningAnimation.ResetSpriteAnim();
                    m_BookShiningAnimation.ShowSprite(true);
                    m_BookShiningAnimation.PlaySpriteAnim();

                    NumberScaleEffect();
                }
                // Shining lasts until the timer's 4-second check passes; End then stops
                // UpdateStatus from being called.
                if (_statusTimer.IsAbove(4f, false))
                {
                    _status = State.End;
                }
                break;
        }
    }

    /// <summary>
    /// Pulses the number with a ping-pong TweenScale from unit scale to 90% width and 70% height of
    /// its current local scale, 0.4 seconds per leg. Example: with local scale (2, 2, 1) the target
    /// is (1.8, 1.4, 1) while from stays (1, 1, 1).
    /// </summary>
    private void NumberScaleEffect()
    {
        if (m_TweenScale == null)
        {
            m_TweenScale = m_NumberAnimation.gameObject.AddComponent<TweenScale>();
        }

        m_TweenScale.from = new Vector3(1f, 1f, 1f);
        m_TweenScale.to = new Vector3(m_NumberAnimation.transform.localScale.x * 0.9f, m_NumberAnimation.transform.localScale.y * 0.7f, 1);
        m_TweenScale.style = UITweener.Style.PingPong;
        m_TweenScale.ignoreTimeScale = false;
        m_TweenScale.method = UITweener.Method.EaseInCirc;
        m_TweenScale.delay = 0.0f;
        m_TweenScale.duration = 0.4f;

        // Reset before Play so every call restarts the tween from its beginning.
        m_TweenScale.Reset();
        m_TweenScale.Play(true);
    }

    /// <summary>
    /// Hides and rewinds both book animations and the number; called on the first Update.
    /// </summary>
    public void AnimationInit()
    {
        m_BookOpeningAnimation.gameObject.SetActiveRecursively(false);
        m_BookOpeningAnimation.ResetSpriteAnim();
        m_BookOpeningAnimation.ShowSprite(false);

        m_BookShiningAnimation.gameObject.SetActiveRecursively(false);
        m_BookShiningAnimation.ResetSpriteAnim();
        m_BookShiningAnimation.ShowSprite(false);

        m_NumberObj.SetActiveRecursively(false);
        m_NumberAnimation.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Prepares a new run: both book objects are active but only the opening sprite is shown, the
    /// number is hidden and the pulse tween is stopped.
    /// </summary>
    public void AnimationReset()
    {
        // 書本開啟
        m_BookOpeningAnimation.gameObject.SetActiveRecursively(true);
        m_BookOpeningAnimation.ShowSprite(true);
        m_BookOpeningAnimation.ResetSpriteAnim();

        // 書本門閃
        m_BookShiningAnimation.gameObject.SetActiveRecursively(true);
        m_BookShiningAnimation.ShowSprite(false);
        m_BookShiningAnimation.ResetSpriteAnim();

        // 圖形跳躍
        m_NumberObj.SetActiveRecursively(false);
        m_NumberAnimation.gameObject.SetActiveRecursively(false);

        // 大小
        if (m_TweenScale != null)
        {
            // Scale is put back to the tween's from value, (1, 1, 1) as NumberScaleEffect sets it,
            // only while the tween is still enabled.
            if (m_TweenScale.enabled)
            {
                m_NumberAnimation.transform.localScale = m_TweenScale.from;
            }
            m_TweenScale.enabled = false;
        }
    }

    /// <summary>
    /// Hides and rewinds both book animations, leaving the number and its tween untouched.
    /// </summary>
    public void HideBookAnimation()
    {
        m_BookOpeningAnimation.gameObject.SetActiveRecursively(false);
        m_BookOpeningAnimation.ShowSprite(false);
        m_BookOpeningAnimation.ResetSpriteAnim();

        m_BookShiningAnimation.gameObject.SetActiveRecursively(false);
        m_BookShiningAnimation.ShowSprite(false);
        m_BookShiningAnimation.ResetSpriteAnim();
    }

    /// <summary>
    /// iPlusNumber is 1-based: 3 selects m_NumberAnimationName[2]. Setting BookOpen restarts the
    /// sequence, and from End, Update resumes driving it on the next frame.
    /// </summary>
    public void FeatureSymbolShowPlus(int iPlusNumber)
    {
        AnimationReset();
        int iPlusNumberIndex = iPlusNumber - 1;
        if (m_NumberAnimationName.Length > iPlusNumberIndex)
        {
            m_strPlayNumberName = m_NumberAnimationName[iPlusNumberIndex];
        }
        _status = State.BookOpen;
    }

    #region Audio
    private AudioSource[] m_AudioSound;
    public AudioClip[] m_AudioClip;

    /// <summary>
    /// Returns quietly when no source exists for the enum value; plays only while global sound is
    /// on and that source is idle, and loops every sound except Stop.
    /// </summary>
    private void PlayAudio(G08_FeatureSymbolSound pSoundIndex)
    {
        if (m_AudioSound == null || m_AudioSound.Length == 0 || m_AudioSound.Length <= (int)pSoundIndex)
        {
            return;
        }

        if (GameManager.Instance.m_bIsSoundOn && !m_AudioSound[(int)pSoundIndex].isPlaying)
        {
            if (pSoundIndex != G08_FeatureSymbolSound.Stop)
            {
                m_AudioSound[(int)pSoundIndex].loop = true;
            }
            m_AudioSound[(int)pSoundIndex].Play();
        }
    }

    /// <summary>
    /// Same bounds check as PlayAudio, but stops regardless of the global sound flag.
    /// </summary>
    private void StopAudio(G08_FeatureSymbolSound pSoundIndex)
    {
        if (m_AudioSound == null || m_AudioSound.Length == 0 || m_AudioSound.Length <= (int)pSoundIndex)
        {
            return;
        }
        m_AudioSound[(int)pSoundIndex].Stop();
    }

    #endregion Audio
}
