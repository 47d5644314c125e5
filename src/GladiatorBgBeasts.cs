using UnityEngine;

/// <summary>
/// G27 bonus: the beast of each stage (one object per stage). ChangeStage brings the next one in;
/// JumpStage shows a stage's beast at once (a resumed round).
/// </summary>
public class GladiatorBgBeasts : MonoBehaviour
{
    public GameObject[] m_StageBeasts = new GameObject[0];
    public float m_fEnterTime = 0.5f;

    public void JumpStage(int iStage)
    {
        ShowOnly(iStage);
    }

    public void ChangeStage(int iStage)
    {
        GameObject beast = ShowOnly(iStage);
        if (beast != null)
        {
            TweenAlpha tw = TweenAlpha.Begin(beast, m_fEnterTime, 1f);
            tw.from = 0f;
        }
    }

    private GameObject ShowOnly(int iStage)
    {
        GameObject shown = null;
        for (int i = 0; i < m_StageBeasts.Length; i++)
        {
            if (m_StageBeasts[i] == null)
                continue;
            m_StageBeasts[i].SetActive(i == iStage);
            if (i == iStage)
                shown = m_StageBeasts[i];
        }
        return shown;
    }
}
