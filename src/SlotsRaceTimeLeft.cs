using System;
using UnityEngine;

/// <summary>
/// The slots race countdown on a board: a title and the time left. While IsTimerStart it counts
/// down; Event_TimeLeftZero is raised once when it reaches zero. Reset stops it and shows the time set.
/// </summary>
public class SlotsRaceTimeLeft : MonoBehaviour
{
    public Action Event_TimeLeftZero;
    public bool IsTimerStart;

    [SerializeField] private UILabel m_TitleLabel;
    [SerializeField] private UILabel m_TimeLabel;

    private int m_iLeftTime;
    private float m_fEndTime;

    public void SetTime(int LeftTime)
    {
        m_iLeftTime = LeftTime;
    }

    public void SetLabelText(string Text)
    {
        m_TitleLabel.text = Text;
    }

    /// <summary>Counts from the time last set.</summary>
    public void ChangeLimitTime()
    {
        m_fEndTime = Time.realtimeSinceStartup + m_iLeftTime;
        ShowTime(m_iLeftTime);
    }

    public void Reset()
    {
        IsTimerStart = false;
        ShowTime(m_iLeftTime);
    }

    private void Update()
    {
        if (!IsTimerStart)
        {
            return;
        }
        float Left = m_fEndTime - Time.realtimeSinceStartup;
        ShowTime(Left);
        if (Left <= 0f)
        {
            IsTimerStart = false;
            if (Event_TimeLeftZero != null)
            {
                Event_TimeLeftZero();
            }
        }
    }

    private void ShowTime(float Seconds)
    {
        m_TimeLabel.text = BaseFunc.getTimeString(Seconds);
    }
}
