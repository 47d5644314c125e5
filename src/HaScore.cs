/*
 * Shows a point value as label text with an optional suffix and plural S, and plays fade and float
 * tweens for showing and hiding it. Awake saves the starting scale and makes sure TweenAlpha and
 * TweenPosition exist, so Show and Hide can fetch them without checks. SetDark shrinks and greys
 * the label against the saved scale.
 */
using UnityEngine;

public class HaScore : MonoBehaviour
{
	public	int			Point;
	public  string		TextAffix;
	public	bool		TextPlural = false;

	public enum ShowType {
		NONE,
		FADE,
		FLOAT,
		FADE_FLOAT
	}
	public ShowType		ShowMode;
	public ShowType		HideMode;
	
	Vector3				_Scale;
	public	float		FadeTime = 0.5f;
	public	float		FloatTime = 0.5f;
	public	float		FloatPosition = 30.0f;
	
	void Awake() {
		// Saved before any SetDark call, so dark and normal sizes are always measured from this
		// starting scale.
		_Scale = transform.localScale;
		
		TweenPosition	tp = GetComponent<TweenPosition>();
		if (!tp) {
			tp = gameObject.AddComponent<TweenPosition>();
			tp.enabled = false;
		}
		TweenAlpha	ta = GetComponent<TweenAlpha>();
		if (!ta) {
			ta = gameObject.AddComponent<TweenAlpha>();
			ta.enabled = false;
		}
	}
	
    public void Show()
    {
		Show(ShowMode);
    }

	public void Show(ShowType nMode) {
        UILabelPlus	lp = GetComponent<UILabelPlus>();
        lp.enabled = true;
        lp.text = Point.ToString() + TextAffix;
		// With Point 3 and affix " POINT" the text becomes "3 POINTS"; a Point of 1 or less stays
		// singular.
		if (TextPlural && (TextAffix.Length > 0) && (Point > 1)) {
			lp.text += "S";
		}
        
		TweenAlpha ta = GetComponent<TweenAlpha>();
		// Both tweens are stopped before the mode is checked, so NONE leaves the label at whatever
		// alpha and position it has.
		ta.enabled = false;
		if (nMode == ShowType.FADE || nMode == ShowType.FADE_FLOAT) {
			ta.Reset();
			ta.from = 0.0f;
			ta.to = 1.0f;
			ta.duration = FadeTime;
			ta.enabled = true;
		}
		TweenPosition tp = GetComponent<TweenPosition>();
	    tp.enabled = false;
		if (nMode == ShowType.FLOAT || nMode == ShowType.FADE_FLOAT) {
			tp.Reset();
			// The float starts FloatPosition units lower and rises back to the current position,
			// e.g. y 100 tweens from 70 to 100.
			tp.from = tp.to = transform.localPosition;
			tp.from.y -= FloatPosition;
			tp.duration = FloatTime;
			tp.enabled = true;
		}
	}

    public void Hide()
    {
		Hide(HideMode);
    }

	public void Hide(ShowType nMode) {
		// Only NONE disables the label; the fade modes leave it enabled while its alpha drops to
		// 0.
		if (ShowType.NONE == nMode) {
        GetComponent<UILabelPlus>().enabled = false;
        }
        TweenAlpha ta = GetComponent<TweenAlpha>();
		ta.enabled = false;
		if (nMode == ShowType.FADE || nMode == ShowType.FADE_FLOAT) {
			ta.Reset();
			ta.from = 1.0f;
			ta.to = 0.0f;
			ta.duration = FadeTime;
			ta.enabled = true;
		}
		TweenPosition tp = GetComponent<TweenPosition>();
	    tp.enabled = false;
		// Hiding with a float plays the same upward rise as Show.
		if (nMode == ShowType.FLOAT || nMode == ShowType.FADE_FLOAT) {
			tp.Reset();
			tp.from = tp.to = transform.localPosition;
			tp.from.y -= FloatPosition;
			tp.duration = FloatTime;
			tp.enabled = true;
		}
    }

	public void SetDark(bool b)
	{
		UILabelPlus lp = GetComponent<UILabelPlus>();
		if (b) {
			// Dark shrinks x and y to 80% of the saved scale and keeps z.
			transform.localScale = new Vector3(_Scale.x * 0.8f, _Scale.y * 0.8f, _Scale.z);
			lp.color = new Color32(70, 70, 70, 255);
		} else {
			transform.localScale = _Scale;
			lp.color =  new Color32(255, 255, 255, 255);
		}
	}
}
