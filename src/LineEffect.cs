/*
 * Wraps one static sprite that Play shows and Stop hides, and stores the line ID given to init.
 * Both calls do nothing when no sprite is assigned.
 */
using UnityEngine;

public class LineEffect : MonoBehaviour 
{
    public UISprite m_StaticSprite;
	public int LineEffectID = 0;

	public void init (int iLineID, string strEffectName)
	{
		LineEffectID = iLineID;
		
		string tmpStr = strEffectName;
	}

	public void Play()
	{
		if(m_StaticSprite != null && !m_StaticSprite.gameObject.activeSelf) 
			m_StaticSprite.gameObject.SetActive(true);
	}

	public void Stop()
	{
		if(m_StaticSprite != null)
			m_StaticSprite.gameObject.SetActive(false);
	}

	# region MonoBehaviour implementation 

	void LateUpdate() 
	{ 
	}
	#endregion
}
