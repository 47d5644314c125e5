using UnityEngine;

/// <summary>
/// G02 bonus: a background that changes with the stage (one object per stage, m_StageObjs).
/// Change(stage, fTime) cross-fades to the stage's object over fTime seconds.
/// </summary>
public class OceanBackground : MonoBehaviour
{
    public GameObject[] m_StageObjs;
    public float m_fChangeTime = 1f;

    public void Change(int nStage)
    {
        Change(nStage, m_fChangeTime);
    }

    public void Change(int nStage, float fTime)
    {
        for (int i = 0; i < m_StageObjs.Length; i++)
        {
            GameObject o = m_StageObjs[i];
            if (o == null)
                continue;
            if (i == nStage)
            {
                o.SetActive(true);
                TweenAlpha tw = TweenAlpha.Begin(o, fTime, 1f);
                tw.from = fTime > 0f ? 0f : 1f;
            }
            else
            {
                o.SetActive(false);
            }
        }
    }
}
