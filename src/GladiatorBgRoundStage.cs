/*
 * Plays the round intro: the round number is split into two digit sprites, which are resized, and
 * then the side sprite animations and the "Round" clip on m_MainRound start.
 */
using UnityEngine;

public class GladiatorBgRoundStage : MonoBehaviour {

	public UISpriteAnimationPlus	m_UISAPLeft;
	public UISpriteAnimationPlus	m_UISAPRight;
	
	public NGUISpriteChange			m_Number10;
	public NGUISpriteChange			m_Number01;
	
	public UISprite					m_Sprite10;
	public UISprite					m_Sprite01;
	public UISprite					m_SpriteText;

	public GameObject				m_MainRound;

	public void RoundAnimaStart ( int _round )
	{
		m_Sprite01.enabled			=	true;
		m_Sprite10.enabled			=	true;
		m_SpriteText.enabled		=	true;
		
		// Round 12 becomes tens 1 on m_Number10 and ones 2 on m_Number01.
		m_Number01.ChangeSprite (  _round % 10 );
		m_Number10.ChangeSprite ( _round / 10 );
		
		// This runs after the sprite change so each digit takes the size of its new sprite.
		m_Sprite10.MakePixelPerfect ( );
		m_Sprite01.MakePixelPerfect ( );
		
		// The animations are reset before being enabled so each round's intro starts again.
		m_UISAPLeft.Reset ( );
		m_UISAPRight.Reset ( );
		
		m_UISAPLeft.enabled			=	true;
		m_UISAPRight.enabled		=	true;
		
		m_MainRound.GetComponent<Animation> ( ).Play ( "Round" );
	}
}
