/*
 * Plays a road animation with an optional drink sprite, a score or next-stage label and a
 * restarted wheel sprite animation. Update plays a mode-dependent sound SoundTime seconds after
 * Play, and calls Stop once Delay seconds have passed since the animation was last seen playing.
 */
using UnityEngine;

public class MoAnimation : MonoBehaviour
{
	public	enum AniMode {
		NEXT,
		EXIT,
		NORMAL,
		HOLD,
		NONE
	};
	
	public UISprite		_Drink;
	
	public GameObject	_ScoreObj;
	public GameObject	_NextStageObj;
	public GameObject	_WheelObj;
	
	public float		Delay;
	float				_fEndTime;

    public float SoundTime;
	float				_fPlayTime;
	AniMode				_nAniMode = AniMode.NONE;

	void Update()
	{
		// Play the sound corresponding to each mode.
		if (SoundTime > 0 && _fPlayTime > 0 && (Time.time - _fPlayTime) > SoundTime) {
			// Clearing the start time makes the sound play once per Play; HOLD and NONE play
			// nothing.
			_fPlayTime = 0;
			switch (_nAniMode) {
			case AniMode.NEXT:
				AudioManager.Instance.PlaySound(6);
				break;
			case AniMode.EXIT:
				AudioManager.Instance.PlaySound(5);
				break;
			case AniMode.NORMAL:
				AudioManager.Instance.PlaySound(4);
				break;
			}
		}
		
		if (Delay > 0.0f) {
			if (GetComponent<Animation>().isPlaying) {
				// Refreshed on every frame while playing, so Delay counts from the last playing
				// frame; Stop is not reached until the animation has played at least once.
				_fEndTime = Time.time;
			} else if (_fEndTime > 0.0f && (Time.time - _fEndTime) > Delay) {
				_fEndTime = 0.0f;
				Stop();
			}
		}
	}

	public void Play(string strName, int nScore, AniMode nMode) {
		_nAniMode = nMode;
		
	    // The drink stays hidden unless a sprite name is given.
	    _Drink.enabled = false;
		_fPlayTime = Time.time;
		
		// The animation for Reward round.
		if (!string.IsNullOrEmpty(strName)) {
			_Drink.spriteName = strName;
			_Drink.MakePixelPerfect();
		    _Drink.alpha = 1;
		    _Drink.enabled = true;
		}
		
		// Both labels are hidden first so at most one shows: score for NORMAL, next stage for
		// NEXT.
		_ScoreObj.SetActiveRecursively(false);
		_NextStageObj.SetActiveRecursively(false);
		
		if (nMode == AniMode.NORMAL) {
			_ScoreObj.SetActiveRecursively(true);
			_ScoreObj.GetComponent<UILabel>().text = nScore.ToString();
			// The sound will be played back after the animation ends.
		} else if (AniMode.NEXT == nMode) {
			_NextStageObj.SetActiveRecursively(true);
		}
        _WheelObj.GetComponent<UISprite>().enabled = true;
		UISpriteAnimationPlus	speAni = _WheelObj.GetComponent<UISpriteAnimationPlus>();
		speAni.enabled = false;
		// Disabling, resetting and enabling restarts the wheel animation from its first frame.
		speAni.Reset();
		speAni.enabled = true;

	    // EXIT uses the exit clip; every other mode uses the normal road clip.
	    GetComponent<Animation>().Play((nMode == AniMode.EXIT) ? "Road_exit_Animation" : "Road_Animation");
	}

	public void Stop()
	{
	    GetComponent<Animation>().Stop();
        _WheelObj.GetComponent<UISpriteAnimationPlus>().enabled = false;
		
		// Clearing the start time also cancels a sound not yet played.
		_fPlayTime = 0.0f;
		_NextStageObj.SetActiveRecursively(false);
		_ScoreObj.SetActiveRecursively(false);
	    _Drink.enabled = false;
	}

	public bool IsPlaying()
	{
	    return GetComponent<Animation>().isPlaying;
	}
}
