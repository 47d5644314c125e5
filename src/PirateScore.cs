using UnityEngine;

/// <summary>
/// G09 bonus: a point label (a cannon's or a fight's bonus). A negative Point shows nothing;
/// Show(false) fades it in, Show(true) shows it at once.
/// </summary>
public class PirateScore : MonoBehaviour
{
    public int Point;
    public UILabel _ScoreLabel;
    public float FadeTime = 0.5f;

    public void Show(bool bDirect)
    {
        if (Point < 0)
            return;
        UILabel label = _ScoreLabel != null ? _ScoreLabel : GetComponent<UILabel>();
        label.enabled = true;
        label.text = Point.ToString();
        if (!bDirect)
        {
            TweenAlpha tw = TweenAlpha.Begin(label.gameObject, FadeTime, 1f);
            tw.from = 0f;
        }
    }

    public void Hide()
    {
        UILabel label = _ScoreLabel != null ? _ScoreLabel : GetComponent<UILabel>();
        label.enabled = false;
    }
}
