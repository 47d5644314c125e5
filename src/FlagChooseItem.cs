/*
 * Lays out the flag units in one horizontal row when the object wakes. Each non-null unit is
 * renamed from its list position and placed 104 units right of the previous one, starting at x =
 * -218; null entries and a missing list are logged, and any exception is logged instead of thrown.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlagChooseItem : MonoBehaviour {

    private const float con_fFirstItemX = -218f;
    private const float con_fItemGapX = 104f;
    public List< FlagChooseUnit >   m_flagList;    //按顺序把spirit的自身生成的顺序填进来
                                                     //显示下标从0开始
    // Use this for initialization
	void Awake () {
        try
        {
                if (m_flagList != null)
                {
                    int iItemIndex = 0;
                    for(iItemIndex = 0; iItemIndex < m_flagList.Count; iItemIndex ++)
                    {
                        
                        if( m_flagList[ iItemIndex ] != null )
                        {
                            // Index 0 becomes "Unit01" and index 11 becomes "Unit12"; the "00"
                            // format pads to at least two digits.
                            m_flagList[ iItemIndex ].gameObject.name = "Unit" + (iItemIndex + 1).ToString("00");
                            // Index 0 sits at x = -218, and index 3 at -218 + 3 × 104 = 94.
                            m_flagList[ iItemIndex ].gameObject.transform.localPosition = new Vector3( con_fFirstItemX + con_fItemGapX * iItemIndex, 0f, 0f );
                        }
                        else
                        {
                            Debug.LogError("m_flagList[ iItemIndex ] == null");
                        }
                    }
                }
                else
                {
                    Debug.LogError("FlagChooseItem Awake m_flagList == null");
                }
            }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
    }
}
