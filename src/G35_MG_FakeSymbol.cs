/*
 * Jumps the sprite animation to a random frame, once, on the first frame that _IsRandomIndex is
 * true.
 */
using UnityEngine;

public class G35_MG_FakeSymbol : MonoBehaviour {
	
	public UISpriteAnimationPlus _AnimPlus;
	public bool _IsRandomIndex;
	
	private bool m_bInit = true;
	
	// Update is called once per frame
	void Update () {
		if( m_bInit == false )
			return;
		
		if( _IsRandomIndex )
		{
			// The integer Range excludes its maximum, so the result is a frame from 0 to 30.
			_AnimPlus.SetFrameIndex = UnityEngine.Random.Range( 0, 31 );
			m_bInit = false;
	
		}
	}
}
