using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prize wheel of the rotary sale: it turns at full speed once asked to spin, and when asked
/// to stop it slows down in stages and comes to rest on the assigned slot.
/// </summary>
public class RotaryWheelCtrl : MonoBehaviour
{
    public enum WheelState
    {
        IDLE,
        ROTATING,
        STOPING,
        RESULT,
        END,
    }

    public static RotaryWheelCtrl Instance = null;

    /// <summary>Degrees per second at full speed.</summary>
    public float m_fMaxSpeed = 720f;
    /// <summary>Seconds each slow-down stage lasts; the speed halves from stage to stage, down to the last stage's.</summary>
    public float m_fStageTime = 0.5f;
    public int m_iSlowDownStages = 4;
    public UILabel[] m_SlotLabels;

    /// <summary>The slot the wheel must stop on.</summary>
    public int AssignNum;

    private string[] m_Awards = new string[0];
    private List<string> m_ViewList;
    private WheelState m_State = WheelState.IDLE;
    private float m_fAngle;
    private float m_fSpeed;
    private int m_iStage;
    private float m_fStageTimeLeft;

    public WheelState State
    {
        get { return m_State; }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>The prizes of the slots (their texts), and the pictures to show instead when given.</summary>
    public void InitData(string[] awards, List<string> viewList, bool bReset)
    {
        m_Awards = awards;
        m_ViewList = viewList;
        for (int i = 0; i < m_SlotLabels.Length && i < m_Awards.Length; i++)
        {
            m_SlotLabels[i].text = m_Awards[i];
        }
        if (bReset)
        {
            m_State = WheelState.IDLE;
            m_fAngle = 0f;
            m_fSpeed = 0f;
        }
    }

    public void SendSpinRequest()
    {
        m_State = WheelState.ROTATING;
        m_fSpeed = m_fMaxSpeed;
    }

    public void SendStopRequest()
    {
        if (m_State != WheelState.ROTATING)
            return;
        m_State = WheelState.STOPING;
        m_iStage = 0;
        m_fStageTimeLeft = m_fStageTime;
    }

    public WheelState GetWheelState()
    {
        return m_State;
    }

    public float GetCurrectSpeed()
    {
        return m_fSpeed;
    }

    public int GetSlowDownStage()
    {
        return m_iStage;
    }

    public float GetCurrentStageDecreaseTime()
    {
        return m_fStageTimeLeft;
    }

    /// <summary>The slot under the pointer.</summary>
    public int GetCurrentIndex()
    {
        int iCount = Mathf.Max(1, m_Awards.Length);
        float fSlot = 360f / iCount;
        return Mathf.FloorToInt(Mathf.Repeat(m_fAngle + fSlot / 2f, 360f) / fSlot) % iCount;
    }

    void Update()
    {
        if (m_State == WheelState.ROTATING || m_State == WheelState.STOPING)
        {
            m_fAngle = Mathf.Repeat(m_fAngle + m_fSpeed * Time.deltaTime, 360f);
            transform.localEulerAngles = new Vector3(0f, 0f, -m_fAngle);
        }
        if (m_State == WheelState.STOPING)
        {
            m_fStageTimeLeft -= Time.deltaTime;
            // After the last slow-down stage the wheel keeps its speed until it reaches the slot.
            if (m_fStageTimeLeft <= 0f && m_iStage < m_iSlowDownStages)
            {
                m_iStage++;
                m_fStageTimeLeft = m_fStageTime;
                m_fSpeed *= 0.5f;
            }
            if (m_iStage >= m_iSlowDownStages && GetCurrentIndex() == AssignNum)
            {
                m_fSpeed = 0f;
                m_State = WheelState.RESULT;
            }
        }
        else if (m_State == WheelState.RESULT)
        {
            m_State = WheelState.END;
        }
    }
}
