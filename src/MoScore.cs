using UnityEngine;

/// <summary>
/// G06 bonus: the point label of an item. SHOW fades it in bright (the item the player opened);
/// NORMAL shows it plain (the items opened afterwards).
/// </summary>
public class MoScore : MonoBehaviour
{
    public enum ShowType
    {
        NORMAL = 0,
        SHOW,
    }

    public int Point;
    public ShowType ShowMode = ShowType.SHOW;
    public float FadeTime = 0.5f;
    public Color NormalColor = new Color(0.6f, 0.6f, 0.6f, 1f);

    public void Show()
    {
        Show(ShowMode);
    }

    public void Show(ShowType nMode)
    {
        UILabel label = GetComponent<UILabel>();
        if (label == null)
            return;
        label.enabled = true;
        label.text = Point.ToString();
        if (nMode == ShowType.SHOW)
        {
            label.color = Color.white;
            TweenAlpha tw = TweenAlpha.Begin(gameObject, FadeTime, 1f);
            tw.from = 0f;
        }
        else
        {
            label.color = NormalColor;
        }
    }

    public void Hide()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null)
            label.enabled = false;
    }
}
