/*
 * Controls a symbol sprite and its frame animation, both hidden in Awake. Show restarts the
 * animation from the beginning, ShowDraken shows a still gray sprite chosen by PirateMain's Stage,
 * and Hide turns both off.
 */
using UnityEngine;

public class PirateGhost : MonoBehaviour {

	private UISprite _uSprite;
	private UISpriteAnimationPlus _uAnim;

	void Awake()
	{
		_uSprite = GetComponent<UISprite>();
		_uAnim = GetComponent<UISpriteAnimationPlus>();

		_uSprite.enabled = false;
		_uAnim.enabled = false;
	}

	public void Show()
	{
		// Both parts are switched off and the animation is reset before being re-enabled, so it
		// starts over even if it was already showing.
		if ( _uAnim.enabled )
			_uAnim.enabled = false;
		if ( _uSprite.enabled )
			_uSprite.enabled = false;

		_uAnim.Reset();
		_uSprite.enabled = true;
		_uAnim.enabled = true;
	}

	public void ShowDraken()
	{
		if ( PirateMain.Instance.Stage == 4 )
		{
			_uSprite.spriteName = "G09_BG_mill_006";
		}
		else
		{
			_uSprite.spriteName = "G09_BG_gameover_006";
		}
		// Gray tint at scale 100. The animation stays off, so the sprite stays still.
		_uSprite.color = new Color32( 150, 150, 150, 255 );
		_uSprite.transform.localScale = new Vector3( 100, 100, 1 );
		_uSprite.enabled = true;
	}

	public void Hide()
	{
		_uSprite.enabled = false;
		_uAnim.enabled = false;
	}
}
