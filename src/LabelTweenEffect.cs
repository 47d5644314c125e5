/*
 * Shows a "+N" label and restarts its alpha and position tweens, at once or after a delay through
 * a coroutine that the caller must start. The components are looked up in Start, so calls must
 * come after it.
 */
using UnityEngine;
using System.Collections;

public class LabelTweenEffect : MonoBehaviour {

	private TweenAlpha _twa;
	private TweenPosition _twp;
	private UILabelPlus _LabelText;
	// Use this for initialization
	void Start () {
		_twa = GetComponent<TweenAlpha>();
		_twp = GetComponent<TweenPosition>();
		_LabelText = GetComponent<UILabelPlus>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public IEnumerator ReadyToShowTweenEffect(int iValue, float fWaitSecond) {
		yield return new WaitForSeconds(fWaitSecond);
		ShowTweenEffect(iValue);
	}

	public void ShowTweenEffect(int iValue) {
		// Zero shows nothing and leaves both tweens untouched.
		if (iValue != 0) {
			SetAlphaInfo();
			SetPositionInfo();
			ShowLabel(iValue);
		}
	}

	private void SetAlphaInfo() {
		_twa.Reset();
		_twa.enabled = true;
	}

	private void SetPositionInfo() {
		_twp.Reset();
		_twp.enabled = true;
	}

	private void  ShowLabel(int iValue) {
		_LabelText.text = "+" + iValue.ToString();
	}
}
