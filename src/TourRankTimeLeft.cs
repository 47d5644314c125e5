using UnityEngine;

/// <summary>
/// The tournament's time-left display ("TimeLeft" prefab, put under the message anchor by
/// TourGameManager): counts down the time left that TourTimeCtrl holds from the live info.
/// </summary>
public class TourRankTimeLeft : MonoBehaviour
{
    public UILabel m_TimeLabel;

    private float m_fLeft = -1f;
    private float m_fEndTime;

    private void Update()
    {
        float fLeft = TourTimeCtrl.Instance.GetLeftTime();
        if (fLeft != m_fLeft)
        {
            m_fLeft = fLeft;
            m_fEndTime = Time.realtimeSinceStartup + fLeft;
        }
        m_TimeLabel.text = BaseFunc.getTimeString(m_fEndTime - Time.realtimeSinceStartup);
    }
}
