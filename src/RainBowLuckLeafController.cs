using UnityEngine;

/// <summary>
/// G23 pay-table box: plays the leaf time line from its first frame.
/// </summary>
public class RainBowLuckLeafController : MonoBehaviour
{
    public UITimeLine m_UITimeLine;

    public void TimeLinePlayLeaf()
    {
        gameObject.SetActive(true);
        if (m_UITimeLine != null)
            m_UITimeLine.GotoAndPlayFrame(0);
    }
}
