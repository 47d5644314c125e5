using UnityEngine;

/// <summary>
/// G19 bonus: one candy jar of the pick board. A tap (NGUI OnClick) reports the jar to its set;
/// afterwards it shows its candy count, bright for the picked jar and dark for the others.
/// </summary>
public class CandyJar : MonoBehaviour
{
    public GameObject m_ReadyObj;
    public GameObject m_OpenObj;
    public GameObject m_DarkObj;
    public UILabel m_ScoreLabel;

    private int m_index;
    private SelectCandyJarSet m_set;
    private int m_score;
    private bool m_bClickEnable = false;

    public void setIndex(int index)
    {
        m_index = index;
    }

    public void setCandyJaySet(SelectCandyJarSet set)
    {
        m_set = set;
    }

    public void setScore(int score)
    {
        m_score = score;
    }

    public void setClickEnable(bool bEnable)
    {
        m_bClickEnable = bEnable;
        Collider col = GetComponent<Collider>();
        if (col != null)
            col.enabled = bEnable;
    }

    public void showReady()
    {
        SetState(true, false, false);
        if (m_ScoreLabel != null)
            m_ScoreLabel.gameObject.SetActive(false);
    }

    public void openShowScore()
    {
        SetState(false, true, false);
        ShowScore();
    }

    public void openShowDrakScore()
    {
        SetState(false, false, true);
        ShowScore();
    }

    void OnClick()
    {
        if (!m_bClickEnable || m_set == null)
            return;
        m_bClickEnable = false;
        m_set.clickCandyJar(m_index);
    }

    private void ShowScore()
    {
        if (m_ScoreLabel == null)
            return;
        m_ScoreLabel.gameObject.SetActive(true);
        m_ScoreLabel.text = m_score.ToString();
    }

    private void SetState(bool bReady, bool bOpen, bool bDark)
    {
        if (m_ReadyObj != null) m_ReadyObj.SetActive(bReady);
        if (m_OpenObj != null) m_OpenObj.SetActive(bOpen);
        if (m_DarkObj != null) m_DarkObj.SetActive(bDark);
    }
}
