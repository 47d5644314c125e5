using UnityEngine;

/// <summary>
/// The race clock on the slots race rank table: counts down the left time of the latest race data
/// (SlotsRaceParseData), starting again whenever new data brings another left time.
/// </summary>
public class SlotsRaceTimeCtrl : MonoBehaviour
{
    [SerializeField] private UILabel m_TimeLabel;

    private SlotsRaceData m_Data;
    private float m_fEndTime;

    /// <summary>Forgets the race shown; the clock starts again from the next race data.</summary>
    public void InitRaceTimer()
    {
        m_Data = null;
        m_TimeLabel.text = BaseFunc.getTimeString(0);
    }

    private void Update()
    {
        SlotsRaceData Data = SlotsRaceParseData.Instance == null ? null : SlotsRaceParseData.Instance.getRaceData;
        if (Data == null || Data.m_iLeftTime < 0)
        {
            return;
        }
        if (Data != m_Data)
        {
            m_Data = Data;
            m_fEndTime = Time.realtimeSinceStartup + Data.m_iLeftTime;
        }
        m_TimeLabel.text = BaseFunc.getTimeString(m_fEndTime - Time.realtimeSinceStartup);
    }
}
