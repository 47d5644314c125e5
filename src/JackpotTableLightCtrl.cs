/*
 * Plays a jackpot table light and then a blinking arrow, driven by NGUI tween callbacks that are
 * named by string, so each callWhenFinished string must match a method name. With
 * m_bIsShowTableArrow true, the light fades for 2.5 seconds and then shows the arrow with alpha
 * and position tweens. When the arrow's fade-in ends, ReadyToTweenOff starts m_Timer, and Update
 * fades the arrow out 2 seconds later. That fade's end disables the arrow and the light, then
 * re-arms the light tween. With the flag false, the light runs for 4 seconds with its particles
 * reset, and then the object is disabled.
 */
using UnityEngine;

public class JackpotTableLightCtrl : MonoBehaviour
{
    public GameObject m_JPTableArrowObj; // 箭头及动画对象
    public GameObject m_JPTableArrowParentObj; // 箭头父对象
    public GameObject m_OpenLabel;
    public GameObject m_CloseLabel;
    public ParticleSystem m_LeftLightParticle;
    public ParticleSystem m_RightLightParticle;

    private bool m_bIsArrowTweenFinish; // 箭头闪烁是否完成，没完成不允许被关闭
    public bool m_bIsShowTableArrow = true; // 记录是否提示箭头闪烁
    private float m_fArrowStayTime = 2.0f; // 箭头停留时间
    private float m_fTableLightTotalTime = 2.5f; // 灯光总时间
    private float m_fTableLightTotalTimeAfterClick = 4.0f; // 灯光点击后总时间

    Timer m_Timer = new Timer();

    void Start ()
    {
        ResetTableLightAlpha();
        if (BaseFunc.IsPadScale)
        {
            // On pad scale both particle systems use a smaller start size.
            m_LeftLightParticle.startSize = 0.783f;
            m_RightLightParticle.startSize = 0.783f;
        }
    }

    void Update()
    {
        // The countdown runs only after the arrow has fully faded in and only while the arrow hint
        // is enabled.
        if (m_bIsArrowTweenFinish && m_bIsShowTableArrow)
        {
            if(m_Timer.IsAbove(m_fArrowStayTime))
            {
                // The flag is cleared first so the fade-out starts only once per cycle.
                m_bIsArrowTweenFinish = false;
                ArrowTweenAlphaOff();
            }
        }
    }

    /// <summary>
    /// Hides the arrow and the light at once, without waiting for any tween.
    /// </summary>
    public void JPTableLightAfterClick()
    {
        if (m_JPTableArrowParentObj != null)
        {
            m_JPTableArrowParentObj.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    void JPTableLightFinish()
    {
        if (m_JPTableArrowParentObj != null)
        {
            m_JPTableArrowParentObj.SetActive(true);
            ArrowTweenAlphaOn();
            ArrowTweenPositionOn();
        }
    }

    void ArrowTweenAlphaOff()
    {
        if (m_JPTableArrowParentObj != null)
        {
            TweenAlpha _tweenAlpha = m_JPTableArrowParentObj.GetComponent<TweenAlpha>();
            if(_tweenAlpha != null)
            {
                // Reset rewinds the tween before the new from, to and callback are set, so it
                // replays from the start when enabled.
                _tweenAlpha.Reset();
                _tweenAlpha.from = 1.0f;
                _tweenAlpha.to = 0.0f;
                _tweenAlpha.callWhenFinished = "ResetAndCloseArrowAndTableLight"; // 在一轮灯光照射之后再执行关闭
                _tweenAlpha.enabled = true;
            }
        }
    }

    void ArrowTweenAlphaOn()
    {
        if (m_JPTableArrowParentObj != null)
        {
            TweenAlpha _tweenAlpha = m_JPTableArrowParentObj.GetComponent<TweenAlpha>();
            if(_tweenAlpha != null)
            {
                _tweenAlpha.Reset();
                _tweenAlpha.from = 0.0f;
                _tweenAlpha.to = 1.0f;
                _tweenAlpha.callWhenFinished = "ReadyToTweenOff";
                _tweenAlpha.enabled = true;
            }
        }
    }

    /// <summary>
    /// This is reached by name from the arrow's fade-in callback and starts the 2-second wait
    /// checked in Update.
    /// </summary>
    void ReadyToTweenOff()
    {
        m_bIsArrowTweenFinish = true;
        m_Timer.Reset();
    }

    void ArrowTweenPositionOn()
    {
        if (m_JPTableArrowParentObj != null)
        {
            TweenPosition _tweenPosition = m_JPTableArrowParentObj.GetComponent<TweenPosition>();
            if(_tweenPosition != null)
            {
                _tweenPosition.Reset();
                _tweenPosition.enabled = true;
            }
        }
    }

    public void ResetTableLightAlpha()
    {
        TweenAlpha _tweenTableLight = gameObject.GetComponent<TweenAlpha>();
        if (_tweenTableLight != null)
        {
            if (m_bIsShowTableArrow)
            {
                _tweenTableLight.callWhenFinished = "JPTableLightFinish"; // 灯光照射完毕提示箭头闪烁
                _tweenTableLight.duration = m_fTableLightTotalTime;
            }
            else
            {
                _tweenTableLight.callWhenFinished = "CloseArrowAndTableLightAfterClick";
                _tweenTableLight.duration = m_fTableLightTotalTimeAfterClick;
                ResetParticle();
            }
            // The duration and callback are chosen before the rewind, so the tween replays with
            // the values for the current mode.
            _tweenTableLight.Reset();
            _tweenTableLight.enabled = true;
        }
    }

    void ResetAndCloseArrowAndTableLight()
    {
        if (m_JPTableArrowParentObj != null)
        {
            m_JPTableArrowParentObj.SetActive(false);
        }
        gameObject.SetActive(false);
        // The light tween is re-armed after the object is disabled, so it plays again the next
        // time the object is activated.
        ResetTableLightAlpha();
    }

    void CloseArrowAndTableLightAfterClick()
    {
        gameObject.SetActive(false);
    }

    void ResetParticle()
    {
        if(m_LeftLightParticle != null)
        {
            // Rewinds and stops each particle system together with its children, and clears the
            // particles already emitted.
            m_LeftLightParticle.time = 0;
            m_LeftLightParticle.Stop(true);
            m_LeftLightParticle.Clear(true);
        }
        if(m_RightLightParticle != null)
        {
            m_RightLightParticle.time = 0;
            m_RightLightParticle.Stop(true);
            m_RightLightParticle.Clear(true);
        }
    }
}
