/*
 * One leader row of the reward panel, with a name label, a country flag and a user picture; Reset
 * restores the empty, hidden state used before a panel is filled.
 */
using UnityEngine;

public class RankAwardItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_UserNameLabel = null;
    [SerializeField]
    private UISprite m_FlagSprite = null;
    public UserFBPic m_UserHead = null;

    public void Reset()
    {
        m_UserHead.SetDefaultPictureVisible(true);
        m_UserHead.SetUserPictureVisible(false);
        // Index 0 is the same fallback flag that SetFlag uses.
        m_FlagSprite.spriteName = FlagCtrl.Instance.GetFlagNameByIndex(0);
        m_FlagSprite.gameObject.SetActive(true);
        m_UserNameLabel.text = string.Empty;
        this.gameObject.SetActive(false);
    }

    public void SetHead(string sFBID, bool bForce = false, bool bHidePic = true)
    {
		m_UserHead.SetUserPic(sFBID, bForce, bHidePic);
    }

    public void SetName(string sName)
    {
        m_UserNameLabel.text = sName;
    }

    public void SetFlag(string sContryName)
    {
        string sSpriteName = FlagCtrl.Instance.GetFlagNameByCode(sContryName);
        // An empty result or a name missing from the atlas falls back to the index-0 flag; if even
        // that one is missing, the flag is hidden.
        if (string.IsNullOrEmpty(sSpriteName) || !BaseFunc.GetSpriteNameExist(m_FlagSprite.atlas,sSpriteName) )
            sSpriteName = FlagCtrl.Instance.GetFlagNameByIndex(0);

        if (BaseFunc.GetSpriteNameExist(m_FlagSprite.atlas, sSpriteName))
        {
            m_FlagSprite.spriteName = sSpriteName;
            m_FlagSprite.gameObject.SetActive(true);
        }
        else
        {
            m_FlagSprite.gameObject.SetActive(false);
        }
    }
}
