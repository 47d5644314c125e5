using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// G47 bonus: one egg of the pick board. It shakes when picked, cracks to show its award (0-3),
/// can be dimmed by a mask and glows (pre-win particle) when its award is one pick from winning.
/// OnAwardShowOut is raised when a picked egg has shown its award.
/// </summary>
public class G47_EggCtrl : MonoBehaviour
{
    public event Action OnAwardShowOut;

    public UISprite m_EggSprite;
    public UISpriteAnimationPlus m_EggAnim;
    public UISprite m_AwardSprite;
    public string[] m_AwardSpriteNames = new string[4];
    public string m_IdleSpriteName = "BG_Egg_000";
    public string m_SelectPrefix = "BG_Egg_Shake_";
    public string m_CrackPrefix = "BG_Egg_Crack_";
    public GameObject m_Mask;
    public GameObject m_PreWinParticle;
    public float m_fCrackTime = 0.8f;

    private int m_iAwardID = -1;

    public int AwardID
    {
        get { return m_iAwardID; }
    }

    public void EggReset()
    {
        m_iAwardID = -1;
        m_EggSprite.enabled = true;
        m_EggSprite.spriteName = m_IdleSpriteName;
        m_EggAnim.enabled = false;
        m_AwardSprite.enabled = false;
        m_Mask.SetActive(false);
        ClosePreWinParticle();
    }

    public void SelectEggMotion()
    {
        PlayEggAnim(m_SelectPrefix, UITweener.Style.Loop);
    }

    /// <summary>Shows the award at once (a round being recovered).</summary>
    public void ShowAwardNow(Int16 iAwardID)
    {
        m_iAwardID = iAwardID;
        m_EggAnim.enabled = false;
        m_EggSprite.enabled = false;
        if (iAwardID >= 0 && iAwardID < m_AwardSpriteNames.Length)
        {
            m_AwardSprite.spriteName = m_AwardSpriteNames[iAwardID];
            m_AwardSprite.enabled = true;
        }
    }

    /// <summary>
    /// Cracks the egg and shows the award. An egg opened after the pick is only shown, dimmed.
    /// </summary>
    public IEnumerator ShowAward(Int16 iAwardID, bool bAfterSelect)
    {
        PlayEggAnim(m_CrackPrefix, UITweener.Style.Once);
        yield return new WaitForSeconds(m_fCrackTime);
        ShowAwardNow(iAwardID);
        if (bAfterSelect)
        {
            MaskAward();
        }
        else
        {
            OnAwardShowOut();
        }
    }

    public void MaskAward()
    {
        m_Mask.SetActive(true);
    }

    public void OpenPreWinParticle()
    {
        m_PreWinParticle.SetActive(true);
    }

    public void ClosePreWinParticle()
    {
        m_PreWinParticle.SetActive(false);
    }

    public bool IsPreWinShowing()
    {
        return m_PreWinParticle.activeSelf;
    }

    private void PlayEggAnim(string sPrefix, UITweener.Style style)
    {
        m_EggAnim.namePrefix = sPrefix;
        m_EggAnim.style = style;
        m_EggAnim.enabled = true;
        m_EggAnim.ResetSpriteAnim();
        m_EggAnim.PlaySpriteAnim(true);
    }
}
