/*
 * Configures this object's TweenAlpha once in Awake as a single linear fade, and PlayCut starts
 * it; when the fade finishes, the chosen receiver is called by method name.
 */
using UnityEngine;

public class Cutscenes : MonoBehaviour {
    public int Mode;
    public UnityEngine.GameObject EventReceiver;
    public string CallWhenFinished;
    public float Duration = 2f;
    private TweenAlpha _twa;

    void Awake() {
        _twa = GetComponent<TweenAlpha>();
        // Mode 0 fades out and 1 fades in; any other Mode keeps the tween's existing from and to.
        if(Mode == 0) {
            _twa.from = 1f;
			_twa.to = 0f;
        } else if (Mode == 1) {
            _twa.from = 0f;
			_twa.to = 1f;
        }
        _twa.eventReceiver = EventReceiver;
   		_twa.callWhenFinished = CallWhenFinished;
        _twa.method = UITweener.Method.Linear;
        _twa.style = UITweener.Style.Once;
        _twa.delay = 0f;
        _twa.duration = Duration;
     	// Ignoring time scale keeps the fade running while the game's time scale is zero or
     	// changed.
     	_twa.ignoreTimeScale = true;
        _twa.steeperCurves = false;
        _twa.tweenGroup = 0;
    }

    public void PlayCut() {
        _twa.enabled = true;
    }
}
