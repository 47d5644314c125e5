/*
 * Moves the marker frame and pumpkin icon up the score ladder, queuing steps so they play one
 * after another. MoveUp counts a requested step and starts it only when no step is running.
 * FixedUpdate starts queued steps once the previous frame tween has called OnFinishMoved. Each
 * step moves the pumpkin first and the frame after 80% of the pumpkin tween's duration, and the
 * next label is highlighted at that point.
 */
using UnityEngine;

public class HalloWin_BG_ScoreTag : MonoBehaviour {

    public GameObject _Frame;
    public GameObject _PumpkinIcon;

    public HalloWin_BG_ScoreBoard _ScoreMgr;

    TweenPosition   m_frameTWP;
    TweenPosition   m_pumpkinTWP;
    UISpriteAnimationPlus   m_pumpkinAnim;

    float   m_fUpDistance;
    float   m_fLastTime;
    bool    m_bIsMoving     = false;
    /// <summary>
    /// Requested steps versus completed steps; the difference is the number still waiting.
    /// </summary>
    int     m_nMoveCount    = 0;
    int     m_nMoved        = 0;
    float m_fDelayTime = -1f;
    /// <summary>
    /// Stays true until the first MoveUp, so positioning through SetTagPosition does not register
    /// the OnFinishMoved callback.
    /// </summary>
    bool m_bIsInitMove = true;

    void Awake()
    {
        m_frameTWP = _Frame.GetComponent<TweenPosition>();
        m_pumpkinTWP = _PumpkinIcon.GetComponent<TweenPosition>();
        m_pumpkinAnim = _PumpkinIcon.GetComponent<UISpriteAnimationPlus>();
    }

    void Start()
    {
        _ScoreMgr.SetLabelColor(m_nMoved);
    }

    void FixedUpdate()
    {
        // Example: with a 0.5 s pumpkin tween, the frame starts about 0.4 s after the pumpkin.
        if (m_fDelayTime > 0.0f && Time.time - m_fLastTime > m_fDelayTime)
        {
            FrameMoveUp(m_fUpDistance);
            _ScoreMgr.SetLabelColor(m_nMoved + 1);
            m_fDelayTime = -1.0f;
        }
        if (m_nMoveCount > m_nMoved && !m_bIsMoving)
        {
            StartMoving(m_fUpDistance);
        }
    }

    public void SetTagPosition(float fDistance)
    {
        FrameMoveUp(fDistance);
        PumpkinMoveUp(fDistance);
    }

    public void MoveUp(float fDistance)
    {
        m_bIsInitMove = false;
        m_fUpDistance = fDistance;
        m_nMoveCount++;

        if (m_bIsMoving)
        {
            return;
        }
        // Another step is still waiting ahead of this one, so FixedUpdate starts them in turn.
        if (m_nMoveCount > m_nMoved + 1)
        {
            return;
        }
        StartMoving(m_fUpDistance);
    }

    public void SetMovedCount(int nMove)
    {
        _ScoreMgr.SetLabelColor(nMove);
        // Setting both counts to the same value clears any waiting steps.
        m_nMoveCount = nMove;
        m_nMoved    = m_nMoveCount;
    }

    void StartMoving(float fDistance)
    {
        PumpkinMoveUp(fDistance);
        m_bIsMoving     = true;
        m_fLastTime     = Time.time;
        m_fDelayTime    = m_pumpkinTWP.duration * 0.8f;
    }

    void OnFinishMoved()
    {
        m_bIsMoving = false;
        m_nMoved++;
    }

    void FrameMoveUp(float fDistance)
    {
        m_frameTWP.enabled = false;
        m_frameTWP.Reset();

        Vector3  oriPos  = _Frame.transform.localPosition;
        m_frameTWP.from  = oriPos;
        // The move is relative to the current position, so a step started while the frame is still
        // moving begins from wherever the frame is.
        m_frameTWP.to = new Vector3(oriPos.x, oriPos.y + fDistance, oriPos.z);
        if (!m_bIsInitMove)
        {
            // Once set after the first MoveUp, the callback stays registered for every later step.
            m_frameTWP.eventReceiver = gameObject;
            m_frameTWP.callWhenFinished = "OnFinishMoved";
        }

        m_frameTWP.enabled = true;
    }

    void PumpkinMoveUp(float fDistance)
    {
        m_pumpkinTWP.enabled = false;
        m_pumpkinTWP.Reset();

        Vector3 oriPos = _PumpkinIcon.transform.localPosition;
        m_pumpkinTWP.from = oriPos;
        m_pumpkinTWP.to = new Vector3(oriPos.x, oriPos.y + fDistance, oriPos.z);

        m_pumpkinTWP.enabled = true;

        m_pumpkinAnim.ResetSpriteAnim();
        m_pumpkinAnim.PlaySpriteAnim();
    }
}
