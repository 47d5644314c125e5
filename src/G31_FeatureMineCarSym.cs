/*
 * Controls the effects of one grid cell's mine-car symbol: a staggered set of wild change objects
 * and a static sprite shown at settlement. G31_FeatureGameHost plays the change in its wild step.
 * It hides only the change objects before the static sprite plays, and it resets both in
 * FeatureInit. Start also resets both.
 */
using UnityEngine;
using System.Collections;

public class G31_FeatureMineCarSym : MonoBehaviour
{
    public float[] m_fWaitTimeAry;                  // 等待時間;
    public Animation[] m_WildChangAnimAry;          // 狗標變回符號的動畫
    public ParticleSystem[] m_ParticleAry;          // 狗標變回符號的特效
    public GameObject[] m_WildChangeObjAry;         // 狗標變回符號的物件陣列
    public UISpriteAnimationPlus m_StaticSymShowAnimPlus;   // 結算時最終符號的 spriteAnimPlus

    void Start()
    {
        ResetAllMineCarSym();
    }

    void Update()
    {

    }

    /// <summary>
    /// 播放狗標變成符號的動畫
    /// </summary>
    public void PlayWildChangeAnim()
    {
        for (int i = 0; i < m_WildChangeObjAry.Length; i++)
        {
            // Each object i appears after m_fWaitTimeAry[i] seconds. For example, times {0, 0.4}
            // show object 0 without delay and object 1 0.4 seconds later, so the time array needs
            // at least as many entries.
            StartCoroutine(ActiveObj(m_fWaitTimeAry[i], i));
        }
    }

    public IEnumerator ActiveObj(float fTime, int i)
    {
        yield return new WaitForSeconds(fTime);
        if (m_WildChangeObjAry[i] != null)
        {
            m_WildChangeObjAry[i].SetActive(true);
        }
    }

    /// <summary>
    /// 關掉狗標變回符號的 爆風特效
    /// </summary>
    public void ResetFeatureMineCarSym()
    {
        // Unlike ResetAllMineCarSym, this leaves the static sprite showing.
        for (int i = 0; i < m_WildChangeObjAry.Length; i++)
        {
            if (m_WildChangeObjAry[i] != null)
            {
                m_WildChangeObjAry[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 播放靜態標誌
    /// </summary>
    public void PlaySymbolShowAnim()
    {
        if (m_StaticSymShowAnimPlus != null)
        {
            m_StaticSymShowAnimPlus.gameObject.SetActive(true);
            m_StaticSymShowAnimPlus.ResetSpriteAnim();
            m_StaticSymShowAnimPlus.PlaySpriteAnim();
        }
    }

    /// <summary>
    /// 重置 特色輪帶物件
    /// </summary>
    public void ResetAllMineCarSym()
    {
        for (int i = 0; i < m_WildChangeObjAry.Length; i++)
        {
            if (m_WildChangeObjAry[i] != null)
            {
                m_WildChangeObjAry[i].SetActive(false);
            }
        }

        if (m_StaticSymShowAnimPlus != null)
        {
            m_StaticSymShowAnimPlus.gameObject.SetActive(false);
        }
    }

}
