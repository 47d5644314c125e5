/*
 * Plays a wild symbol's animations in a fixed order, one step per physics tick: a change animation
 * with a sound, then a one-shot intro, then an endless loop. Each Set method gives the shared
 * sprite animator a new frame prefix, speed and play style before it is replayed. The state
 * machine waits until the animator component is disabled before it moves on to the next animation.
 */
using UnityEngine;

public class NewYearFeverSymbol : MonoBehaviour
{
	[SerializeField]public UISpriteAnimationPlus Wild;
	[SerializeField]public UISprite SecondWild;
	[SerializeField]public UIAtlas SecondAtlas;
	
	[SerializeField]public UISprite FirstWild;
	[SerializeField]public UIAtlas FirstAtlas;
	
	[SerializeField]public NewYearFeverCore _FeverController;
	
	public int AnimChangeSpeed;
	public int AnimOnceSpeed;
	public int AnimLoopSpeed;
	
	public int stage;
	
	void OnDisable()
	{
	
	}
	
	void Start()
	{
	  
	}
	
	void FixedUpdate()
	{
		// Stages 1 and 3 wait for a one-shot animation to finish. Stage 5 does nothing, so setting
		// stage back to 0 runs the whole sequence again.
		switch (stage)
		{
		case 0:
			PlayChangeAnimation();
			_FeverController.m_FeverAudioManager.PlaySound(0);
			stage = 1;
			break;	
		case 1:
			if (Wild.enabled == false)
				stage = 2;
			
			break;
		case 2:
			PlayStartAnimation();
			stage = 3;
			break;
		case 3:
			if (Wild.enabled == false)
				stage = 4;
			
			break;
		case 4:
			PlayLoopAnimation();
			stage = 5;
			break;
		case 5:
			break;	
		default: 
			break;	
		}
	}
	
	public void PlayChangeAnimation()
	{
		// Stops any coroutines still running on the animator before it is reconfigured and
		// replayed.
		Wild.StopAllCoroutines();
		SetChangeAnim();
		Wild.PlaySpriteAnim(true);
	}
	
	public void PlayStartAnimation()
	{
		Wild.StopAllCoroutines();
		SetStartAnim();
		Wild.PlaySpriteAnim(true);
	}
	
	public void PlayLoopAnimation()
	{
		Wild.StopAllCoroutines();
		SetLoopAnim();
		Wild.PlaySpriteAnim(true);
	}
	
	public void PlayFeverSymbolSound()
	{
		
	}
	
	private void SetStartAnim()
	{
		FirstWild.atlas = FirstAtlas;
		
		Wild.framesPerSecond = AnimOnceSpeed;
		Wild.namePrefix = "MG_Symbol_012_in_";
		Wild.style = UITweener.Style.Once;
		
		Wild.gameObject.GetComponent<UISprite>().spriteName = "MG_Symbol_012_in_001";
	}
	
	private void SetChangeAnim()
	{
		Wild.framesPerSecond = AnimChangeSpeed;
		Wild.namePrefix = "WealthGod_";
		Wild.style = UITweener.Style.Once;
		
		Wild.gameObject.GetComponent<UISprite>().spriteName = "WealthGod_00";
	}
	
	private void SetLoopAnim()
	{
		
		SecondWild.atlas = SecondAtlas;
			
		Wild.framesPerSecond = AnimLoopSpeed;
		Wild.namePrefix = "MG_Symbol_012_w_";
		Wild.style = UITweener.Style.Loop;
		
		Wild.gameObject.GetComponent<UISprite>().spriteName = "MG_Symbol_012_w_001";
	}
}
