/*
 * Plays a symbol's feature animation as a timed chain: lock, looping lock, explosion, wild, and
 * then a wild loop that repeats. Each Play method configures one sprite animation and schedules a
 * delay through SetDelayTime. Update waits out that delay and starts the next step. _nMode always
 * holds the step to run when the current delay ends; each step copies it from _nNextMode, which
 * the previous step set.
 */
using UnityEngine;

public class G15_FeatureSymbol : MonoBehaviour {
	private enum FeatureMode {
		NONE = -1,
		LOCKLOOP,
		EXPLODE,
		WILD,
		WILDLOOP
	}
	
	/// <summary>
	/// Frame counts of each clip. Dividing them by the matching frames-per-second fields gives clip
	/// lengths in seconds.
	/// </summary>
	const int _nLockAnimFrame = 12;
	const int _nLockLoopFrame = 6;
	const int _nLockLoop = 5;
	const int _nExplodeAnimFrame = 79;
	const int _nWildAnimFrame = 14;
	const int _nWildLoopFrame = 15;
	
	public int LockAnimFrame;
	public int LockLoopFrame;
	public int ExplodeAnimFrame;
	public int WildAnimFrame;
	public int WildLoopFrame;
	public GameObject _Locking;
	public GameObject _Explode;
	public GameObject _Wild;
	
	UISpriteAnimationPlus _uLock;
	UISpriteAnimationPlus _uExplode;
	UISpriteAnimationPlus _uWild;
	
	string _sLockSpriteName = "MG_Symbol_017_lock_";
	string _sLockSpriteLoop = "MG_Symbol_017_lockloop_";
	string _sWildSpriteName = "MG_Symbol_014_";
	string _sWildSpriteLoop = "MG_Symbol_014_loop_";
	
	/// <summary>
	/// _nNextMode starts as LOCKLOOP, the enum's 0, so the first PlayLockAnim schedules the lock
	/// loop. EndFeatureSymbol sets it back to LOCKLOOP for the next start.
	/// </summary>
	FeatureMode _nMode = FeatureMode.NONE;
	FeatureMode _nNextMode;
	
	/// <summary>
	/// -1 means no step is pending; Update counts only while this is positive.
	/// </summary>
	float _fDelayTime = -1f;
	float _fLastTime = 0f;
	
	/// <summary>
	/// Lock clip plus four lock-loop cycles, the same as the two delays. For example, LockAnimFrame
	/// 12 and LockLoopFrame 6 give 12/12 + 6/6 × 4 = 5 s.
	/// </summary>
	public float LockAnimTime { get { return 1f * _nLockAnimFrame / LockAnimFrame + 1f * _nLockLoopFrame / LockLoopFrame * 4; } }
	public float ExplodeAnimTime { get { return 1f * _nExplodeAnimFrame / ExplodeAnimFrame; } }
	
	void Awake() {
		_uLock = _Locking.GetComponent<UISpriteAnimationPlus>();
		_uExplode = _Explode.GetComponent<UISpriteAnimationPlus>();
		_uWild = _Wild.GetComponent<UISpriteAnimationPlus>();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (_fDelayTime > 0f) {
			if (Time.time - _fLastTime > _fDelayTime) {
				_fDelayTime = -1f;
				
				switch (_nMode) {
				case FeatureMode.LOCKLOOP:
					_nNextMode = FeatureMode.EXPLODE;
					PlayLockLoopAnim();
					break;
				case FeatureMode.EXPLODE:
					_nNextMode = FeatureMode.WILD;
					PlayExplodeAnim();
					break;
				case FeatureMode.WILD:
					_nNextMode = FeatureMode.WILDLOOP;
					PlayWildAnim();
					break;
				// WILDLOOP leaves _nMode unchanged, so the wild loop restarts every cycle until
				// EndFeatureSymbol clears the delay.
				case FeatureMode.WILDLOOP:
					PlayWildLoopAnim();
					break;
				}
			}
		}
	}
	
	public void StartFeatureSymbol() {
		PlayLockAnim();
	}
	
	public void ResetFeatureAnim() {
	}
	
	public void EndFeatureSymbol() {
		_Locking.SetActive(false);
		_Explode.SetActive(false);
		_Wild.SetActive(false);
		
		_nNextMode = FeatureMode.LOCKLOOP;
		_fDelayTime = -1f;
	}
	
	// anim
	void PlayLockAnim() {
		_Locking.SetActive(true);
		_Locking.GetComponent<UISprite>().enabled = true;
		
		_nMode = _nNextMode;
		_uLock.enabled = false;
		_uLock.Reset();
		_uLock.namePrefix = _sLockSpriteName;
		_uLock.style = UITweener.Style.Once;
		_uLock.framesPerSecond = LockAnimFrame;
		_uLock.hideWhenEnd = false;
		_uLock.enabled = true;
		
		SetDelayTime((1f * _nLockAnimFrame / LockAnimFrame));
	}
	
	void PlayLockLoopAnim() {
		_nMode = _nNextMode;
		_uLock.enabled = false;
		_uLock.Reset();
		_uLock.namePrefix = _sLockSpriteLoop;
		_uLock.style = UITweener.Style.Loop;
		_uLock.framesPerSecond = LockLoopFrame;
		_uLock.loop = _nLockLoop;
		_uLock.hideWhenEnd = true;
		_uLock.enabled = true;
		
		// The wait covers four loop cycles.
		SetDelayTime((1f * _nLockLoopFrame / LockLoopFrame) * 4f);
	}
	
	void PlayExplodeAnim() {
		_nMode = _nNextMode;
		
		_Explode.SetActive(true);
		_uExplode.enabled = false;
		_uExplode.Reset();
		_uExplode.enabled = true;
		
		// Waits only half of the explosion clip so the wild symbol appears midway. For example, at
		// 79 fps the clip lasts 1 s and the wild starts after 0.5 s.
		SetDelayTime((1f * _nExplodeAnimFrame / ExplodeAnimFrame) * 0.5f);
	}
	
	void PlayWildAnim() {
		_nMode = _nNextMode;
		
		_Wild.SetActive(true);
		_uWild.enabled = false;
		_uWild.Reset();
		_uWild.namePrefix = _sWildSpriteName;
		_uWild.style = UITweener.Style.Once;
		_uWild.framesPerSecond = WildAnimFrame;
		_uWild.enabled = true;
		
		SetDelayTime((1f * _nWildAnimFrame / WildAnimFrame));
	}
	
	void PlayWildLoopAnim() {
		_uWild.Reset();
		_uWild.namePrefix = _sWildSpriteLoop;
		_uWild.style = UITweener.Style.Loop;
		_uWild.framesPerSecond = WildLoopFrame;
		_uWild.enabled = true;
		
		SetDelayTime((1f * _nWildLoopFrame / WildLoopFrame));
	}
	
	// util
	void SetDelayTime(float fDelay) {
		// A frame-rate field of 0 makes the float division infinite, so the chain stops at that
		// step.
		_fLastTime = Time.time;
		_fDelayTime = fDelay;
	}
}
