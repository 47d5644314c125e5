/*
 * Fills one VIP tier panel from a VIPInfo: the symbol and status-name sprites come from the tier's
 * status type, then the level number, star slots or a fallback logo, a highlight for the player's
 * own tier, and the rate labels. SetVIPDataLabel is the entry point, and it can be called again to
 * show another tier. It fits the symbol into its frame and lifts it when stars show, working from
 * the rest position stored in Awake. Any UI reference left unassigned is skipped, so one component
 * can serve panels with different layouts.
 */
using UnityEngine;

public class VIPInfoMono : MonoBehaviour {

    public NGUISpriteChange m_SymbolSp;
    /// <summary>
    /// Upward offset added to the symbol's rest position when the tier has stars. A value of zero
    /// or less turns the lift off.
    /// </summary>
    public float m_fSymbolHigherWithStar = 0f;
    /// <summary>
    /// Bounds for the symbol's scale. Fitting runs only when both this and the height bound are
    /// above zero.
    /// </summary>
    public float m_fSymbolWidthMax = 0f;
    public float m_fSymbolHeightMax = 0f;

    public NGUISpriteChange m_StatusNameSp;
    public NGUISpriteChange[] m_StarSp;
    public NGUISpriteChange m_BGSp;
    public UILabel m_VPLabel;
    public UILabel m_BuyCoinRateLabel;
    public UILabel m_BuyGemRateLabel;
    public UILabel m_VPRateLabel;
    public UILabel m_DailyBonusLabel;
    public UILabel m_SharePostRateLabel;
    public UILabel m_BuyCoinRatePercent;
    public UILabel m_BuyGemRatePercent;
    public UILabel m_SharePostRatePercent;
    public NGUISpriteChange m_HigherBet;
    public UILabelPlus m_VIPLvLabelPlus;
    public UILabel m_VIPLvLabel;
    public GameObject m_YourLevelFlag;

    /// <summary>
    /// Rest position of the symbol. Lifts are computed from it, so repeated calls do not stack
    /// offsets.
    /// </summary>
    private Vector3 m_SymbolPos = Vector3.zero;

    void Awake() {
        // Vector3.zero stands for "not yet read", so a symbol that truly rests at the origin is
        // read again on a later Awake.
        if (m_SymbolSp != null && m_SymbolPos == Vector3.zero) {
            m_SymbolPos = m_SymbolSp.gameObject.transform.localPosition;
        }
    }

    private void SetSymbolSpHigherWithStar(VIPInfo vVipInfo) {
        // The symbol moves only in this case. Otherwise its current position is left as is.
        if( 0f < m_fSymbolHigherWithStar && 0 < vVipInfo.iStarNum && null != m_StarSp) {
            m_SymbolSp.gameObject.transform.localPosition = new Vector3(m_SymbolPos.x, m_SymbolPos.y + m_fSymbolHigherWithStar, m_SymbolPos.z);
            }
    }

    private void SetSymbolSpInsideFrame() {
        if (0f < m_fSymbolWidthMax && 0f < m_fSymbolHeightMax) {
            Vector3 va = m_SymbolSp.gameObject.transform.localScale;
            float a = va.x;
            float b = va.y;

            float w = a / m_fSymbolWidthMax;
            float h = b / m_fSymbolHeightMax;
            if(1f < w || 1f < h) {
                // Both sides are divided by the larger ratio, which keeps the aspect ratio and
                // puts the tighter side exactly on its bound. For example, scale 200x100 with
                // bounds 100x100 gives ratios 2 and 1, so p = 2 and the new scale is 100x50. The z
                // scale is set to 1.
                float p = (w < h) ? h : w;
                Vector3 v = new Vector3(a / p, b / p, 1f);
                m_SymbolSp.gameObject.transform.localScale = v;
            }
        }
    }

