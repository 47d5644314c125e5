/*
 * Holds the fake three-symbol wheel that rides with a prize car. G31_FeatureCarCtrl resets it to
 * its start position, fills its symbols from the stopped middle-reel IDs, and sets the animator's
 * direction flags before enabling the animator. Start hides the symbols, records the local
 * position that ResetAll restores, and deactivates the object until a car shows it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 特色 獎車 小輪帶控制
/// </summary>
public class G31_FeatureFakeWheelCtrl : MonoBehaviour
{
    public Symbol[] m_Symbol;               // 三個符號
    public Animator m_Animatior;            // Animator 控制
    private Vector3 m_InitPosition;          // 初始位置

    public string m_sTopToDown;             // 往上到下動畫
    public string m_sDownToUp;              // 往下到上動畫

    void Start()
    {
        for (int i = 0; i < m_Symbol.Length; i++)
        {
            if (m_Symbol[i] != null)
            {
                m_Symbol[i].SetActive(false);
            }
        }
        m_InitPosition = this.transform.localPosition;
        gameObject.SetActive(false);
    }

    void Update()
    {

    }

    /// <summary>
    /// 將原輪帶的符號複製給FakeWheel
    /// </summary>
    public void ChangeFakeWheelSymToMainWheel(int[] midSymIDAry)
    {
        // Loops over the ID array, not m_Symbol, so m_Symbol needs at least as many entries as IDs
        // passed (three from the host). The main game host turns each ID into a symbol type, and
        // GameData turns it into a symbol index.
        for (int i = 0; i < midSymIDAry.Length; i++)
        {
            if (m_Symbol[i] != null)
            {
                m_Symbol[i].SetActive(true);
            }

            Symbol.Types symType = G31_FeatureGameHost.Instance.m_MainGameHost.GetSymbolType(midSymIDAry[i]);
            Symbol.Infomation symbolInfo = new Symbol.Infomation(symType, GameData.Instance.convertToSymbolIndex(midSymIDAry[i]));

            m_Symbol[i].ChangeSymbol(symbolInfo);
        }
    }

    /// <summary>
    /// 重置所有
    /// </summary>
    public void ResetAll()
    {
        this.transform.localPosition = m_InitPosition;

        for (int i = 0; i < m_Symbol.Length; i++)
        {
            if (m_Symbol[i] != null)
            {
                m_Symbol[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 迷你輪與拖車動畫轉換時
    /// 電腦中獎要換成的符號再隱藏
    /// </summary>
    /// <param name="symID"></param>
    /// <returns></returns>
    public IEnumerator HideFakeWheelSymWhenCarTurn(int symID)
    {
        // Waits one frame before hiding; symID is used directly as an index into m_Symbol.
        yield return null;

        if (m_Symbol[symID] != null)
        {
            m_Symbol[symID].SetActive(false);
        }

    }

    /// <summary>
    /// 當動畫結束CallBack
    /// </summary>
    public void FakeWheelMoveEndCallBack()
    {
        // Clears the parameters literally named TopDown and DownTop, which resets the direction
        // only if m_sTopToDown and m_sDownToUp hold those names, then hides the wheel.
        m_Animatior.SetBool("TopDown", false);
        m_Animatior.SetBool("DownTop", false);
        gameObject.SetActive(false);
    }

}
