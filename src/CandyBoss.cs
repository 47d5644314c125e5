using UnityEngine;

/// <summary>
/// G19 bonus: the shop boss beside the jars; normal while the player picks, pleased once a jar is
/// opened.
/// </summary>
public class CandyBoss : MonoBehaviour
{
    public GameObject m_NormalObj;
    public GameObject m_GoodObj;

    public void setNormalState()
    {
        SetState(true);
    }

    public void setGoodState()
    {
        SetState(false);
    }

    private void SetState(bool bNormal)
    {
        m_NormalObj.SetActive(bNormal);
        m_GoodObj.SetActive(!bNormal);
    }
}
