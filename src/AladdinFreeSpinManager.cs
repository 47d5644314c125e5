/*
 * Drives the free-spin visuals on a 25-position wheel: it fades the scatter-playing and background
 * objects in and out, shows a special card overlay on each marked position, and rewrites those
 * positions on the main wheel. ChangeFreeSpinSymbolAndShow picks either the origin overlay or the
 * special overlay for each marked position and records that choice in two 25-slot flag arrays.
 * DisableFreeSpinSymbol reads those flags to hide exactly the overlays that were shown. The
 * overlay lists use the same position numbers as the wheel arrays, so the lists and arrays must
 * line up.
 */
using UnityEngine;
using System.Collections.Generic;

public class AladdinFreeSpinManager : MonoBehaviour
{
    public GameObject                               m_ScatterPlayingObj;
    public GameObject                               m_DarkBlockScreenObj;
    public GameObject                               m_FreeSpinsBackgroundObj;

    public List<AladdinFreeSpinSymbolChange>        m_FreeSpinSpecialSymbolList = new List<AladdinFreeSpinSymbolChange>();
    public List<AladdinFreeSpinMainWheelOriginSymbol> m_FreeSpinOriginSymbolList = new List<AladdinFreeSpinMainWheelOriginSymbol>();

	public MainGameHostPlus m_MainGameHostPlus;

    /// <summary>
    /// One flag per wheel position; true means that position's special overlay is shown and
    /// DisableFreeSpinSymbol must hide it.
    /// </summary>
    private bool[] m_bIsActiveAry = new bool[25];
    /// <summary>
    /// Same per-position flags for the origin-symbol overlays.
    /// </summary>
    private bool[] m_bIsOriginSymbolAry = new bool[25];

    public NGUISpriteChange m_SpCardSymbol;

    TweenAlpha m_TweenAlpha = null;
    TweenAlpha m_TweenAlphaBackground = null;

    /// <summary>
    /// Both tweens start disabled and their objects, along with the dark block screen, start
    /// hidden, so nothing fades until a reset or disappear method runs.
    /// </summary>
    void Awake()
    {
        m_TweenAlpha = m_ScatterPlayingObj.GetComponent<TweenAlpha>();
        m_TweenAlpha.enabled = false;
        
        m_DarkBlockScreenObj.gameObject.SetActive(false);

        m_TweenAlphaBackground = m_FreeSpinsBackgroundObj.GetComponent<TweenAlpha>();
        m_TweenAlphaBackground.enabled = false;

        m_FreeSpinsBackgroundObj.SetActive(false);
    }

    void Start()
    {
        for (int i = 0; i < m_bIsActiveAry.Length; i++)
        {
            m_bIsActiveAry[i] = false;
            m_bIsOriginSymbolAry[i] = false;
        }
    }

    void Update()
    {
		
    }

    /// <summary>
    /// Fades the background from 0.01 to full alpha over one second; Reset runs first so the tween
    /// restarts from the new start value.
    /// </summary>
    public void m_TweenAlphaBackgroundReset()
    {
        m_TweenAlphaBackground.Reset();
        m_TweenAlphaBackground.from = 0.01f;
        m_TweenAlphaBackground.to = 1f;
        m_TweenAlphaBackground.duration = 1f;
        m_TweenAlphaBackground.enabled = true;
    }

    /// <summary>
    /// Fades the background down to 0.01 alpha in half a second; the object itself stays active.
    /// </summary>
    public void m_TweenAlphaBackgroundDisappear()
    {
        m_TweenAlphaBackground.Reset();
        m_TweenAlphaBackground.from = 1f;
        m_TweenAlphaBackground.to = 0.01f;
        m_TweenAlphaBackground.duration = 0.5f;
        m_TweenAlphaBackground.enabled = true;
    }

    public void TweenAlphaReset()
    {
        m_TweenAlpha.Reset();
        m_TweenAlpha.from = 0.01f;
        m_TweenAlpha.to = 1f;
        m_TweenAlpha.duration = 1f;
        m_TweenAlpha.enabled = true;
    }

