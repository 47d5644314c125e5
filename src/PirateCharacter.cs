/*
 * Drives one fighter's sprite animation by swapping the frame-name prefix, play style, speed, draw
 * depth and offset for each state. Start puts the fighter into a looping stand and plays it. The
 * other state methods only set the animator's fields and do not call PlaySpriteAnim themselves.
 */
using UnityEngine;
using System.Collections;

public class PirateCharacter : MonoBehaviour {

	public UISpriteAnimationPlus _SpriteAnim;
	
	public string StandAnimation = string.Empty;
	public string AttackAnimation = string.Empty;
	public string InjuredAnimation = string.Empty;
	public string VictoryAnimation = string.Empty;
	public string UpsetAnimation = string.Empty;

	public Vector3 VictoryPos = Vector3.zero;
	public Vector3 UpsetPos = Vector3.zero;

	/// <summary>
	/// Default speed, used by every state except Attack. SetFrames can change it.
	/// </summary>
	private int _frames = 4;

	public int frames
	{
		get { return _frames; }
		set { _frames = value; }
	}
	
	void Start()
	{
		Standby();
		PlayAnim();
	}

	public void Standby()
	{
		// Standby puts the sprite back at the origin after Victory or Upset moved it.
		_SpriteAnim.transform.localPosition = new Vector3( 0, 0, 0 );
		_SpriteAnim.namePrefix = StandAnimation;
		_SpriteAnim.style = UITweener.Style.Loop;
		_SpriteAnim.loop = 0;
		_SpriteAnim.framesPerSecond = _frames;
	}

	public void Attack()
	{
		// The attacker gets a higher depth (8) than an injured fighter (6), so it draws in front.
		_SpriteAnim.gameObject.GetComponent<UISprite>().depth = 8;
		
		_SpriteAnim.namePrefix = AttackAnimation;
		_SpriteAnim.style = UITweener.Style.Once;
		// Attack is fixed at 4 fps whatever SetFrames set.
		_SpriteAnim.framesPerSecond = 4;
	}

	public void Injured()
	{
		_SpriteAnim.gameObject.GetComponent<UISprite>().depth = 6;
		
		_SpriteAnim.namePrefix = InjuredAnimation;
		_SpriteAnim.style = UITweener.Style.Once;
		_SpriteAnim.framesPerSecond = _frames;
	}

	public void Victory()
	{
		_SpriteAnim.transform.localPosition = VictoryPos;
		
		_SpriteAnim.namePrefix = VictoryAnimation;
		_SpriteAnim.style = UITweener.Style.Loop;
		_SpriteAnim.framesPerSecond = _frames;
	}

	public void Upset()
	{
		_SpriteAnim.transform.localPosition = UpsetPos;
		
		_SpriteAnim.namePrefix = UpsetAnimation;
		_SpriteAnim.style = UITweener.Style.Loop;
		_SpriteAnim.framesPerSecond = _frames;
	}

	public void SetFrames( ArrayList _param )
	{
		try
		{
			// An empty list or a first element that is not a boxed int throws. The error is logged
			// and the previous speed is kept.
			frames = (int)( _param[ 0 ] );
		}
		catch
		{
			Debug.LogWarning( "PirateCharacter::SetFrames(), param parse errow", this );
		}
		finally
		{
			_frames = frames;
		}
	}

	public void PlayAnim()
	{
		_SpriteAnim.PlaySpriteAnim();
	}

	public void EnemyFly()
	{
		_SpriteAnim.gameObject.GetComponent<Animation>().Play();
	}
}
