using UnityEngine;

/// <summary>
/// The stars shown on a daily game star box (gold 3, silver 2): one star is used up for each bonus
/// round the box gives. bNeedAdd is set while the box still has stars to show.
/// </summary>
public class MutiStarEffect
{
    public int iSaveLightNo = -1;
    public bool bNeedAdd;

    private GameObject m_Root;
    private GameObject[] m_Stars;
    private int m_iUsed;

    public MutiStarEffect(GameObject Root, int StarCnt)
    {
        m_Root = Root;
        int Cnt = Mathf.Min(StarCnt, Root.transform.childCount);
        m_Stars = new GameObject[Cnt];
        for (int i = 0; i < Cnt; i++)
        {
            m_Stars[i] = Root.transform.GetChild(i).gameObject;
        }
        m_iUsed = 0;
    }

    public void SetShowAxis(Vector3 Axis)
    {
        m_Root.transform.localPosition = Axis;
    }

    /// <summary>Turns every star on (a new game) or off; the used count starts again.</summary>
    public void AllStarSwitch(bool bOn)
    {
        m_Root.SetActive(true);
        for (int i = 0; i < m_Stars.Length; i++)
        {
            m_Stars[i].SetActive(bOn);
        }
        m_iUsed = bOn ? 0 : m_Stars.Length;
        bNeedAdd = false;
    }

    /// <summary>Uses up the next star; once all are used the effect needs no more showing.</summary>
    public void AddShow()
    {
        if (m_iUsed < m_Stars.Length)
        {
            m_Stars[m_iUsed].SetActive(false);
            m_iUsed++;
        }
        bNeedAdd = m_iUsed < m_Stars.Length;
    }
}
