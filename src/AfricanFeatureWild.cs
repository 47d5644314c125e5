/*
 * Plays a wild-symbol animation on one reel row. Play picks a pivot and a start position from
 * StartPos, then starts the sprite animation and its sound. The animation component reports back
 * through AniFinishDoAction, which clears the playing flag and raises PlayEndCallBackEvent with
 * RowNo. HideSymbolOneCallBackEvent is raised through AniHelfDoAction: at once for StartPos.Up, or
 * from the coroutine once the animation reaches frame 7. Awake fetches the sprite components,
 * OnEnable fills the position tables and wires the finish callback, and Update keeps the audio
 * mute in step with the game's sound setting.
 */
using UnityEngine;
using System;
using System.Collections;
/// <summary>
/// WILD符號播放。
/// </summary>
public class AfricanFeatureWild : IgnoreTimeScale
{
    /// <summary>
    /// Copied into every CallBackEventArgs so listeners can tell which row raised the event.
    /// </summary>
    public int RowNo;

    //原本示意圖中的symbol，改為物件上直接設定
    public Symbol[] m_CoverSymbol;

    private UISprite m_SpriteWild;
    private UISpriteAnimationPlus m_AniPlusWild;
    private Vector3[] m_vStartPosition;
    private Vector3[] m_vOriPosition;
    private float _rate;
    private float _oriScaleY;
    private bool _enableMove;
    /// <summary>
    /// Set by Play and cleared only by AniFinishDoAction or OnEnable; while it is true, further
    /// Play calls are ignored.
    /// </summary>
    private bool _IsPlaying;
    /// <summary>
    /// 播放的位置
    /// </summary>
    public enum StartPos
    {
        /// <summary>
        /// 向下播放
        /// </summary>
        Up = 2,

        /// <summary>
        /// The values are also indices into m_vOriPosition and m_vStartPosition, which OnEnable
        /// sizes to three, so each value must stay in 0..2.
        /// </summary>
        Center = 1,

        /// <summary>
        /// 向上播放
        /// </summary>
        Down = 0
    };
    //// 以下是动画事件处理


    public class CallBackEventArgs : EventArgs
    {
        //用于判断currentReelRow用。
        public int iRowNo;
    }

    //动画播完一半，准备消除Symbol
    public event EventHandler HideSymbolOneCallBackEvent;

    //动画播完，准备移动下一波Symbol
    public event EventHandler PlayEndCallBackEvent;

    /// <summary>
    /// Time of the last mute change; Update waits at least 0.1 s after it before reacting to
    /// another change.
    /// </summary>
    private float _fLastTime;
    private bool _bSoundOn;
    /// <summary>
    /// 播放升起Wild的动画
    /// </summary>
    public void Play(StartPos pOriPos)
    {
        if (_IsPlaying) return;
        _IsPlaying = true;

        m_SpriteWild.gameObject.SetActive(true);
        m_AniPlusWild.Reset();
        m_SpriteWild.type = UIBasicSprite.Type.Filled;
        switch (pOriPos)
        {
            case StartPos.Up:
                m_SpriteWild.pivot = UIWidget.Pivot.Top;
                // Up raises the hide event immediately instead of waiting for the middle of the
                // animation.
                AniHelfDoAction();
                break;
            case StartPos.Down:
                m_SpriteWild.pivot = UIWidget.Pivot.Bottom;
                break;
            case StartPos.Center:
                m_SpriteWild.pivot = UIWidget.Pivot.Center;
                break;
            default:
                break;
        }

        // Example: Down (0) places the sprite at y -525, Center (1) at -304 and Up (2) at -83.
        m_SpriteWild.gameObject.transform.localPosition = m_vOriPosition[(int)pOriPos];

        m_AniPlusWild.PlaySpriteAnim(true);
        _enableMove = true;
		
		// The audio starts only when sound is on; if sound is switched on during the animation,
		// Update unmutes the source but does not start it.
		if(GameManager.Instance.m_bIsSoundOn == true)
	        m_WildAniAudio.Play();
    }

    void MovePosEnd()
    {
    }

