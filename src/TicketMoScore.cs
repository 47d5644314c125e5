/*
 * Shows a score label with a configurable entry and exit effect: an animation object, an alpha
 * fade, an upward float, both, or none. Awake adds any missing tweens so Show and Hide can
 * reconfigure them each time.
 */
using UnityEngine;

public class TicketMoScore : MonoBehaviour
{
    public enum ShowType
    {
        NONE = 0,
        FADE,
        FLOAT,
        FADE_FLOAT,
        ANIMATION,
    }

    public int Point;
    public string TextAffix;
    public bool TextPlural;
    public GameObject AfxAnimation;
    public ShowType ShowMode;
    public ShowType HideMode;
    public float FadeTime = 0.5f;
    public float FloatTime = 0.5f;
    public float FloatPosition = 30;

    void Awake()
    {
        TweenPosition _TP = GetComponent<TweenPosition>();
        if(!_TP)
        {
            _TP = gameObject.AddComponent<TweenPosition>();
            _TP.enabled = false;
        }
        TweenAlpha _TA = GetComponent<TweenAlpha>();
        if(!_TA)
        {
            _TA = gameObject.AddComponent<TweenAlpha>();
            _TA.enabled = false;
        }
    }
    public void Show()
    {
        Show(ShowMode);
    }
    public void Show(ShowType nMode)
    {
        // ANIMATION uses the label inside AfxAnimation. Without that object it falls back to this
        // label, and since it matches no tween case below, the label appears at once.
        bool b = nMode == ShowType.ANIMATION && AfxAnimation;
        UILabel _UL = b ? AfxAnimation.GetComponentInChildren<UILabel>() : gameObject.GetComponent<UILabel>();
        _UL.enabled = true;
        _UL.text = Point.ToString() + TextAffix;
        // Point 3 with affix " PT" shows "3 PTS"; a point of 1 or an empty affix gets no S.
        if(TextPlural && TextAffix.Length > 0 && Point > 1)
        {
            _UL.text += "S";
        }
        if(nMode == ShowType.ANIMATION && AfxAnimation)
        {
            AfxAnimation.GetComponent<Animation>().Play();
            return;
        }
        // Alpha設定
        TweenAlpha _TA = GetComponent<TweenAlpha>();
        _TA.enabled = false;
        if(nMode == ShowType.FADE || nMode == ShowType.FADE_FLOAT)
        {
            _TA.Reset();
            _TA.from = 0;
            _TA.to = 1;
            _TA.duration = FadeTime;
            _TA.enabled = true;
        }
        // Position設定
        TweenPosition _TP = GetComponent<TweenPosition>();
        _TP.enabled = false;
        if(nMode == ShowType.FLOAT || nMode == ShowType.FADE_FLOAT)
        {
            _TP.Reset();
            // The float runs from FloatPosition below the current position up to it: at y 0 with
            // FloatPosition 30, the label moves from -30 to 0.
            _TP.from = _TP.to = transform.localPosition;
            _TP.from.y -= FloatPosition;
            _TP.duration = FloatTime;
            _TP.enabled = true;
        }
    }
    public void Hide()
    {
        Hide(HideMode);
    }
    public void Hide(ShowType nMode)
    {
        // Only NONE disables this label immediately, while the AfxAnimation label is hidden in
        // every mode. The fade and float modes run the same tweens as Show with the alpha
        // reversed, and the float still moves upward.
        if(nMode == ShowType.NONE)
        {
            GetComponent<UILabel>().enabled = false;
        }
        if(AfxAnimation)
        {
            AfxAnimation.GetComponentInChildren<UILabel>().enabled = false;
        }
        // Alpha設定
        TweenAlpha _TA = GetComponent<TweenAlpha>();
        _TA.enabled = false;
        if(nMode == ShowType.FADE || nMode == ShowType.FADE_FLOAT)
        {
            _TA.Reset();
            _TA.from = 1;
            _TA.to = 0;
            _TA.duration = FadeTime;
            _TA.enabled = true;
        }
        // Position設定
        TweenPosition _TP = GetComponent<TweenPosition>();
        _TP.enabled = false;
        if(nMode == ShowType.FLOAT || nMode == ShowType.FADE_FLOAT)
        {
            _TP.Reset();
            _TP.from = _TP.to = transform.localPosition;
            _TP.from.y -= FloatPosition;
            _TP.duration = FloatTime;
            _TP.enabled = true;
        }
    }

    public void SetDark(bool b)
    {
        // Dark grey when b is true, opaque white otherwise.
        GetComponent<UILabel>().color = b ? new Color32(70, 70, 70, 255) : new Color32(255, 255, 255, 255);
    }
}
