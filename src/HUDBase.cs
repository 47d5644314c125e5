/*
 * Shows a popup in three timed phases: it fades and/or slides in, holds, then fades and/or slides
 * out, hides itself and reports back. PlayHUD sets the playing flag and stores the callback. Init
 * then adds the tween components and activates the object. HUDEnter starts the enter tweens and
 * the StayToExit coroutine, which waits for the longest enter tween plus m_fStayTime. HUDExit then
 * starts the exit tweens and schedules ExitAnimationOver after the longest exit tween. Subclasses
 * supply ReceiveHUDMsg to load message data and Reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BattleTournament;

public abstract class HUDBase : MonoBehaviour {

    /// <summary>
    /// Settings for one tween in one phase; a negative m_fDuration turns that tween off for the
    /// phase.
    /// </summary>
    [System.Serializable]
    public class TweenAlphaSetting
    {
        public float m_fFrom = 0;
        public float m_fTo = 0;
        public AnimationCurve m_AnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        public float m_fDuration = -1;
    }

    [System.Serializable]
    public class TweenPositionSetting
    {
        public Vector3 m_FromV3 = Vector3.zero;
        public Vector3 m_ToV3 = Vector3.zero;
        public AnimationCurve m_AnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        public float m_fDuration = -1;
    }

    /// <summary>
    /// Each phase holds one alpha and one position setting; the longer of the two durations decides
    /// how long the phase lasts.
    /// </summary>
    [System.Serializable]
    public class AnimationOption
    {
        public TweenAlphaSetting m_TweenAlphaSetting;         //enter / exit 透明度
        public TweenPositionSetting m_TweenPositionSetting;   //enter / exit 坐標
    }
    [HideInInspector]
    public bool m_bIsPlay = false;
    /// <summary>
    /// Seconds the popup holds between the end of the longest enter tween and the start of the exit
    /// tweens.
    /// </summary>
    public float m_fStayTime;    //enter / exit 中間 等待時間

    public AnimationOption m_EnterAnimation = new AnimationOption();
    public AnimationOption m_ExitAnimation = new AnimationOption();

    private TweenAlpha m_TweenAlpha;
    private TweenPosition m_TweenPosition;
    public delegate void CallBackFunction();
    /// <summary>
    /// PauseHUD clears this, so an exit still running after a pause hides the object without
    /// notifying anyone.
    /// </summary>
    public CallBackFunction m_HUDFinishCallBackFunction = null;

    /// <summary>
    /// A call made while already playing is ignored, and so is its callback.
    /// </summary>
    public void PlayHUD(CallBackFunction CallBack)
    {
        if (m_bIsPlay == true)
        {
            return;
        }

        // A wait or exit left from a paused play is dropped, so it cannot end this one.
        StopAllCoroutines();
        CancelInvoke("ExitAnimationOver");
        m_bIsPlay = true;
        m_HUDFinishCallBackFunction = CallBack;
        Init();
    }

    public void PauseHUD()
    {
        m_bIsPlay = false;
        m_HUDFinishCallBackFunction = null;
    }

    /// <summary>
    /// Each tween component is added once, on the first play where either phase enables it, and is
    /// reused after that; a phase with a negative duration skips that tween.
    /// </summary>
    private void Init()
    {
        if (m_TweenAlpha == null)
        {
            if (m_EnterAnimation.m_TweenAlphaSetting.m_fDuration >= 0 || m_ExitAnimation.m_TweenAlphaSetting.m_fDuration >= 0)
            {
                m_TweenAlpha = this.gameObject.AddComponent<TweenAlpha>();
            }
        }

        if (m_TweenPosition == null)
        {
            if (m_EnterAnimation.m_TweenPositionSetting.m_fDuration >= 0 || m_ExitAnimation.m_TweenPositionSetting.m_fDuration >= 0)
            {
                m_TweenPosition = this.gameObject.AddComponent<TweenPosition>();
            }
        }

        // The object is enabled before HUDEnter because StartCoroutine fails on an inactive
        // object.
        this.gameObject.SetActive(true);

        HUDEnter();
    }

    private void HUDEnter()
    { 
        if(m_EnterAnimation.m_TweenAlphaSetting.m_fDuration >= 0 )
        {
            UseTweenAlpha(m_EnterAnimation.m_TweenAlphaSetting);
        }
        
        if(m_EnterAnimation.m_TweenPositionSetting.m_fDuration >= 0 )
        {
            UseTweenPosition(m_EnterAnimation.m_TweenPositionSetting);
        }

        StartCoroutine(StayToExit());
    }

    /// <summary>
    /// Example: enter alpha 0.3s, position off (-1), stay 2s; the coroutine waits max(0.3, -1) =
    /// 0.3s, then 2s, so exit starts 2.3s after PlayHUD.
    /// </summary>
    IEnumerator StayToExit()
    {
        float _fEnterAnimationMaxTime = Mathf.Max(m_EnterAnimation.m_TweenAlphaSetting.m_fDuration, m_EnterAnimation.m_TweenPositionSetting.m_fDuration);
        yield return new WaitForSeconds(_fEnterAnimationMaxTime);

        yield return new WaitForSeconds(m_fStayTime);

        HUDExit();
    }

    private void HUDExit()
    {
        if(m_ExitAnimation.m_TweenAlphaSetting.m_fDuration >= 0 )
        {
            UseTweenAlpha(m_ExitAnimation.m_TweenAlphaSetting);
        }
        
        if(m_ExitAnimation.m_TweenPositionSetting.m_fDuration >= 0 )
        {
            UseTweenPosition(m_ExitAnimation.m_TweenPositionSetting);
        }

        // The exit phase uses the same max rule. The string must match ExitAnimationOver, which
        // PlayHUD also cancels by name.
        float MaxTime = Mathf.Max(m_ExitAnimation.m_TweenAlphaSetting.m_fDuration, m_ExitAnimation.m_TweenPositionSetting.m_fDuration);
        Invoke("ExitAnimationOver", MaxTime);
    }

    /// <summary>
    /// The flag is cleared before the callback so that the callback can start this same HUD again.
    /// </summary>
    private void ExitAnimationOver()
    {
        m_bIsPlay = false;
        this.gameObject.SetActive(false);
        if (m_HUDFinishCallBackFunction != null)
        {
            m_HUDFinishCallBackFunction();
        }
    }

    private void UseTweenAlpha(TweenAlphaSetting _TweenAlphaSetting)
    {
        if (m_TweenAlpha == null)
        {
            return;
        }

        m_TweenAlpha.from = _TweenAlphaSetting.m_fFrom;
        m_TweenAlpha.to = _TweenAlphaSetting.m_fTo;
        m_TweenAlpha.animationCurve = _TweenAlphaSetting.m_AnimationCurve;
        m_TweenAlpha.duration = _TweenAlphaSetting.m_fDuration;
        // Resetting before PlayForward makes each play start from the configured from value, not
        // from where the last run stopped.
        m_TweenAlpha.ResetToBeginning();
        m_TweenAlpha.PlayForward();
    }

    private void UseTweenPosition(TweenPositionSetting _TweenPositionSetting)
    {
        if (m_TweenPosition == null)
        {
            return;
        }

        m_TweenPosition.from = _TweenPositionSetting.m_FromV3;
        m_TweenPosition.to = _TweenPositionSetting.m_ToV3;
        m_TweenPosition.animationCurve = _TweenPositionSetting.m_AnimationCurve;
        m_TweenPosition.duration = _TweenPositionSetting.m_fDuration;
        m_TweenPosition.ResetToBeginning();
        m_TweenPosition.PlayForward();
    }

    /// <summary>
    /// The manager calls this just before PlayHUD, so the subclass fills the popup while it is
    /// still hidden.
    /// </summary>
    public abstract void ReceiveHUDMsg(JSON _HUDMsg, HUDManager m_HUDManager);

    public abstract void Reset();
}
