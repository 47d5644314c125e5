using UnityEngine;

/// <summary>
/// G15 bonus: the black mask between the select and fight scenes. SetCut(1) fades it in, SetCut(0) out; when the fade
/// ends the receiver's method is called (CloseMaskObj, on the mask itself, puts it away).
/// </summary>
[RequireComponent(typeof(TweenAlpha))]
public class MaskObj : MonoBehaviour
{
	public GameObject EventReceiver;
	public string CallWhenFinished;
	public float Duration = 0.5f;

	public void SetCut(int nMode)
	{
		TweenAlpha twa = GetComponent<TweenAlpha>();
		twa.from = nMode == 1 ? 0f : 1f;
		twa.to = nMode == 1 ? 1f : 0f;
		twa.duration = Duration;
	}

	public void PlayCut()
	{
		TweenAlpha twa = GetComponent<TweenAlpha>();
		twa.Reset();
		twa.eventReceiver = EventReceiver;
		twa.callWhenFinished = CallWhenFinished;
		twa.enabled = true;
	}

	void CloseMaskObj()
	{
		gameObject.SetActive(false);
	}
}
