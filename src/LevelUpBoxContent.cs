/*
 * Fills one box of the level-up message with a single value. Every public setter first hides all
 * of the box's labels and objects, then shows and writes one target label. Numeric overloads
 * format with "N" and the given digit count before writing. SetLabelNum writes through whichever
 * of UILabel, UILabelPlus or AutoArrange the target carries, checked in that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUpBoxContent : MonoBehaviour
{
	public GameObject m_OldLabel;
	public GameObject m_NewLabel;
	public List<GameObject> m_OldToNewObjs;

	// no animation situation
	public GameObject m_KeepLabel;

    private void SetAllLabelDeactive()
    {
        if (m_OldLabel != null)
        {
            m_OldLabel.gameObject.SetActive(false);
        }

        if (m_NewLabel != null)
        {
            m_NewLabel.gameObject.SetActive(false);
        }

        if( m_OldToNewObjs != null )
        {
            foreach( var v in m_OldToNewObjs )
            {
                if( v != null )
                {
                    v.gameObject.SetActive( false );
                }
            }
        }

        if( m_KeepLabel != null )
        {
            m_KeepLabel.gameObject.SetActive( false );
        }
    }

	// double
	/// <summary>
	/// 設定訊息Box裡的直數值
	/// </summary>
	private void SetLabelNum( GameObject labelObj , double dNum , int iDigit )
	{ 
		// For example, 12345.6 with iDigit 0 becomes "12,346" in a culture that groups with
		// commas, and with 2 becomes "12,345.60".
		SetLabelNum( labelObj , dNum.ToString("N" + iDigit ) );
	}

	// string
	private void SetLabelNum( GameObject labelObj , string sValue )
	{ 
		Debug.LogError( "labelObj: " + labelObj + ", sValue: " + sValue );

		if (labelObj != null)
		{
			labelObj.gameObject.SetActive( true );
			UILabel      txt       = labelObj.GetComponent< UILabel >();
			UILabelPlus  symbollabel = labelObj.GetComponent< UILabelPlus >();
			AutoArrange  aa = labelObj.GetComponent< AutoArrange >();
			// Only the first matching component gets the text. AutoArrange is used only when it
			// holds a UILabel or UILabelPlus.
			if( txt != null )
			{
				txt.text = sValue ;
			}
			else if ( symbollabel != null )
			{
				symbollabel.text = sValue ;
			}
			else if ( aa != null )
			{
				if( aa.m_uiLabel != null || aa.m_uiLabelPlus != null )
				{
					aa.SetText( sValue ) ;
				}
				else
				{
					Debug.LogError("SetKeepNum Can Not Get symbollabel m_ValueText");
				}
			}
			else
			{
				Debug.LogError("SetKeepNum Can Not Get label component");
			}
		} else {
			Debug.LogError( "SetLabelNum labelObj: " + labelObj );
		}
	}

	// no animation num
	public void SetKeepNum( double dNum , int iDigit )
	{ SetKeepNum( dNum.ToString("N" + iDigit ) ); }

	public void SetKeepNum( string sValue )
	{
		// Hiding everything first means a box that is set again shows only the latest label.
		SetAllLabelDeactive();
		SetLabelNum( m_KeepLabel , sValue );
	}

	public void SetOldToNewNum( double dOldNum , double dNewNum , int iDigit )
	{ SetOldToNewNum( dOldNum.ToString("N" + iDigit ) , dNewNum.ToString("N" + iDigit ) ); }

	public void SetOldToNewNum( string sOldNum , string sNewNum )
	{
		SetAllLabelDeactive();
		// Only m_NewLabel is shown, with the new value; m_OldLabel and the other objects stay
		// hidden.
		SetLabelNum( m_NewLabel , sNewNum );
	}
}
