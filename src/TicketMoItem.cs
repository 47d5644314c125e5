/*
 * Drives one selectable card: a press marks it opened, flashes it and asks TicketMoGameCore
 * whether to reveal it. When the flash timer set by Flash or EnableShowResult runs out, Update
 * reveals the card and reports its points back to the core. Revealing passes the card's Order to
 * TicketMoActor as the actor type and shows the TicketMoScore label. An opened card's label is
 * animated and plays an actor sound; any other card's label fades in. TicketMoItemSet assigns
 * Index, Order and the score, and a press disables touch on every card of the set held in
 * _ColliderControl.
 */
using System;
using UnityEngine;

public class TicketMoItem : MonoBehaviour
{
    /// <summary>
    /// Seconds after _fLastTime at which Update reveals the card; zero or less means no reveal is
    /// pending.
    /// </summary>
    private float _fFlashTime;
    /// <summary>
    /// Time of the last Flash call; Update measures the timer from it, including a timer started by
    /// EnableShowResult.
    /// </summary>
    private float _fLastTime = -1;
    private bool _bShowResult = true;

    public enum ActorType
    {
        /// <summary>
        /// Negative, so that Show(int) takes its face-down branch for it.
        /// </summary>
        NONE = -1,
        LADY,
        VAMPIRE,
        CATWOMAN,
    }
    private ActorType _nActorType = ActorType.NONE;

    public bool Opened;
    public int Index;
    public int Order;
    public TicketMoScore _Score;
    public GameObject _ItemObj;
    public GameObject _AttachObj;

    public TicketMoItemSet _ColliderControl;

    void Awake()
    {
        // Makes sure a TweenAlpha exists, since Flash, Show and Hide use it directly.
        TweenAlpha _TA = GetComponent<TweenAlpha>();
        if (!_TA)
        {
            _TA = gameObject.AddComponent<TweenAlpha>();
            _TA.enabled = false;
       }
    }

    void Update()
    {
        // Fires once per timer because _fFlashTime is zeroed first. For example, Flash(0.15f, 3)
        // sets 0.9 s, so the reveal and OnTouchResult come 0.9 s after the press.
        if (_bShowResult && _fFlashTime > 0 && Time.time - _fLastTime >= _fFlashTime)
        {
            _fFlashTime = 0;
            ShowResult();
            TicketMoGameCore.Instance.OnTouchResult(_Score.Point);
        }
    }

    public void EnableShowResult()
    {
        EnableShowResult(true);
    }
    public void EnableShowResult(bool b)
    {
        _bShowResult = b;
        // Starts a 0.6 s timer only when none is pending, so a flash already running keeps its own
        // length.
        if (_bShowResult && _fFlashTime <= 0)
        {
            _fFlashTime = 0.6f;
        }
    }

