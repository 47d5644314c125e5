/*
 * Shows one feature symbol as an opening sprite animation, then a looping one, plus a number
 * sprite. G11_FeatureRemote starts it with PlayAnimationWithNumber, polls m_bIsEnd to learn when
 * it has finished, and counts down m_iStayNumber between spins.
 */
using UnityEngine;

public class G11_FeatureSymbol : MonoBehaviour
{
	public UISpriteAnimationPlus m_AnimationPlus;
	public UISprite m_NumberSP;
	public string m_PrefixNumberName;
	public string m_PrefixBoatLoopName;
	public int m_iStayNumber;
	public bool m_bIsEnd;
	private string m_strPlayNumberName;
	private string m_PrefixBoatOpenName = "G12_MG_Symbol_012_";
	
	
	
	void Start()
	{
		init();
	}

	private void init()
	{
		m_NumberSP.enabled = false;
		m_bIsEnd = false;
		
		m_iStayNumber = -1; //Init時重set來設停留次數
	}
	
	
	public void PlayAnimationWithNumber(int iNumber)
	{
		// Restarts the opening only when the object is inactive or the number exceeds the stays it
		// holds; a lower number just updates the sprite.
		if (!gameObject.activeSelf || iNumber > m_iStayNumber)
		{
			init();
			m_AnimationPlus.namePrefix = m_PrefixBoatOpenName;
			m_AnimationPlus.enabled = false;
			m_AnimationPlus.Reset();
			m_AnimationPlus.enabled = true;
			m_AnimationPlus.PlaySpriteAnim(true);
			// NumberShow is called by name on this object when the opening finishes.
			m_AnimationPlus.callWhenFinished = "NumberShow";
			m_AnimationPlus.eventReceiver = gameObject;
			
			gameObject.SetActiveRecursively(true);
		}
		
		NumberChange(iNumber);
	}
	
	public void NumberChange(int iNumber)
	{
		// Numbers 1..3 pick sprite suffixes 0..2, and any other number hides the number object; in
		// both cases m_iStayNumber takes the number.
		int iSpriteIndex = iNumber - 1;
		Debug.Log(" ##### iNumber for show #####(" + iNumber + ")");
		if (iSpriteIndex >= 0 && iSpriteIndex < 3)
		{
			m_NumberSP.gameObject.SetActiveRecursively(true);
			m_NumberSP.spriteName = m_PrefixNumberName + iSpriteIndex.ToString();
			m_NumberSP.MakePixelPerfect();
		}
		else
		{
			m_NumberSP.gameObject.SetActiveRecursively(false);
		}
		
		m_iStayNumber = iNumber;
		Debug.Log(" ##### m_iStayNumber for show #####(" + m_iStayNumber + ")");
	}
	
	public void HideFeatureSymbol()
	{
		m_bIsEnd = true;
		gameObject.SetActiveRecursively(false);
	}
	
	
	
	/// <summary>
	/// Finish callback: switches to the loop animation and marks the symbol ended, which
	/// CheckSymbolPlayEnd waits for.
	/// </summary>
	private void NumberShow()
	{
		m_AnimationPlus.enabled = false;
		m_AnimationPlus.namePrefix = m_PrefixBoatLoopName;
		m_AnimationPlus.Reset();
		m_AnimationPlus.enabled = true;
		m_AnimationPlus.PlaySpriteAnim(true);
		
		m_NumberSP.enabled = true;
		m_bIsEnd = true;
	}

	//*-----Local Test-------------
	private void TestPlayAnimationWithNumber()
	{
		PlayAnimationWithNumber(2);
	}
}