    public void TweenAlphaDisappear()
    {
        m_TweenAlpha.Reset();
        m_TweenAlpha.from = 1f;
        m_TweenAlpha.to = 0.01f;
        m_TweenAlpha.duration = 0.5f;
        m_TweenAlpha.enabled = true;
    }

    /// <summary>
    /// Flags from the previous call are cleared first. For each position i where iWheelAry[i] is 1,
    /// an original value of 30 or more shows the origin overlay and any other value shows the
    /// special overlay. Both use sprite index iSpeicalSymbol - 10, so symbol 12 uses sprite 2. The
    /// loop runs over the special overlay list, so both arrays and the origin list must be at least
    /// that long.
    /// </summary>
    public void ChangeFreeSpinSymbolAndShow(int[] iWheelAry, int iSpeicalSymbol, int[] OriginiWheelAry)
    {
        for (int i = 0; i < m_bIsActiveAry.Length; i++)
        {
            m_bIsActiveAry[i] = false;
            m_bIsOriginSymbolAry[i] = false;
        }

        int iIndex = iSpeicalSymbol - 10;
        for (int i = 0; i < m_FreeSpinSpecialSymbolList.Count; i++)
        {
            // 免費轉 先把萬能的 card 秀出來
            if (iWheelAry[i] == 1)
            {
                if (OriginiWheelAry[i] >= 30)
                {
                    m_FreeSpinOriginSymbolList[i].gameObject.SetActive(true);
                    m_FreeSpinOriginSymbolList[i].m_SpCardLightSymbol.ChangeSprite(iIndex);
                    m_FreeSpinOriginSymbolList[i].m_SpCardNormalSymbol.ChangeSprite(iIndex);
                    m_bIsOriginSymbolAry[i] = true;
                }

                // A position that took the origin overlay skips the special one, so each position
                // shows at most one overlay.
                if (m_FreeSpinSpecialSymbolList[i] != null && !m_bIsOriginSymbolAry[i])
                {
                    m_FreeSpinSpecialSymbolList[i].gameObject.SetActive(true);
                    m_FreeSpinSpecialSymbolList[i].m_SpCardLightSymbol.ChangeSprite(iIndex);
                    m_FreeSpinSpecialSymbolList[i].m_SpCardNormalSymbol.ChangeSprite(iIndex);
                    m_bIsActiveAry[i] = true;
                }
            }
        }
    }

    /// <summary>
    /// 免費轉 判斷是萬用card 改變 Main Wheel 的symbol
    /// </summary>
    public void ChangeMainWheelSymbolAndShow(int[] iWheelAry, int iSpeicalSymbol)
    {
        // The symbol id sent to the main wheel is the special symbol plus 20, so 12 becomes 32.
        // Position i maps to indices i / 5 and i % 5, so position 7 becomes (1, 2).
        int iIndex = iSpeicalSymbol +20;
        for (int i = 0; i < m_FreeSpinSpecialSymbolList.Count; i++)
        {
            if (iWheelAry[i] == 1)
            {
                int iLIndex = i / 5; 
                int iRIndex = i % 5;
				m_MainGameHostPlus.FeatureGameChangeSymbolByIndex(iLIndex, iRIndex, iIndex);
            }
        }
    }

    /// <summary>
    /// Hides only the overlays flagged as shown and clears each flag, so a second call does
    /// nothing.
    /// </summary>
    public void DisableFreeSpinSymbol()
    {
        for (int i = 0; i < m_bIsActiveAry.Length; i++)
        {
            if (m_bIsActiveAry[i])
            {
                m_FreeSpinSpecialSymbolList[i].gameObject.SetActive(false);
                m_bIsActiveAry[i] = false;
            }

            if (m_bIsOriginSymbolAry[i])
            {
                m_FreeSpinOriginSymbolList[i].gameObject.SetActive(false);
                m_bIsOriginSymbolAry[i] = false;
            }
        }
    }
}
