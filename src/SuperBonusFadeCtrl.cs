/*
 * Cycles two UI objects, a main one and a boosted one, swapping which is shown every
 * m_fSwitchGapTime seconds while the mode is Boosted. Start caches each object's TweenAlpha and
 * TweenPosition, and MoveOut and MoveIn drive them: the leaving object fades out while sliding
 * down, and the arriving one fades in while rising back after a short delay. ChangeMode only
 * stores the mode, and Update reads it each frame. In Normal mode, or when the component is
 * disabled, a boosted display is swapped back to the main object.
 */
using UnityEngine;

public class SuperBonusFadeCtrl : MonoBehaviour
{
    public enum Mode {
        Normal,
        Boosted,
    }

    private enum SwitchState
    {
        Main,
        Boosted,
    }

    public GameObject m_MainObj;
    public GameObject m_BoostedObj;

    private Mode m_NowMode = Mode.Normal;
    /// <summary>
    /// Which object is on screen now; it is kept separate from m_NowMode so a return to Normal can
    /// undo a boosted display exactly once.
    /// </summary>
    private SwitchState m_NowState = SwitchState.Main;
    private Timer m_SwitchTimer = new Timer();
    /// <summary>
    /// Seconds each object stays on screen before the next swap while in Boosted mode.
    /// </summary>
    private float m_fSwitchGapTime = 4.0f;

    private TweenAlpha m_MainTweenAlpha;
    private TweenPosition m_MainTweenPos;
    private TweenAlpha m_BoostedTweenAlpha;
    private TweenPosition m_BoostedTweenPos;
    private Vector3 m_vecMoveOri = Vector3.zero;
    /// <summary>
    /// Hidden position: leaving objects slide from m_vecMoveOri to 10 units lower, and arriving
    /// objects rise from there.
    /// </summary>
    private Vector3 m_vecMoveDown = new Vector3(0f, -10f);
    /// <summary>
    /// The arrival tweens wait 0.2 s, so the incoming object starts after the outgoing one has
    /// begun to fade.
    /// </summary>
    private float m_fMoveInDelay = 0.2f;

	// Use this for initialization
	void Start()
    {
        // Both objects must carry a TweenAlpha and a TweenPosition, because every swap uses these
        // cached references.
        m_MainTweenAlpha = m_MainObj.GetComponent<TweenAlpha>();
        m_MainTweenPos = m_MainObj.GetComponent<TweenPosition>();
        m_BoostedTweenAlpha = m_BoostedObj.GetComponent<TweenAlpha>();
        m_BoostedTweenPos = m_BoostedObj.GetComponent<TweenPosition>();
        m_SwitchTimer.Reset();
	}

    void OnEnable()
    {
        m_SwitchTimer.Reset();
    }

    void OnDisable()
    {
        m_SwitchTimer.Reset();
        // Restores the main object before the component stops updating, so it comes back showing
        // main.
        if (m_NowState == SwitchState.Main)
            return;

        MoveOut(m_BoostedTweenAlpha, m_BoostedTweenPos);
        MoveIn(m_MainTweenAlpha, m_MainTweenPos);
        m_NowState = SwitchState.Main;
    }

	// Update is called once per frame
	void Update()
    {
        // In Normal mode the timer is not consulted, and a boosted display is swapped back only
        // once.
        if (this.gameObject.activeSelf == false || m_NowMode == Mode.Normal) {
            if (m_NowState == SwitchState.Boosted) {
                MoveOut(m_BoostedTweenAlpha, m_BoostedTweenPos);
                MoveIn(m_MainTweenAlpha, m_MainTweenPos);
                m_NowState = SwitchState.Main;
            }
            return;
        }

        // Each time the gap elapses the two objects trade places.
        if (m_SwitchTimer.IsAbove(m_fSwitchGapTime, true)) {
            if (m_NowState == SwitchState.Boosted) {
                MoveOut(m_BoostedTweenAlpha, m_BoostedTweenPos);
                MoveIn(m_MainTweenAlpha, m_MainTweenPos);
                m_NowState = SwitchState.Main;
            } 
            else {
                MoveOut(m_MainTweenAlpha, m_MainTweenPos);
                MoveIn(m_BoostedTweenAlpha, m_BoostedTweenPos);
                m_NowState = SwitchState.Boosted;
            }
        }
	}

    /// <summary>
    /// Takes effect on the next Update.
    /// </summary>
    public void ChangeMode(Mode mode)
    {
        m_NowMode = mode;
    }

    // private

    private void MoveOut(TweenAlpha _twAlpha, TweenPosition _twPos)
    {
        // Fades from opaque to transparent and slides from m_vecMoveOri to m_vecMoveDown, starting
        // immediately.
        _twAlpha.Reset();
        _twAlpha.delay = 0f;
        _twAlpha.from = 1.0f;
        _twAlpha.to = 0.0f;
        _twPos.Reset();
        _twPos.delay = 0f;
        _twPos.from = m_vecMoveOri;
        _twPos.to = m_vecMoveDown;
        _twAlpha.Play();
        _twPos.Play();
    }

    private void MoveIn(TweenAlpha _twAlpha, TweenPosition _twPos)
    {
        // This reverses MoveOut, running both tweens after m_fMoveInDelay.
        _twAlpha.Reset();
        _twAlpha.delay = m_fMoveInDelay;
        _twAlpha.from = 0.0f;
        _twAlpha.to = 1.0f;
        _twPos.Reset();
        _twPos.delay = m_fMoveInDelay;
        _twPos.from = m_vecMoveDown;
        _twPos.to = m_vecMoveOri;
        _twAlpha.Play();
        _twPos.Play();
    }
}
