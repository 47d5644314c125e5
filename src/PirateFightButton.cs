/*
 * One button on the fight platform. Its first press disables the button and, through PirateMain,
 * all other game touch, then plays the press animation and sound and reports ID. Later the
 * platform calls ShowResult or ShowDraken to show the Sword or Miss symbol for the button's hidden
 * value, and Reset restores the button for the next round.
 */
using UnityEngine;

public class PirateFightButton : MonoBehaviour {

	public int ID;
	public int SoundID;
	/// <summary>
	/// PirateFightPlatform.OnSelected reads this flag to choose which button shows a full result
	/// and which ones show the dimmed version.
	/// </summary>
	private bool _bIsClick = false;

	public bool IsClick { get { return _bIsClick; } }

	public PirateFightPlatform _BtnPlatform;

	public GameObject Sword;
	public GameObject Miss;

	private UISpriteAnimationPlus _uAnimPlus;

	void Start ()
	{
		_uAnimPlus = GetComponent<UISpriteAnimationPlus>();
	}

	public void DisableTouch()
	{
		GetComponent<Collider>().enabled = false;
	}

	public void EnableTouch()
	{
		GetComponent<Collider>().enabled = true;
	}

	public void Reset()
	{
		EnableTouch();

		_bIsClick = false;

		GetComponent<Collider>().enabled = true;

		Sword.transform.localPosition = Vector3.zero;
		// Both symbols go back to opaque white, since PirateGhost.ShowDraken tints Miss gray.
		Sword.GetComponent<UISprite>().color = new Color32( 255, 255, 255, 255 ); 
		Miss.transform.localPosition = Vector3.zero;
		Miss.GetComponent<UISprite>().color = new Color32( 255, 255, 255, 255 ); 
	}

	public void ShowResult( int nFight )
	{
		// A positive value shows the raised sword. Zero or a negative value shows the raised miss
		// symbol.
		if ( nFight > 0 )
		{
			Sword.transform.localPosition = new Vector3( 0, 100, 0 );
			Sword.GetComponent<PirateSword>().Show();
			Miss.GetComponent<PirateGhost>().Hide();
		}
		else
		{
			Miss.transform.localPosition = new Vector3( 0, 100, 0 );
			Miss.GetComponent<PirateGhost>().Show();
			Sword.GetComponent<PirateSword>().Hide();
		}
	}

	public void ShowDraken( int nFight )
	{
		if ( nFight > 0 )
		{
			Sword.transform.localPosition = new Vector3( 0, 100, 0 );
			Sword.GetComponent<PirateSword>().ShowDraken();
			Miss.GetComponent<PirateGhost>().Hide();
		}
		else
		{
			Miss.transform.localPosition = new Vector3( 0, 100, 0 );
			Miss.GetComponent<PirateGhost>().ShowDraken();
			Sword.GetComponent<PirateSword>().Hide();
		}
	}

	public void HideSymbol()
	{
		Sword.GetComponent<PirateSword>().Hide();
		Miss.GetComponent<PirateGhost>().Hide();
	}

	private void OnPress( bool isDown )
	{
		if ( !isDown )
			return;

		// While the collider is off, further presses are ignored until Reset or EnableTouch runs.
		if ( !GetComponent<Collider>().enabled )
			return;

		GetComponent<Collider>().enabled = false;
		DisableTouch();
		// Touch is shut off before OnTouchItem, so the press is reported only once.
		PirateMain.Instance.GameDisableTouch();

		_uAnimPlus.PlaySpriteAnim();

		AudioManager.Instance.PlaySound( SoundID );

		_bIsClick = true;
		PirateMain.Instance.OnTouchItem( ID );
	}
}
