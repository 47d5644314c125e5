/*
 * Drives one clickable clock face. PlayInit shows the face at zero alpha with its collider off and
 * starts the fade-in tween; ClockFadeInNext shows a pulsing hint and turns the collider back on.
 * BeClick forwards the first click to G10_FeverClock's SomeButtonHit, and ShowClockAnimation then
 * replays the body and light sprite animations from their initial sprites, while Update hides the
 * light once its animation reaches the last frame. The bClick flag is shared with the manager,
 * which reads it through bGetBeClick and sets it through CloseButtonHit to block later clicks;
 * Reset clears it.
 */
using UnityEngine;
using DG.Tweening;

public class G10_FeverClock_FI : G10_FeverBase {
    public GameObject ClockRoot; // 本体
    public GameObject ClockLight; // 光
    public GameObject ClockHint; // 提示
    private const string sClockDefaultName = "G10_FVG_Symbol_001_000"; // 初始化时的图标

    private UISpriteAnimationPlus ClockRootAni = null; // 基本本体动画文件
    private UISpriteAnimationPlus ClockLightAni = null; // 动画本体文件

    private string FirstUISpriteName = string.Empty; // 初始化的本体图
    private string FirstLightSPName = string.Empty; // 初始化的光图
    /// <summary>
    /// Once true, BeClick returns early and ClockFadeInNext does nothing; only Reset and Init clear
    /// it.
    /// </summary>
    private bool bClick = false; // 这次选到这组
    private G10_FeverBase.SHOW_LINE ClockIndex = G10_FeverBase.SHOW_LINE._UNSET; // 记录此结构是哪条线

    private TweenAlpha ObjAlpha; // 一开始出时鐘时候的淡入
    private TweenAlpha HintAlpha; // hint出现的淡入
    private Vector3 OriginalScale = Vector3.one; // 原始缩放

	/// <summary>
	/// Captures the sprite names and scale that Reset and ShowClockAnimation restore, so it must
	/// run first. It also clears ClockIndex, so the manager calls SetClockIndex after it.
	/// </summary>
	public void Init() {
	    FirstUISpriteName = ClockRoot.GetComponent<UISprite>().spriteName;
	    FirstLightSPName = ClockLight.GetComponent<UISprite>().spriteName;
	    ClockRootAni = ClockRoot.GetComponent<UISpriteAnimationPlus>();
	    ClockLightAni = ClockLight.GetComponent<UISpriteAnimationPlus>();
	    ObjAlpha = this.GetComponent<TweenAlpha>();
	    HintAlpha = ClockHint.GetComponent<TweenAlpha>();
	    ClockRoot.SetActive(false);
	    OriginalScale = ClockRoot.transform.localScale;
	    ClockHint.SetActive(false);
	    ClockLight.SetActive(false);
	    bClick = false;
	    ClockIndex = G10_FeverBase.SHOW_LINE._UNSET;
	}

    public void BeClick() {
        if (bClick) {
            Debug.Log("Clock Be reutnr!!", Debug.PrintLevel.all);
            return;
        }
        bClick = true;
        // The click is forwarded only while the manager has no pick; otherwise the face still
        // keeps bClick true. The shortened hint duration is set back to 1 in ShowClockAnimation.
        if (null != G10_FeverClock.GetInstance() && !G10_FeverClock.GetInstance().GetPlayerSelected())
        {
            HintAlpha.duration = 0.1f;
            G10_FeverClock.GetInstance().SomeButtonHit();
        }
        else {
            Debug.Log("A.R.S BeClick G10_FeverClock is null!!", Debug.PrintLevel.all);
        }
    }

    public void ShowClockAnimation() {
        this.gameObject.SetActive(true);
        ClockRoot.SetActive(true);
		ClockHint.SetActive(false);

		HintAlpha.duration = 1f;
		HintAlpha.enabled = false;

        if (null != ClockRootAni) {
            ClockRoot.GetComponent<UISprite>().spriteName = FirstUISpriteName;
            ClockRootAni.Reset();
            ClockRootAni.enabled = true;
        }

        ClockLight.SetActive(true);
        if (null != ClockLightAni) {
            ClockLight.GetComponent<UISprite>().spriteName = FirstLightSPName;
            ClockLightAni.Reset();
            ClockLightAni.enabled = true;
        }

    }

    public bool bGetBeClick() {
        return bClick;
    }

    public void CloseButtonHit() {
        bClick = true;
    }

    public void SetClockIndex(G10_FeverBase.SHOW_LINE iIdex) {
        ClockIndex = iIdex;
    }

    public G10_FeverBase.SHOW_LINE GetclockIndex() {
        return ClockIndex;
    }

	/// <summary>
	/// 界面刚开启
	/// </summary>
    public void PlayInit() {
		// The collider stays off during the fade-in, so the face cannot be picked until
		// ClockFadeInNext turns it back on.
		BoxCollider bxEntity = this.gameObject.GetComponentInChildren<BoxCollider>();
		if (bxEntity != null ) {
			bxEntity.enabled = false;
		}

        this.gameObject.SetActive(true);
        ClockRoot.GetComponent<UISprite>().spriteName = sClockDefaultName;
        ClockRoot.SetActive(true);
        ClockRoot.GetComponent<UISprite>().alpha = 0;

        HintAlpha.Reset();

        ClockHint.GetComponent<UISprite>().alpha = 0;
        ClockHint.SetActive(false);
        ClockLight.SetActive(false);

        ObjAlpha.enabled = true;
        ObjAlpha.Reset();

        HintAlpha.enabled = false;
    }

    public void Reset() {
        bClick = false;
        ObjAlpha.Reset();
        ObjAlpha.style = UITweener.Style.Once;
        ObjAlpha.duration = 0.8f;

        HintAlpha.duration = 1.0f;
        HintAlpha.Reset();

        DisableAlpha();


        ClockRoot.GetComponent<UISprite>().spriteName = FirstUISpriteName;
        ClockLight.GetComponent<UISprite>().spriteName = FirstLightSPName;

        ClockRoot.transform.localScale = OriginalScale;

        ClockHint.GetComponent<UISprite>().alpha = 0;
        ClockHint.SetActive(false);
    }

    /// <summary>
    /// 当被停下来后闪烁下一个
    /// </summary>
    public void ClockFadeInNext() {
        if (bClick) {
            return;
        }
        this.gameObject.SetActive(true);
        ClockHint.SetActive(true);
	    TweenAlpha.Begin(ClockHint, 1f, 1f);
        HintAlpha.style = UITweener.Style.PingPong;
        HintAlpha.enabled = true;

		BoxCollider bxEntity = this.gameObject.GetComponentInChildren<BoxCollider>();
		if (bxEntity != null ) {
			bxEntity.enabled = true;
		}
    }

	public void DisableAlpha () {
		ObjAlpha.enabled = false;
		HintAlpha.enabled = false;
	}

    void Update()
    {
        if (bIsLightFinish() == true)
        {
            ClockLight.SetActive(false);
        }
    }

    public void ForceCloseClock()
    {
        ClockRoot.SetActive(false);
        ClockHint.SetActive(false);
        ClockLight.SetActive(false);
    }

    /// <summary>
    /// True only on the exact last frame index; for example, with 12 frames it is true when the
    /// current frame is 11.
    /// </summary>
    public bool bIsLightFinish() {
        bool retVal = false;

        if (ClockLightAni.GetNowFrame == ClockLightAni.frames - 1)
        {
            retVal = true;
        }

        return retVal;
    }
}