    public UnityEngine.AudioSource m_WildAniAudio;
    void Update()
    {
        //非同一幀做後同步Sound
        if (Time.time - _fLastTime > 0.1f)
        {
            // Only a change of the setting updates _fLastTime, so while the setting holds steady
            // it is checked every frame once 0.1 s has passed.
            if (_bSoundOn != GameManager.Instance.m_bIsSoundOn)
            {
                _fLastTime = Time.time;
                _bSoundOn = GameManager.Instance.m_bIsSoundOn;
                m_WildAniAudio.mute = !_bSoundOn;
            }
        }
    }

    Vector3 calcuPos()
    {
        // Lowers y by half of the Y scale growth: a scale of 1.4 against an original of 1.0 gives
        // an offset of 0.2, so y drops by 0.2.
        float offsetY = (this.gameObject.transform.localScale.y - _oriScaleY) / 2;
        float newPosY = base.transform.localPosition.y;
        if (offsetY > 0)
        {
            if (this.transform.localScale.y != _oriScaleY)
            {
                newPosY = base.transform.localPosition.y - offsetY;
            }
        }
        // Never lets y fall below the Down start height of -442; reaching it also clears
        // _enableMove.
        if (newPosY < m_vStartPosition[0].y)
        {
            newPosY = m_vStartPosition[0].y;
            _enableMove = false;
        }
        Vector3 vPosition =
            new Vector3(base.transform.localPosition.x, newPosY, base.transform.localPosition.z);
        return vPosition;
    }

    private void Awake()
    {

        m_SpriteWild = this.gameObject.GetComponent<UISprite>();
        if (m_SpriteWild == null)
        {
            Debug.LogError("Symbol Sprite not right,check component");
        }
        m_AniPlusWild = this.gameObject.GetComponent<UISpriteAnimationPlus>();
        if (m_AniPlusWild == null)
        {
            Debug.LogError("Symbol Animation Plus not right,check component");
        }
    }

    // Use this for initialization
    void OnEnable()
    {
        m_vOriPosition = new Vector3[3];
        m_vOriPosition[(int)StartPos.Up] = new Vector3(0, -83, 0);

        m_vOriPosition[(int)StartPos.Center] = new Vector3(0, -304, 0);

        m_vOriPosition[(int)StartPos.Down] = new Vector3(0, -525, 0);

        m_vStartPosition = new Vector3[3];
        m_vStartPosition[(int)StartPos.Up] = new Vector3(0, -150, 0);

        m_vStartPosition[(int)StartPos.Center] = new Vector3(0, -304, 0);

        m_vStartPosition[(int)StartPos.Down] = new Vector3(0, -442, 0);

        // The animation component calls AniFinishDoAction by name on this object when it ends;
        // this wiring needs m_AniPlusWild, which Awake fetched before OnEnable runs.
        m_AniPlusWild.callWhenFinished = "AniFinishDoAction";
        m_AniPlusWild.eventReceiver = this.gameObject;
        m_AniPlusWild.PlaySpriteAnim(false);
        // Re-enabling clears a playing flag that stayed set because the object was disabled
        // mid-animation.
        _IsPlaying = false;
        _bSoundOn = GameManager.Instance.m_bIsSoundOn;
        _fLastTime = Time.time;
    }

    void AniFinishDoAction()
    {
        _IsPlaying = false;
        if (PlayEndCallBackEvent != null)
        {
            CallBackEventArgs e = new CallBackEventArgs();
            e.iRowNo = RowNo;
            PlayEndCallBackEvent(this, e);
        }
        
    }

    void AniHelfDoAction()
    {
        if (HideSymbolOneCallBackEvent != null)
        {
            CallBackEventArgs e = new CallBackEventArgs();
            e.iRowNo = RowNo;
            HideSymbolOneCallBackEvent(this, e);
        }
    }

    IEnumerator _DoSpriteAnimation()
    {
        // Polls once per frame until the animation reaches frame 7, then raises the hide event a
        // single time.
        while (m_AniPlusWild.GetNowFrame < 7)
        {
            yield return new WaitForEndOfFrame();
        }
        AniHelfDoAction();
        yield break;
    }
}
