/*
 * Drives one island-position symbol cell: a sprite animation plus an upper and a lower label
 * group, each with two UILabel texts that always receive the same string. ResetAllObj hides all
 * three parts and then deactivates the component's own GameObject. Start calls it, so the cell
 * begins hidden. DiamondSpAnimPlay and the label setters only activate child objects, so the
 * caller has to reactivate the root object before anything shows. G31_DiamondSymbolGroup resets a
 * whole set of these cells at once.
 */
using UnityEngine;


/// <summary>
/// 島位符号控制
/// </summary>
public class G31_DiamondSymbolCtrl : MonoBehaviour
{
    public UISpriteAnimationPlus m_DiamondSpAnimPlus;   // 島位符號 動畫
    public GameObject m_DownLabelObj;                   // 本次停留符號 Label 物件
    public UILabel m_DownLabel01;                  // 本次停留符號Label 數字
    public UILabel m_DownLabel02;                  // 本次停留符號Label2 數字
    public GameObject m_TopLabelObj;                    // 本次獲得金額 Label 物件
    public UILabel m_TopLabel01;                   // 本次獲得金額 數字
    public UILabel m_TopLabel02;                   // 本次獲得金額多人 數字
    
    void Start()
    {
        ResetAllObj();
    }

    void Update()
    {

    }

    /// <summary>
    /// Spriteanim 播放
    /// </summary>
    public void DiamondSpAnimPlay()
    {
        if (m_DiamondSpAnimPlus != null)
        {
            m_DiamondSpAnimPlus.gameObject.SetActive(true);
            m_DiamondSpAnimPlus.ResetSpriteAnim();
            m_DiamondSpAnimPlus.PlaySpriteAnim();
        }
    }

    /// <summary>
    /// 改變數字 Label (中下)
    /// </summary>
    /// <param name="sNumber"></param>
    public void SetTopLabel(string sNumber)
    {
        if (m_TopLabelObj != null)
        {
            m_TopLabelObj.SetActive(true);
        }

        if (m_TopLabel01 != null)
        {
            // Both labels get the same text, and any label left unassigned is skipped, so a setup
            // with only one label still works.
            m_TopLabel01.text = sNumber;
        }
        if (m_TopLabel02 != null)
        {
            m_TopLabel02.text = sNumber;
        }

    }

    /// <summary>
    /// 改變數字 Label (下)
    /// </summary>
    /// <param name="sNumber"></param>
    public void SetDownLabel(string sNumber)
    {
        if (m_DownLabelObj != null)
        {
            m_DownLabelObj.SetActive(true);
        }

        if (m_DownLabel01 != null)
        {
            m_DownLabel01.text = sNumber;
        }
        if (m_DownLabel02 != null)
        {
            m_DownLabel02.text = sNumber;
        }

    }

    /// <summary>
    /// 重置物件
    /// </summary>
    public void ResetAllObj()
    {
        if (m_DiamondSpAnimPlus != null)
        {
            m_DiamondSpAnimPlus.gameObject.SetActive(false);
        }

        if (m_TopLabelObj != null)
        {
            m_TopLabelObj.SetActive(false);
        }

        if (m_DownLabelObj != null)
        {
            m_DownLabelObj.SetActive(false);
        }

        // The root is deactivated last, so a later call must re-enable this object itself; the
        // child objects stay off until the matching play or set method turns them on.
        gameObject.SetActive(false);
    }

}
