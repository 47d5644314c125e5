/*
 * Lays out a row of widgets side by side and sizes an optional background sprite around them. Each
 * enable waits m_iDelayUpdateTime seconds before calling InitSize. InitSize clears the totals,
 * then SetUIWidgetContentPos sets every active widget's pivot from the child alignment, sums their
 * scaled widths, and places them left to right relative to the parent alignment.
 * InitUIWidgetGridBGSize then uses those totals to size and place the background, so it must run
 * after positioning.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 以UIWidget元件為基底
/// 計算並調整位置及大小
/// </summary>
public class UIWidgetGrid : MonoBehaviour
{
    /// <summary>
    /// 對齊方式
    /// </summary>
    public enum ALIGN_PIVOT
    {
        LEFT,
        CENTER,
        RIGHT
    }

    private const float c_fHalf             = 0.5f;

    /// <summary>
    /// 延遲更新時間 (秒)
    /// 以解決某些情況下拿取的UIWidget大小正確的問題
    /// </summary>
    [Header("UIWidth設定")]
    public int m_iDelayUpdateTime;

    /// <summary>
    /// 左右間隔間距
    /// </summary>
    public float m_fUIWidgetSpacing;

    /// <summary>
    /// 由左至右排序
    /// </summary>
    [Header("由左至右排序")]
    public UIWidget[] m_UIWidgetAry;
    /// <summary>
    /// 父物件對齊方向
    /// </summary>
    public ALIGN_PIVOT m_PARENT_ALIGN_PIVOT;

    /// <summary>
    /// 子物件對齊方向
    /// </summary>
    public ALIGN_PIVOT m_CHILD_ALIGN_PIVOT;

    #region 背景圖片設定
    /// <summary>
    /// 背景圖片-預設大小增長大小-寬度
    /// </summary>
    [Header("背景圖片設定")]
    public int m_iBGAddtionWidth;

    /// <summary>
    /// 背景圖片-預設大小增長大小-高度
    /// </summary>
    public int m_iBGAddtionHeight;

    /// <summary>
    /// 背景圖片位置
    /// </summary>
    public UISprite m_UIWidgetBGUISprite;
    #endregion

    /// <summary>
    /// Sum of the active widgets' width times their x scale. Spacing is not included.
    /// </summary>
    private float m_fUIWidgetContentTotalWidth;

    /// <summary>
    /// Height of the last active widget when a background sprite is set, otherwise 0.
    /// </summary>
    private float m_fUIWidgetContentTotalHeight;

    //是否是Y軸對齊
    public bool m_bAlignYAxis = true;
    /// <summary>
	/// OnEnable
	/// </summary>
    private void OnEnable()
    {
        StartCoroutine(DelayInitSize());
    }

    /// <summary>
    /// 初始化大小及排位
    /// </summary>
    public void InitSize()
    {
        m_fUIWidgetContentTotalWidth = 0;
        m_fUIWidgetContentTotalHeight = 0;
        SetUIWidgetContentPos();
        InitUIWidgetGridBGSize();
    }

    /// <summary>
	/// 依照設定的延遲時間更新物件大小
	/// </summary>
	/// <returns></returns>
	private System.Collections.IEnumerator DelayInitSize()
    {
        yield return new WaitForSeconds(m_iDelayUpdateTime);
        InitSize();
    }

    /// <summary>
	/// 設定物件位置
	/// </summary>
	private void SetUIWidgetContentPos()
    {
        // An empty array leaves both totals at 0. The background is still sized afterwards to just
        // the addition values.
        if (m_UIWidgetAry.Length == 0)
        {
            return;
        }

        //UIWidgetArray寬度總和及高度總和
        for (int i = 0; i < m_UIWidgetAry.Length; i++)
        {
            //意外檢查
            if (m_UIWidgetAry[i] == null || !m_UIWidgetAry[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            //強制基準錨點選定為最左邊
            if (m_CHILD_ALIGN_PIVOT == ALIGN_PIVOT.LEFT)
            {
                m_UIWidgetAry[i].pivot = UIWidget.Pivot.Left;
            }
            //強制基準錨點選定為最中間
            if (m_CHILD_ALIGN_PIVOT == ALIGN_PIVOT.CENTER)
            {
                m_UIWidgetAry[i].pivot = UIWidget.Pivot.Center;
            }
            //強制基準錨點選定為最右邊
            if (m_CHILD_ALIGN_PIVOT == ALIGN_PIVOT.RIGHT)
            {
                m_UIWidgetAry[i].pivot = UIWidget.Pivot.Right;
            }

            m_fUIWidgetContentTotalWidth += m_UIWidgetAry[i].width * m_UIWidgetAry[i].transform.localScale.x;
            //強制高度對齊UIWidgetGrid所設定的大小
            if (m_UIWidgetBGUISprite != null)
            {
                // This is overwritten for each widget, so the last active widget's height is used.
                m_fUIWidgetContentTotalHeight = m_UIWidgetAry[i].height;
            }
        }

        //由左至右設定物件位置
        float fPosX = 0.0f;
        for (int i = 0; i < m_UIWidgetAry.Length; i++)
        {
            //意外檢查
            if (m_UIWidgetAry[i] == null || !m_UIWidgetAry[i].gameObject.activeInHierarchy)
            {
                continue;
            }

            // Before placing, CENTER advances half the width so the centre pivot lands in the
            // widget's middle, and RIGHT advances the full width. With CENTER, widths 100 and 60
            // and spacing 10, the widgets are placed at 50 and 140.
            if (m_CHILD_ALIGN_PIVOT == ALIGN_PIVOT.CENTER)
            {
                fPosX += (m_UIWidgetAry[i].width * m_UIWidgetAry[i].transform.localScale.x) * c_fHalf;
            }
            if (m_CHILD_ALIGN_PIVOT == ALIGN_PIVOT.RIGHT)
            {
                fPosX += (m_UIWidgetAry[i].width * m_UIWidgetAry[i].transform.localScale.x);
            }

            //是否是X軸即刷新Y軸座標
            float fPosY = 0.0f;
            // When m_bAlignYAxis is true, y is reset to 0. Otherwise each widget keeps its current
            // y.
            if (!m_bAlignYAxis)
            {
                fPosY = m_UIWidgetAry[i].transform.localPosition.y;
            }           

            //調整X軸實際位置=基本長度(X軸第一物件即是原點)  從左到右
            if (m_PARENT_ALIGN_PIVOT == ALIGN_PIVOT.LEFT)
            {
                m_UIWidgetAry[i].transform.localPosition = new Vector3(fPosX, fPosY, m_UIWidgetAry[i].transform.localPosition.z);
            }

            //調整X軸實際位置=基本長度 - X軸總長度(物件放在中間)  從左到右
            if (m_PARENT_ALIGN_PIVOT == ALIGN_PIVOT.CENTER)
            {
                // Example with LEFT children, widths 100 and 60, spacing 10: the total is 160, so
                // the widgets are placed at -80 and 30.
                m_UIWidgetAry[i].transform.localPosition = new Vector3(fPosX - (m_fUIWidgetContentTotalWidth * c_fHalf), fPosY, m_UIWidgetAry[i].transform.localPosition.z);
            }

            //調整X軸實際位置=基本長度 - X軸總長度(物件放在最右邊不進位)
            if (m_PARENT_ALIGN_PIVOT == ALIGN_PIVOT.RIGHT)
            {
                m_UIWidgetAry[i].transform.localPosition = new Vector3(fPosX - m_fUIWidgetContentTotalWidth, fPosY, m_UIWidgetAry[i].transform.localPosition.z);
            }

            // After placing, LEFT adds the full width plus spacing, and CENTER adds the other half
            // plus spacing. RIGHT adds nothing here, so its widgets get no spacing.
            if (m_CHILD_ALIGN_PIVOT == ALIGN_PIVOT.LEFT)
            {
                fPosX += (m_UIWidgetAry[i].width * m_UIWidgetAry[i].transform.localScale.x) + m_fUIWidgetSpacing;
            }
            if (m_CHILD_ALIGN_PIVOT == ALIGN_PIVOT.CENTER)
            {
                fPosX += (m_UIWidgetAry[i].width * m_UIWidgetAry[i].transform.localScale.x) * c_fHalf + m_fUIWidgetSpacing;
            }
        }
    }

    /// <summary>
    /// 初始背景大小
    /// </summary>
    private void InitUIWidgetGridBGSize()
    {
        if (m_UIWidgetBGUISprite == null)
        {
            return;
        }
        // y and z are kept. x changes only for LEFT and RIGHT, and CENTER keeps the sprite's
        // current x.
        Vector3 vPos = m_UIWidgetBGUISprite.transform.localPosition;

        //如果物件基礎設定是靠左則該圖片也要往背小的方向去移動
        if (m_PARENT_ALIGN_PIVOT == ALIGN_PIVOT.LEFT)
        {
            m_UIWidgetBGUISprite.pivot = UIWidget.Pivot.Left;
            // With an addition width of 40, x becomes -20 and the width becomes the total plus 40,
            // so the sprite reaches 20 units past each end of the range from 0 to the total.
            vPos.x = -(m_iBGAddtionWidth * c_fHalf);
        }
        //如果物件基礎設定是靠中間則該圖片也要在同軸線上
        if (m_PARENT_ALIGN_PIVOT == ALIGN_PIVOT.CENTER)
        {
            m_UIWidgetBGUISprite.pivot = UIWidget.Pivot.Center;
        }
        //如果物件基礎設定是靠右則該圖片也要往背大的方向去移動
        if (m_PARENT_ALIGN_PIVOT == ALIGN_PIVOT.RIGHT)
        {
            m_UIWidgetBGUISprite.pivot = UIWidget.Pivot.Right;
            vPos.x = m_iBGAddtionWidth * c_fHalf;
        }

        m_UIWidgetBGUISprite.transform.localPosition = vPos;
        // The cast drops the fraction, so a total of 160.6 plus 40 gives a width of 200.
        m_UIWidgetBGUISprite.width = (int)(m_fUIWidgetContentTotalWidth + m_iBGAddtionWidth);
        m_UIWidgetBGUISprite.height = (int)(m_fUIWidgetContentTotalHeight + m_iBGAddtionHeight);
    }
}
