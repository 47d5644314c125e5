/// <summary>The time of the tournament being played: seconds left and its whole length.</summary>
public class TourTimeData
{
    public float m_fTimeLeft;
    public float m_fTotalTime;
}
