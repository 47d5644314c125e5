/*
 * Resets a whole set of island symbol cells by calling ResetAllObj on each array entry's
 * G31_DiamondSymbolCtrl; entries without that component are skipped, but every entry must be
 * assigned.
 */
using UnityEngine;


/// <summary>
/// 島位符號陣列控制
/// </summary>
public class G31_DiamondSymbolGroup : MonoBehaviour
{

    public GameObject[] m_DiamondSymAry;        // 島位符號陣列

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 重置島位符號 物件
    /// </summary>
    public void ResetAllObj()
    {
        for (int i = 0; i < m_DiamondSymAry.Length; i++)
        {
            G31_DiamondSymbolCtrl diamondSym = m_DiamondSymAry[i].GetComponent<G31_DiamondSymbolCtrl>();
            if (diamondSym != null)
            {
                diamondSym.ResetAllObj();
            }
        }

    }
}
