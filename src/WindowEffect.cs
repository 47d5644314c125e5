using UnityEngine;

/// <summary>
/// How a bonus game's comment and result windows come and go: pop (scale), fade (alpha), rotate
/// in, or slide out to the right, each over _fWindowTime seconds. A window that goes out is
/// deactivated when its tween ends, and tells its bonus game (_EventReceiver's _CallWhenOut).
/// </summary>
public class WindowEffect : MonoBehaviour
{
    public float _fWindowTime = 0.5f;
    public float _fMoveOutDistance = 1500f;
    public GameObject _EventReceiver;
    public string _CallWhenOut = "OnClose";

    public void PopIn()
    {
        Show();
        transform.localScale = Vector3.zero;
        KeepWhenDone(TweenScale.Begin(gameObject, _fWindowTime, Vector3.one));
    }

    public void PopOut()
    {
        HideWhenDone(TweenScale.Begin(gameObject, _fWindowTime, Vector3.zero));
    }

    public void FadeInTable()
    {
        Show();
        TweenAlpha tw = TweenAlpha.Begin(gameObject, _fWindowTime, 1f);
        tw.from = 0f;
        KeepWhenDone(tw);
    }

    public void FadeOutTable()
    {
        HideWhenDone(TweenAlpha.Begin(gameObject, _fWindowTime, 0f));
    }

    public void RotateIn()
    {
        Show();
        TweenRotation tw = TweenRotation.Begin(gameObject, _fWindowTime, Quaternion.identity);
        tw.from = new Vector3(0f, 0f, 180f);
        KeepWhenDone(tw);
    }

    public void MoveRightOut()
    {
        Vector3 to = transform.localPosition + new Vector3(_fMoveOutDistance, 0f, 0f);
        HideWhenDone(TweenPosition.Begin(gameObject, _fWindowTime, to));
    }

    private void Show()
    {
        gameObject.SetActive(true);
    }

    private static void KeepWhenDone(UITweener tw)
    {
        tw.callWhenFinished = null;
    }

    private void HideWhenDone(UITweener tw)
    {
        tw.eventReceiver = gameObject;
        tw.callWhenFinished = "OnWindowOut";
    }

    void OnWindowOut()
    {
        gameObject.SetActive(false);
        _EventReceiver.SendMessage(_CallWhenOut, SendMessageOptions.DontRequireReceiver);
    }
}
