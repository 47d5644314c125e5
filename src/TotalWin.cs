using UnityEngine;

/// <summary>
/// The total-win counter of a bonus game.
/// </summary>
public class TotalWin : MonoBehaviour
{
    public UILabel m_Label;

    private int m_iPoints;

    public int Points
    {
        get { return m_iPoints; }
    }

    public void SetPoints(int iPoints)
    {
        m_iPoints = iPoints;
        m_Label.text = m_iPoints.ToString("N0");
    }

    public void AddPoints(int iPoints)
    {
        SetPoints(m_iPoints + iPoints);
    }
}
