/*
 * Plays a numbered knife clip "Knife_Anim" + ID. One overload takes the ID from an ArrayList, and
 * ChangeSprite swaps the displayed sprite.
 */
using UnityEngine;
using System.Collections;

public class PirateKnife : MonoBehaviour {

	private UISprite _uImage;

	void Start()
	{
		_uImage = GetComponent<UISprite>();
	}

	public void PlayAnim_Fly( int _nID )
	{
		GetComponent<Animation>().Play( "Knife_Anim" + _nID.ToString() );
	}

	public void PlayAnim_Fly( ArrayList _param )
	{
		int nID = 0;
		try
		{
			nID = (int)( _param[ 0 ] );
		}
		catch
		{
			Debug.LogWarning( "PirateKnife::PlayAnim_Fly(), param parse errow", this );
		}
		finally
		{
			// If parsing fails, nID stays 0 and the finally block still plays "Knife_Anim0".
			PlayAnim_Fly( nID );
		}
	}

	public void ChangeSprite()
	{
		_uImage.spriteName = "G09_BG_Lv1_Knife_001";
	}
}