    // 碰撞開關
    public void EnableTouch(bool b)
    {
        if (!GetComponent<Collider>())
    {
            return;
        }
        GetComponent<Collider>().enabled = b;
        // 按鈕設為可按時,重設已選過旗標
        if (b)
        {
            Opened = false;
        }
    }
    // show是顯示非爆裂部份:
    // 如果Actor有分類的話,呼叫show(type)來顯示
    public void Show()
    {
        Show(ActorType.NONE);
    }
    public void Show(ActorType n)
    {
        Show((int)n);
    }
    public void Show(int nActorType)
    {
        // A negative type puts the card face down and touchable with an endless alpha flash;
        // Flash(1) sets a zero timer, so Update never reveals it. A type of zero or more reveals
        // the actor, in full if the card was opened and reduced otherwise.
        if (nActorType < 0)
    {
            _nActorType = ActorType.NONE;
            GetComponent<Collider>().enabled = true;
            Flash(1);
            _fFlashTime = 0;
            _ItemObj.GetComponent<TicketMoActor>().Hide();
            if (_AttachObj)
        {
                _AttachObj.GetComponent<UISprite>().enabled = true;
            }
            return;
        }
        _nActorType = (ActorType)nActorType;
        GetComponent<Collider>().enabled = false;

        GetComponent<TweenAlpha>().enabled = false;
        GetComponent<UISprite>().alpha = 1;
        if (Opened)
    {
            _ItemObj.GetComponent<TicketMoActor>().Show(nActorType);
        }
        else
        {
            _ItemObj.GetComponent<TicketMoActor>().ReduceShow(nActorType);
        }
        if (_AttachObj)
    {
            _AttachObj.GetComponent<UISprite>().enabled = false;
        }
    }
    // hide: 顯示背面
    public void Hide()
    {
        // Clears any pending reveal, shows the back sprite fully opaque, and hides the actor, the
        // attachment and the score.
        _fFlashTime = 0;

        GetComponent<TweenAlpha>().enabled = false;
        GetComponent<UISprite>().enabled = true;
        GetComponent<UISprite>().alpha = 1;
        _ItemObj.GetComponent<TicketMoActor>().Hide();
        if (_AttachObj)
        {
            _AttachObj.GetComponent<UISprite>().enabled = false;
        }

        HideScore();
    }
    public void Flash(float fDuration)
    {
        Flash(fDuration, 0);
    }
    public void Flash(float fDuration, int nCount)
    {
        _fLastTime = Time.time;
        // The timer covers nCount full ping-pong cycles: Flash(0.15f, 3) gives 0.9 s. An nCount of
        // 0 gives 0, which flashes without scheduling a reveal.
        _fFlashTime = fDuration * nCount * 2;
        GetComponent<UISprite>().enabled = true;
        TweenAlpha _TA = GetComponent<TweenAlpha>();
        _TA.enabled = false;
        _TA.Reset();
        _TA.style = UITweener.Style.PingPong;
        _TA.duration = fDuration;
        _TA.from = 1;
        _TA.to = 0;
        _TA.enabled = true;
    }

    public void ShowResult()
    {
        // Type 0 is used for an opened card and 1 otherwise; ShowResult(int) treats every non-zero
        // type alike.
        ShowResult(Opened ? 0 : 1);
    }
    public void ShowResult(int nType)
    {
        GetComponent<Collider>().enabled = false;
        // Order is the score's rank from TicketMoItemSet.GetOrder and is used as the actor type; a
        // rank of -1 takes Show's face-down branch, which turns the collider back on.
        Show(Order);
        _Score.Show(nType == 0 ? TicketMoScore.ShowType.ANIMATION : TicketMoScore.ShowType.FADE);

        // 播放音效
        if (nType == 0)
        {
            // Ranks 0 to 2 map to the three named actors; any higher rank plays no sound.
            switch (_nActorType)
    {
                case ActorType.LADY:
                    AudioManager.Instance.PlaySound(10);
                    break;
                case ActorType.VAMPIRE:
                    AudioManager.Instance.PlaySound(9);
                    break;
                case ActorType.CATWOMAN:
                    AudioManager.Instance.PlaySound(8);
                    break;
        }
        }
    }

    public int GetScore()
    {
        return _Score.Point;
    }
    public void SetScore(int nPoint)
    {
        _Score.Point = nPoint;
    }
    public void ShowScore()
    {
        _Score.Show();
    }
    public void HideScore()
    {
        _Score.Hide();
    }

    void OnPress(bool isDown)
    {
        // 按鈕放開
        if (!isDown)
        {
            return;
        }
        else if (!GetComponent<Collider>().enabled)
        {
            return;
        }

        // 自動碰撞管理
        GetComponent<Collider>().enabled = false;
        // Turns off touch on all cards of the set and its trigger, so no other card can be pressed
        // until touch is enabled again.
        _ColliderControl.EnableTouch(false);
        Opened = true;

        AudioManager.Instance.PlaySound(7);
        // OnTouchItem decides whether this press leads to a reveal. True gives a 0.9 s flash that
        // ends in ShowResult; false flashes with no timer, so the card waits for EnableShowResult.
        Flash(0.15f, TicketMoGameCore.Instance.OnTouchItem(Index) ? 3 : 0);
    }
}
