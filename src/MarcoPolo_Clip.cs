/*
 * Plays a one-shot sprite animation on ClipObj and replays it at random intervals. Awake attaches
 * a disabled UISpriteAnimationPlus if one is missing. Show restarts the animation, picks the next
 * interval and arms the timer that Update polls. Hide stops the animation, hides the sprite and
 * disarms the timer.
 */
using UnityEngine;

public class MarcoPolo_Clip : MonoBehaviour {
	public GameObject ClipObj;
	
	
	public string NamePrefix;
	public int Framerate;
	public float MinInterval;
	public float MaxInterval;
	
	bool	_bEnable;
	float	_fInverval;
	float	_fLastTime;
	// Use this for initialization
	void Awake () {
		if( ClipObj && !ClipObj.GetComponent<UISpriteAnimationPlus>() ) {
			var comp = ClipObj.AddComponent<UISpriteAnimationPlus>();
			comp.enabled = false;
		} // if
	} // Awake()

	
	// Update is called once per frame
	void Update () {
		if( _bEnable && (Time.time - _fLastTime) >= _fInverval ) {
			Show();
		} // if
	} // Update()
	
	public void Show() {
		if( !ClipObj ) return;
		var anim = ClipObj.GetComponent<UISpriteAnimationPlus>();
		anim.enabled = false;
		anim.Reset();
		anim.framesPerSecond = Framerate;
		anim.namePrefix = NamePrefix;
		anim.style = UITweener.Style.Once;
		anim.hideWhenEnd = true;
		anim.autoMakePixelPerfect = false;
		anim.enabled = true;
		ClipObj.GetComponent<UISprite>().enabled = true;
		// The float overload of Random.Range includes both ends, so MinInterval 2 and MaxInterval
		// 4 give an interval from 2 to 5 seconds.
		_fInverval = Random.Range(MinInterval, MaxInterval + 1);
		_fLastTime = Time.time;
		_bEnable = true;
	} // func
	
	public void Hide() {
		if( !ClipObj ) return;
		ClipObj.GetComponent<UISpriteAnimationPlus>().enabled = false;
		ClipObj.GetComponent<UISprite>().enabled = false;
		_bEnable = false;
	} // func
	
} // class