    public void SetVIPDataLabel(VIPInfo vVipInfo) {
        if(null == vVipInfo) {
            Debug.LogError("VIPInfoMono vVipInfo == null");
            return;
        }

        // The status type's integer value indexes the sprite list, so it must be 0 to
        // SpriteTotalNum - 1. Out-of-range types leave the symbol unchanged and skip fitting and
        // lifting.
        if(null != m_SymbolSp && -1 < (int)vVipInfo.vVIPStatusType && (int)vVipInfo.vVIPStatusType < m_SymbolSp.SpriteTotalNum) {
            m_SymbolSp.ChangeSprite((int)vVipInfo.vVIPStatusType);
            m_SymbolSp.GetComponent<UISprite>().type = UIBasicSprite.Type.Simple;
            m_SymbolSp.GetComponent<UISprite>().MakePixelPerfect();

            // These run after MakePixelPerfect, so they work on the scale that call leaves.
            SetSymbolSpInsideFrame();
            SetSymbolSpHigherWithStar(vVipInfo);
            }
 
        if (null != m_VIPLvLabelPlus && 0 <= vVipInfo.m_iVIPLv) {
            // Levels are stored from 0 but shown from 1, so level 0 displays "1".
            m_VIPLvLabelPlus.text = (vVipInfo.m_iVIPLv+1).ToString();
            }
 
        if (null != m_VIPLvLabel && 0 <= vVipInfo.m_iVIPLv) {
            m_VIPLvLabel.text = (vVipInfo.m_iVIPLv+1).ToString();
            }
        
        if(null != m_StatusNameSp && -1 < (int)vVipInfo.vVIPStatusType && (int)vVipInfo.vVIPStatusType < m_StatusNameSp.SpriteTotalNum) {
            m_StatusNameSp.ChangeSprite((int)vVipInfo.vVIPStatusType);
            m_StatusNameSp.GetComponent<UISprite>().MakePixelPerfect();
            }
        
        int i = 0;
    
        int iVipVP = vVipInfo.m_iThisLvVp;
        float fBuyCoinRate = vVipInfo.m_fBuyCoinRate;
        float fBuyGemRate = vVipInfo.m_fBuyGemRate;
        float fVPRate = vVipInfo.m_fVPRate;
        float fSharePostRate= vVipInfo.m_fSharePostRate;
        float fDailyRate = vVipInfo.m_fDailyRate;
        bool bIsHigherBet = vVipInfo.m_bHigherBetFlag;

        Transform TR_starpoint = this.transform.FindChild("vipLogo_Sp");
        GameObject GO_starpoint = null;
        
        if (null != TR_starpoint) {
            GO_starpoint = TR_starpoint.gameObject;		
            }

        // With 1 to m_StarSp.Length stars, the logo hides and every slot shows: the first iStarNum
        // slots use sprite 0 and the rest use sprite 1. For example, 2 stars in 3 slots gives 0,
        // 0, 1. If there are more stars than slots, the logo shows and the slots are untouched.
        // With zero stars, the logo shows and every slot hides.
        if(0 < vVipInfo.iStarNum) {
            if(null != m_StarSp && vVipInfo.iStarNum <= m_StarSp.Length) {
                if(null != GO_starpoint) {
                    GO_starpoint.SetActive(false);
                    }
                
                for(i=0; i < m_StarSp.Length; i++) {
                    m_StarSp[i].gameObject.SetActive(true);
                    if(i < vVipInfo.iStarNum) {
                        m_StarSp[i].ChangeSprite(0);
                        }
                    else {
                        m_StarSp[i].ChangeSprite(1);
                        }
                    }
                }
            else {
                if(null != GO_starpoint) {
                    GO_starpoint.SetActive(true);
                    }
                }
            }
        else {
            if(null != GO_starpoint) {
                GO_starpoint.SetActive(true);
                }
            
            if(null != m_StarSp) {
                for(i=0; i < m_StarSp.Length; i++) {
                    m_StarSp[i].gameObject.SetActive(false);
                    }
                }
            else {
                Debug.LogError("vVipInfo.iStarNum > 0 m_StarSp == null");
                }
            }

        if(null != m_BGSp) {
            // Tier levels and m_iVIPType share one numbering. The player's current tier gets
            // background sprite 1 and the "your level" flag.
            if(PlayerData.Instance.m_iVIPType == vVipInfo.m_iVIPLv) {
                m_BGSp.ChangeSprite(1);
                }
            else {
                m_BGSp.ChangeSprite(0);
                }
            }
 
        if(null != m_YourLevelFlag) {
            if(PlayerData.Instance.m_iVIPType == vVipInfo.m_iVIPLv) {
                m_YourLevelFlag.SetActive(true);
                }
            else {
                m_YourLevelFlag.SetActive(false);
                }
            }

        if(null != m_VPLabel) {
            m_VPLabel.text = iVipVP.ToString()+" VP";
            }
        
        if(null != m_BuyCoinRateLabel) {
            // Rates show with an "x " prefix, so 1.5 becomes "x 1.5".
            m_BuyCoinRateLabel.text = "x "+fBuyCoinRate.ToString();
            }
 
        if(null != m_BuyGemRateLabel) {
            m_BuyGemRateLabel.text = "x "+fBuyCoinRate.ToString();
            }
        
        if(null != m_DailyBonusLabel) {
            m_DailyBonusLabel.text = "x "+fDailyRate.ToString();
            }
            
        if(null != m_VPRateLabel) {
            m_VPRateLabel.text = "x "+fVPRate.ToString();
            }
         
        if(null != m_SharePostRateLabel) {
            m_SharePostRateLabel.text = "x "+fSharePostRate.ToString();
            }       
  
        if(null != m_HigherBet) {
            if (bIsHigherBet) {
			    m_HigherBet.ChangeSprite(0);
                }
            else {
                m_HigherBet.ChangeSprite(1);
                }
			// Resizes the widget to the sprite just chosen (sprite 0 for a higher-bet tier, 1
			// otherwise).
			m_HigherBet.gameObject.GetComponent<UISprite>().MakePixelPerfect();
            }
 
        if(null != m_BuyCoinRatePercent) {
            // The percent form multiplies the rate by 100, so 1.5 shows as "150%".
            m_BuyCoinRatePercent.text = (fBuyCoinRate*100f).ToString() + "%";
            }
        
        if(null != m_BuyGemRatePercent) {
            m_BuyGemRatePercent.text = (fBuyCoinRate*100f).ToString() + "%";
            }
        
        if(null != m_SharePostRatePercent) {
            m_SharePostRatePercent.text = (fSharePostRate*100f).ToString() + "%";
            }
        }
}
