/*
 * Shows an item count on a label over a base sprite. The label text is rewritten only when the
 * count changes. When auto-close is on, both objects are hidden while the count is zero or below.
 */
using UnityEngine;

public class ItemConter : MonoBehaviour
{
	public UILabel objAmountLable ;
	public UISlicedSprite objAmountShowBase;
	private int iLastAmountCnt = -1;//記錄前一個值,讓label不需要update
	public bool bIsAutoCloseShow = true;

	void Start () 
	{ 

	}
	
	public void setAmonutNum(int iAmonutNum)
	{
		// The cache starts at -1, so the first call with any other count writes the label.
		if( iAmonutNum.Equals( iLastAmountCnt ) ) return;
		
		// Counts above 9 show as "N", so 10 and 42 both display N, while -3 displays "-3".
		objAmountLable.text = iAmonutNum > 9 ? "N" : iAmonutNum.ToString();
		iLastAmountCnt = iAmonutNum;
	}
	
	public void AutoChangeShowSize( int iNowAmountCnt )
	{
		setAmonutNum( iNowAmountCnt );
		
		if( bIsAutoCloseShow )
		{
			bool IsShouldshow = false;
			if( iNowAmountCnt > 0 ) IsShouldshow = true;
			if( objAmountShowBase != null )
				objAmountShowBase.gameObject.SetActiveRecursively( IsShouldshow );
			if( objAmountLable != null )
				objAmountLable.gameObject.SetActiveRecursively( IsShouldshow );
		}
		else
		{
			if( objAmountShowBase != null )
				objAmountShowBase.gameObject.SetActiveRecursively( true );
			if( objAmountLable != null )
				objAmountLable.gameObject.SetActiveRecursively( true );
		}
	}
}
