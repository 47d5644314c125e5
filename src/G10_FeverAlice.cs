/*
 * Runs a bonus "Alice" show in which a jumping sprite moves toward negative x by one fixed step
 * per round, for six jumps, with a WILD overlay shown between jumps. G10_FeverAlice drives a
 * per-frame state machine from Update. AliceWild wraps the overlay's child sprites, their starting
 * positions and the blink timer. Each round goes Prepare, PrepareCheck, Ready and Jumping. It then
 * either plays the WILD entry and loop clips and blinks idly until SetAlicePrepare starts the next
 * round, or, after the last jump, resets everything and parks in Finish. Every move is a shift of
 * JumpLength along x, and Recover rebuilds positions for a given jump count.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Helper that finds the overlay's children under one root by name and keeps their starting local
/// positions. It can hide, shift, restore, preset and fade them, and it holds the WILD-clip and
/// eye-blink state that the state machine polls.
/// </summary>
class AliceWild
{
    private UISprite Alice;
    private UISprite AliceCloseEyes;
    private UISprite WildBG;
    private UISprite WildBGFrame;
    private UISpriteAnimationPlus WildShineLight;
    private GameObject WildWords;

    private GameObject GobjRoot;
    /// <summary>
    /// Local x distance of one shift; the owner passes its JumpLength here.
    /// </summary>
    private int iMoveLength;
    private Animation WildAni;
    /// <summary>
    /// True from PlayWildAni until GetIsWildInEnd sees the clip stopped.
    /// </summary>
    private bool bIsWildIn = false;
    public bool bEyesClose = false;
    /// <summary>
    /// Gate read by AliceEyesSwitch; while false the closed-eyes sprite is forced off.
    /// </summary>
    public bool bCanPlayEyes = false;
    /// <summary>
    /// Absolute time on the owner's Timer when the next blink change is due, not a duration.
    /// </summary>
    private float fCloseEyesTime = 0f;


    /// <summary>
    /// Captured in the constructor; ResetAllItemAxis restores these and PresetAllItemAxis offsets
    /// from them.
    /// </summary>
    private Vector3 OriAliceAxis;
    private Vector3 OriAliceEyeAxis;
    private Vector3 OriAliceBGAxis;
    private Vector3 OriAliceBGFAxis;
    private Vector3 OriAliceEffLightAxis;
    private Vector3 OriWildWordsAxis;


    /// <summary>
    /// Stays false when the constructor gets a null root and returns before any lookup, leaving
    /// every sprite reference null.
    /// </summary>
    private bool bIsIniSuccess = false;

    /// <summary>
    /// Each child is looked up by exact name; a missing name makes the chained access throw. Alice,
    /// closed eyes, shine light and WILD words start hidden, while background and frame stay
    /// active.
    /// </summary>
    public AliceWild(GameObject Gobj, int iMoveLen)
    {
        if (Gobj == null)
            return;

        bIsIniSuccess = true;
        GobjRoot = Gobj;
        Alice = (UISprite)Gobj.transform.FindChild("Sprite_Alice").gameObject.transform.GetComponent(typeof(UISprite));
        Alice.transform.gameObject.SetActive(false);
        OriAliceAxis = Alice.transform.localPosition;

        AliceCloseEyes = (UISprite)Gobj.transform.FindChild("Sprite_AliceEye").gameObject.transform.GetComponent(typeof(UISprite));
        AliceCloseEyes.transform.gameObject.SetActive(false);
        OriAliceEyeAxis = AliceCloseEyes.transform.localPosition;

        WildBG = (UISprite)Gobj.transform.FindChild("Sprite_BasePic").gameObject.transform.GetComponent(typeof(UISprite));
        OriAliceBGAxis = WildBG.transform.localPosition;

        WildBGFrame = (UISprite)Gobj.transform.FindChild("Sprite_BaseFrame").gameObject.transform.GetComponent(typeof(UISprite));
        OriAliceBGFAxis = WildBGFrame.transform.localPosition;

        WildShineLight = (UISpriteAnimationPlus)Gobj.transform.FindChild("Sprite_BaseEff").gameObject.transform.GetComponent(typeof(UISpriteAnimationPlus));
        WildShineLight.transform.gameObject.SetActive(false);
        OriAliceEffLightAxis = WildShineLight.transform.localPosition;
        WildWords = Gobj.transform.FindChild("WILD").gameObject;
        WildAni = WildWords.GetComponent<Animation>();
        WildWords.transform.gameObject.SetActive(false);
        OriWildWordsAxis = WildWords.transform.localPosition;

        iMoveLength = iMoveLen;
    }

    public void PlayShineLight()
    {
        // Rewinds before playing, so every call replays the shine animation from its reset state.
        WildShineLight.ResetSpriteAnim();
        WildShineLight.PlaySpriteAnim();
    }

    public void MoveBg()
    {
        // Only switches the position tweens on; their from and to must already be set by the
        // owner's SetNextTween or ResetUseTween.
        GobjRoot.transform.FindChild("Sprite_BasePic").GetComponent<TweenPosition>().enabled = true;
        GobjRoot.transform.FindChild("Sprite_BaseFrame").GetComponent<TweenPosition>().enabled = true;
    }

    public void ShowAlice(bool bIsShow)
    {
        Alice.transform.gameObject.SetActive(bIsShow);
        // The closed-eyes sprite is turned off whether showing or hiding; bEyesClose is left as it
        // was.
        AliceCloseEyes.transform.gameObject.SetActive(false);
        WildShineLight.transform.gameObject.SetActive(bIsShow);
        WildWords.transform.gameObject.SetActive(bIsShow);
    }

    public void ResetShow()
    {
        // Hides the overlay and shifts Alice, eyes, shine light and words one step toward negative
        // x from their current spot, so repeated calls add up: x 0 with step 168 becomes -168,
        // then -336 next round. Background and frame are not moved here; their tweens carry them.
        UnityEngine.Vector3 vecTmp = Alice.transform.localPosition;
        ShowAlice(false);
        Alice.transform.localPosition = new Vector3(Alice.transform.localPosition.x - iMoveLength, Alice.transform.localPosition.y, Alice.transform.localPosition.z);
        AliceCloseEyes.transform.localPosition = new Vector3(AliceCloseEyes.transform.localPosition.x - iMoveLength, AliceCloseEyes.transform.localPosition.y, AliceCloseEyes.transform.localPosition.z);
        WildShineLight.transform.localPosition = new Vector3(WildShineLight.transform.localPosition.x - iMoveLength, WildShineLight.transform.localPosition.y, WildShineLight.transform.localPosition.z);
        WildWords.transform.localPosition = new Vector3(WildWords.transform.localPosition.x - iMoveLength, WildWords.transform.localPosition.y, WildWords.transform.localPosition.z);
    }

    public void ResetAllItemAxis()
    {
        // Puts all six items back at their captured positions, makes background and frame fully
        // transparent, then hides the rest.
        Alice.transform.localPosition = OriAliceAxis;
        AliceCloseEyes.transform.localPosition = OriAliceEyeAxis;

        WildBG.transform.localPosition = OriAliceBGAxis;
        WildBGFrame.transform.localPosition = OriAliceBGFAxis;
        WildWords.transform.localPosition = OriWildWordsAxis;
        WildShineLight.transform.localPosition = OriAliceEffLightAxis;
        WildBG.GetComponent<UISprite>().alpha = 0f;
        WildBGFrame.GetComponent<UISprite>().alpha = 0f;
        ShowAlice(false);
    }

    public void PresetAllItemAxis(int iMoveTimes)
    {
        // Positions are absolute, from the captured values, not from the current spot: captured x
        // 40, step 168 and iMoveTimes 2 give x -296. Background and frame become transparent and
        // the overlay is hidden.
        Alice.transform.localPosition = new Vector3(OriAliceAxis.x - iMoveLength * iMoveTimes, OriAliceAxis.y, OriAliceAxis.z);
        AliceCloseEyes.transform.localPosition = new Vector3(OriAliceEyeAxis.x - iMoveLength * iMoveTimes, OriAliceEyeAxis.y, OriAliceEyeAxis.z);

        WildBG.transform.localPosition = new Vector3(OriAliceBGAxis.x - iMoveLength * iMoveTimes, OriAliceBGAxis.y, OriAliceBGAxis.z);
        WildBGFrame.transform.localPosition = new Vector3(OriAliceBGFAxis.x - iMoveLength * iMoveTimes, OriAliceBGFAxis.y, OriAliceBGFAxis.z);
        WildWords.transform.localPosition = new Vector3(OriWildWordsAxis.x - iMoveLength * iMoveTimes, OriWildWordsAxis.y, OriWildWordsAxis.z);
        WildShineLight.transform.localPosition = new Vector3(OriAliceEffLightAxis.x - iMoveLength * iMoveTimes, OriAliceEffLightAxis.y, OriAliceEffLightAxis.z);
        WildBG.GetComponent<UISprite>().alpha = 0f;
        WildBGFrame.GetComponent<UISprite>().alpha = 0f;
        ShowAlice(false);
    }

    public void WildBGFadeControll(bool bIsFadeIn)
    {
        // Fade in runs alpha 0 to 1, fade out 1 to 0; both tweens are reset and re-armed with the
        // same values so background and frame fade together.
        TweenAlpha TweenBG = WildBG.GetComponent<TweenAlpha>();
        TweenAlpha TweenBGF = WildBGFrame.GetComponent<TweenAlpha>();
        float fBegin = 0f, fEnd = 0f;

        if (bIsFadeIn)
        {
            fEnd = 1f;
        }
        else
        {
            fBegin = 1f;
        }

        TweenBG.Reset();
        TweenBG.from = fBegin;
        TweenBG.to = fEnd;
        TweenBG.style = UITweener.Style.Once;
        TweenBG.enabled = true;

        TweenBGF.Reset();
        TweenBGF.from = fBegin;
        TweenBGF.to = fEnd;
        TweenBGF.style = UITweener.Style.Once;
        TweenBGF.enabled = true;

    }

    /// <summary>
    /// 播放Wild文字動畫
    /// </summary>
    /// <param name="AniName"></param>
    /// <param name="bIsLoop"></param>
    public void PlayWildAni(string AniName, bool bIsLoop = false)
    {
        // Set before playing, so GetIsWildInEnd reports false until this clip stops.
        bIsWildIn = true;
        WildAni.Play(AniName);
        // A looping clip keeps playing, so GetIsWildInEnd keeps returning false while it runs.
        if (bIsLoop)
            WildAni.wrapMode = WrapMode.Loop;
        else
            WildAni.wrapMode = WrapMode.Once;
    }

    public bool GetIsWildInEnd()
    {
        // Returns true when no clip started by PlayWildAni is still running, including before any
        // clip was played; the flag clears the first time the clip is seen stopped.
        if (bIsWildIn && !WildAni.isPlaying)
        {
            bIsWildIn = false;
        }

        return !bIsWildIn;
    }

    public void SetEyesTime(float fCloseEyesTime)
    {
        // Takes an absolute timer value, such as now plus 1 or 2 seconds.
        this.fCloseEyesTime = fCloseEyesTime;
    }

    public float GetEyesTime()
    {
        return fCloseEyesTime;
    }

    /// <summary>
    /// 控制Alice的眨眼開關
    /// </summary>
    /// <param name="bIsClose"></param>
    public void AliceEyesSwitch(bool bIsClose)
    {
        // A close request becomes an open one while blinking is disabled, so opening always works.
        if (!bCanPlayEyes)
            bIsClose = false;

        bEyesClose = bIsClose;
        AliceCloseEyes.transform.gameObject.SetActiveRecursively(bIsClose);
    }
}
/// <summary>
/// Component driving the show; AlicePrepare, AliceJump, AliceWildBase and WildAniNames must be
/// assigned, and the step size comes from JumpLength.
/// </summary>
public class G10_FeverAlice : G10_FeverBase
{
    /// <summary>
    /// Values run up one by one from the first; anything else reaches the default branch and is
    /// logged.
    /// </summary>
    public enum AliceStatus
    {
        _Prepare = 0xFC00,
        _PrepareCheck,
        _Ready,
        _Jumping,
        _Stop,
        _Wild,
        _WildWaitTime,
        _Finish,
    }

    /// <summary>
    /// Indexes into WildAniNames: 0 is the entry clip, 1 the loop clip, so the array needs at least
    /// two names.
    /// </summary>
    public enum EnAliceWild
    {
        _WildIn = 0,
        _WildLoop,
    }

    /// <summary>
    /// Jump count at which AliceProcessFinish starts reporting true; the jump after it fades out
    /// and ends the show.
    /// </summary>
    private const int iMaxJumpCnt = 5;

    public GameObject AlicePrepare;
    public GameObject AliceJump;
    public GameObject AliceWildBase;
    public string[] WildAniNames;

    private AliceWild WildController;

    private UISpriteAnimationPlus AliceAni;
    private UISpriteAnimationPlus PrepareAni;


    /// <summary>
    /// Captured in Awake; preset and reset compute from them, and the jump depth uses the wild
    /// base's z.
    /// </summary>
    private Vector3 oriAliceAniAxis;
    private Vector3 oriPrepareAniAxis;
    private Vector3 oriWildBaseAxis;


    /// <summary>
    /// Starts at _Ready, so an active object begins a jump on its first Update.
    /// </summary>
    private AliceStatus nowStatus = AliceStatus._Ready;
    private AliceStatus nextStatus = AliceStatus._Ready;

    /// <summary>
    /// Incremented once per AlicePlayJump; cleared in the finish branch or set by Recover.
    /// </summary>
    private int iNowJumpCnt = 0;

    /// <summary>
    /// Set by AlicePlayJump on the jump past the maximum; sends _Jumping to the reset branch.
    /// </summary>
    private bool bIsFinish = false;
    /// <summary>
    /// Returned by AliceProcessFinish; set while a jump is polled once the count has reached the
    /// maximum, cleared in the finish branch.
    /// </summary>
    private bool bIsShowFinish = false;

    private bool bIsSaveAxs = false;

    private float fWaitTime = 5f;

    /// <summary>
    /// Clock for blink scheduling; only its GetTime values are compared.
    /// </summary>
    private Timer SysTime;

    void Awake()
    {
        // Both animations live under a child named "Alice_ani". The helper is built with the step
        // size, and starting positions are captured before anything moves.
        AliceAni = AliceJump.transform.FindChild("Alice_ani").transform.GetComponent<UISpriteAnimationPlus>();
        PrepareAni = AlicePrepare.transform.FindChild("Alice_ani").transform.GetComponent<UISpriteAnimationPlus>();

        WildController = new AliceWild(AliceWildBase, JumpLength);

        oriAliceAniAxis = AliceAni.transform.localPosition;
        oriPrepareAniAxis = PrepareAni.transform.localPosition;
        oriWildBaseAxis = AliceWildBase.transform.localPosition;
        SysTime = new Timer();
    }

    /// <summary>
    /// 初始狀態
    /// </summary>
    public void Init()
    {
        // Each Init moves the wild base one more step toward negative x and sets its y to 0.
        SyncWildAxis();

        AliceAni.Reset();
        AliceAni.enabled = false;
        AlicePrepare.SetActive(true);
        AliceWildBase.SetActive(true);
        AliceJump.SetActive(false);
        WildController.ShowAlice(false);
        // _Ready makes the next Update jump directly, skipping the prepare animation.
        nowStatus = AliceStatus._Ready;
        bIsSaveAxs = true;
    }



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        AliceProcess();
    }

    /// <summary>
    /// Alice 演出流程
    /// </summary>
    private void AliceProcess()
    {
        // One step of the show per frame; waiting states poll animation frames or the timer and
        // advance only when their condition holds.
        switch (nowStatus)
        {
            case AliceStatus._Prepare:
                WildController.bCanPlayEyes = false;
                WildController.ResetShow();
                // The background and frame tweens are rebased to continue one step beyond where
                // they last ended; bIsJumpFinish enables them during the jump.
                SetNextTween(AliceWildBase.transform.FindChild("Sprite_BasePic").gameObject);
                SetNextTween(AliceWildBase.transform.FindChild("Sprite_BaseFrame").gameObject);
                MoveToNextPoint();
                gameObject.SetActive(true);
                AliceJump.SetActive(false);
                AlicePrepare.transform.gameObject.SetActive(true);
                // During the jump both animations get a z 10 below the wild base's; _Jumping
                // restores their captured z afterwards.
                PrepareAni.transform.localPosition = new Vector3(PrepareAni.transform.localPosition.x,
                    PrepareAni.transform.localPosition.y, oriWildBaseAxis.z - 10);

                AliceAni.transform.localPosition = new Vector3(AliceAni.transform.localPosition.x,
                       AliceAni.transform.localPosition.y, oriWildBaseAxis.z - 10);

                // Once the maximum count is reached, the prepare animation is not restarted, so
                // _PrepareCheck depends on the frame it was left on.
                if (iNowJumpCnt < iMaxJumpCnt)
                {
                    PrepareAni.Reset();
                    PrepareAni.enabled = true;
                }

                nowStatus = AliceStatus._PrepareCheck;
                break;
            case AliceStatus._PrepareCheck:
                // Waits for the prepare animation's last frame, then swaps to the jump object with
                // its animation rewound and paused; AlicePlayJump enables it next.
                if (bIsPrepareFinish())
                {
                    AlicePrepare.transform.gameObject.SetActive(false);
                    AliceJump.SetActive(true);
                    AliceAni.ResetSpriteAnim();
                    AliceAni.PauseSpriteAnim();
                    nowStatus = AliceStatus._Ready;
                }
                break;
            case AliceStatus._Ready:
                AlicePrepare.SetActive(false);
                WildController.ShowAlice(false);
                AlicePlayJump();
                nowStatus = AliceStatus._Jumping;
                break;
            case AliceStatus._Jumping:
                if (bIsJumpFinish())
                {
                    // Integer Random.Range excludes the upper bound, so the first blink is due 1
                    // or 2 seconds later.
                    WildController.SetEyesTime(SysTime.GetTime() + Random.Range(1, 3));
                    PrepareAni.transform.localPosition = new Vector3(PrepareAni.transform.localPosition.x,
                        PrepareAni.transform.localPosition.y, oriPrepareAniAxis.z);
                    AliceAni.transform.localPosition = new Vector3(AliceAni.transform.localPosition.x,
                        AliceAni.transform.localPosition.y, oriAliceAniAxis.z);
                    // Normal round: shows the overlay and plays the entry clip once, then waits in
                    // _Stop for it to end.
                    if (!bIsFinish)
                    {
                        WildController.bCanPlayEyes = true;
                        AliceWildBase.SetActive(true);
                        AliceJump.SetActive(false);
                        WildController.ShowAlice(true);
                        WildController.PlayWildAni(WildAniNames[(int)EnAliceWild._WildIn], false);
                        nowStatus = AliceStatus._Stop;
                    }
                    else
                    {
                        // Final round: rewinds both animations, restores positions and tweens,
                        // deactivates this object so Update stops, and clears counters and flags
                        // for the next show.
                        WildController.bCanPlayEyes = false;
                        AliceAni.Reset();
                        PrepareAni.Reset();
                        ResetAllItemAxis();
                        gameObject.SetActive(false);
                        bIsShowFinish = false;
                        bIsFinish = false;
                        iNowJumpCnt = 0;
                        nowStatus = AliceStatus._Finish;
                    }
                }
                break;
            case AliceStatus._Stop:
                // When the entry clip ends, the loop clip starts and keeps running through the
                // waiting state.
                if (WildController.GetIsWildInEnd())
                {
                    WildController.PlayWildAni(WildAniNames[(int)EnAliceWild._WildLoop], true);

                    nowStatus = AliceStatus._Wild;
                }
                break;
            case AliceStatus._Wild:
                // Passes straight on; nextStatus is what DoWaitTime would apply after its wait.
                nowStatus = AliceStatus._WildWaitTime;
                nextStatus = AliceStatus._Prepare;
                break;
            case AliceStatus._WildWaitTime:
                // Stays here until SetAlicePrepare sets _Prepare. Open eyes close when the due
                // time passes and stay closed 0.15 or 0.3 seconds; then they open and the next
                // blink is 1 or 2 seconds away.
                if (!WildController.bEyesClose)
                {
                    if (WildController.bCanPlayEyes && SysTime.GetTime() > WildController.GetEyesTime())
                    {
                        WildController.AliceEyesSwitch(true);
                        WildController.SetEyesTime(SysTime.GetTime() + Random.Range(1, 3) * 0.15f);
                    }
                }
                else
                {
                    if (WildController.bCanPlayEyes && SysTime.GetTime() > WildController.GetEyesTime())
                    {
                        WildController.AliceEyesSwitch(false);
                        WildController.SetEyesTime(SysTime.GetTime() + Random.Range(1, 3));
                    }
                }
                break;
            case AliceStatus._Finish:
                break;
            default:
                Debug.LogError("Alice Unknow Status:[" + nowStatus + "]");
                break;
        }
    }

    /// <summary>
    /// 播放跳版動畫
    /// </summary>
    private void AlicePlayJump()
    {
        // Puts both animations at jump depth, then counts this jump before deciding on fades.
        PrepareAni.transform.localPosition = new Vector3(PrepareAni.transform.localPosition.x,
        PrepareAni.transform.localPosition.y, oriWildBaseAxis.z - 10);
        AliceAni.transform.localPosition = new Vector3(AliceAni.transform.localPosition.x,
               AliceAni.transform.localPosition.y, oriWildBaseAxis.z - 10);
        iNowJumpCnt++;

        // Turned off so an earlier fade does not keep running; it is re-armed only on the first
        // jump and on the jump past the maximum.
        AliceAni.GetComponent<TweenAlpha>().enabled = false;
        AliceAni.enabled = true;
        Debug.Log("K.T.M  ==  Alice Jump Cnt:[" + iNowJumpCnt + "]", Debug.PrintLevel.all);
        // First jump: Alice and the wild background fade in over one second.
        if (iNowJumpCnt == 1)
        {
            TweenAlpha TA = AliceAni.GetComponent<TweenAlpha>();
            TA.Reset();
            TA.from = 0.0f;
            TA.to = 1.0f;
            TA.style = UITweener.Style.Once;
            TA.duration = 1.0f;
            TA.enabled = true;

            AliceJump.SetActive(true);
            AliceAni.GetComponent<TweenAlpha>().enabled = true;

            WildController.WildBGFadeControll(true);
        }

        // Count 6 with a maximum of 5: Alice and the background fade out over one second, and
        // bIsFinish sends _Jumping to the reset branch.
        if (iNowJumpCnt > iMaxJumpCnt)
        {
            TweenAlpha TA = AliceAni.GetComponent<TweenAlpha>();
            TA.Reset();
            TA.from = 1.0f;
            TA.to = 0.0f;
            TA.style = UITweener.Style.Once;
            TA.duration = 1.0f;
            TA.enabled = true;

            WildController.WildBGFadeControll(false);
            bIsFinish = true;
        }
    }



    public void SetAlicePrepare()
    {
        // Starts the next round; the waiting state leaves only through this.
        nowStatus = AliceStatus._Prepare;
    }

    /// <summary>
    /// 贈圖是否跳版完成
    /// </summary>
    /// <returns></returns>
    public bool bIsJumpFinish()
    {
        // Polled each frame in _Jumping and true on the jump animation's last frame. The local
        // bIsFinish shadows the field. While frame 1 shows, the background tweens are enabled, so
        // the background slides along with the jump.
        bool bIsFinish = false;
        if (AliceAni.GetNowFrame == (AliceAni.frames - 1))
        {
            bIsFinish = true;
        }

        if (AliceAni.GetNowFrame == 1)
            WildController.MoveBg();

        // From the fifth jump on, AliceProcessFinish reports true.
        if (iNowJumpCnt >= iMaxJumpCnt)
        {
            bIsShowFinish = true;
        }

        return bIsFinish;
    }

    /// <summary>
    /// 如果断线，Alice 流程还原
    /// </summary>
    /// <param name="iJumpCount"></param>
    public void Recover(int iJumpCount)
    {
        // Count 1 maps to 0 recovered jumps and falls back to Init with a cleared counter.
        // Otherwise items are placed as if count minus 1 jumps were done, and overlay items sit
        // one step inside the wild base. Background tweens are rebuilt to end where they are, and
        // the state becomes _Stop; with no clip running, the loop clip starts on the next Update.
        // Count 3 with step 168 shifts by 336 and sets the counter to 3.
        int iRecoverJumpCnt = iJumpCount - 1;

        if (iRecoverJumpCnt == 0)
        {
            iNowJumpCnt = 0;
            Init();
        }
        else
        {
            PresetAllItemAxis(iRecoverJumpCnt);
            AliceWildBase.SetActive(true);
            AliceJump.SetActive(false);
            WildController.PresetAllItemAxis(1);
            ResetUseTween(AliceWildBase.transform.FindChild("Sprite_BasePic").gameObject);
            ResetUseTween(AliceWildBase.transform.FindChild("Sprite_BaseFrame").gameObject);
            WildController.bCanPlayEyes = true;
            WildController.ShowAlice(true);
            nowStatus = AliceStatus._Stop;
            iNowJumpCnt = iJumpCount;
        }
        Debug.Log(" #### SetAlicePreparePos Alice jump Times =" + iJumpCount, Debug.PrintLevel.all);
    }

    /// <summary>
    /// 贈圖 Prepare 是否完成
    /// </summary>
    /// <returns></returns>
    private bool bIsPrepareFinish()
    {
        bool bIsFinish = false;

        // True only while the prepare animation shows its last frame.
        if (PrepareAni.GetNowFrame == (PrepareAni.frames - 1))
        {
            bIsFinish = true;
        }

        return bIsFinish;
    }


    private void SyncWildAxis()
    {
        // The wild base moves one step toward negative x; its y is set to 0 and z kept.
        Vector3 vecNowAxis = new Vector3(AliceWildBase.transform.localPosition.x - JumpLength, 0, AliceWildBase.transform.localPosition.z);
        AliceWildBase.transform.localPosition = vecNowAxis;

    }

    private void MoveToNextPoint()
    {
        // PrepareAni takes AliceAni's full position, so both end one step past AliceAni's previous
        // spot.
        Vector3 vecNextAxis = new Vector3(AliceAni.transform.localPosition.x - JumpLength, AliceAni.transform.localPosition.y, AliceAni.transform.localPosition.z);
        AliceAni.transform.localPosition = vecNextAxis;
        PrepareAni.transform.localPosition = vecNextAxis;
    }

    /// <summary>
    /// 等待時間
    /// </summary>
    /// <param name="fWaitTime"></param>
    /// <returns></returns>
    IEnumerator DoWaitTime(float fWaitTime)
    {
        // Applies nextStatus after the given seconds; it runs only when started as a coroutine.
        yield return new WaitForSeconds(fWaitTime);
        nowStatus = nextStatus;
    }

    /// <summary>
    /// 設定 Prep 結束移動時，Wild 結束軸的移動鏈
    /// </summary>
    /// <param name="ResetObj"></param>
    private void SetNextTween(GameObject ResetObj)
    {
        // The new tween starts at the old end and ends one step further toward negative x, keeping
        // the old duration, so rounds chain: old to.x -168 gives from -168, to -336. It is not
        // enabled here.
        TweenPosition TP;
        Vector3 vecStartAxis;
        Vector3 vecEndAxis;

        float fDuration = 0f;

        TP = ResetObj.GetComponent<TweenPosition>();
        TP.Reset();

        Debug.Log("K.T.M  ==  SetNextTween Jump Length:[" + JumpLength + "]", Debug.PrintLevel.all);
        vecStartAxis = new Vector3(TP.to.x, TP.to.y, TP.to.z);
        vecEndAxis = new Vector3(vecStartAxis.x - JumpLength, vecStartAxis.y, vecStartAxis.z);
        Debug.Log("K.T.M  ==  SetNextTween NextAxis:[" + vecEndAxis + "]", Debug.PrintLevel.all);

        fDuration = TP.duration;

        TP = ResetObj.GetComponent<TweenPosition>();
        ResetObj.GetComponent<TweenPosition>().from = vecStartAxis;
        ResetObj.GetComponent<TweenPosition>().to = vecEndAxis;
        ResetObj.GetComponent<TweenPosition>().duration = fDuration;
    }

    /// <summary>
    /// 給臨時重畫調整用
    /// </summary>
    /// <param name="ResetObj"></param>
    private void SetFrameTweenPos(GameObject ResetObj, int iMoveTimes)
    {
        TweenPosition TP;
        Vector3 vecTPStartAxis;
        Vector3 vecTPEndAxis;

        float fDuration = 0f;

        TP = ResetObj.GetComponent<TweenPosition>();
        TP.Reset();

        Debug.Log(" ==  SetFrameTweenPos Jump Length:[" + JumpLength + "]", Debug.PrintLevel.all);
        vecTPStartAxis = new Vector3(TP.from.x - (JumpLength * iMoveTimes), TP.to.y, TP.to.z);
        vecTPEndAxis = new Vector3(TP.to.x - (JumpLength * (iMoveTimes + 1)), TP.to.y, TP.to.z);
        Debug.Log("  ==  SetFrameTweenPos NextAxis:[" + vecTPEndAxis + "]", Debug.PrintLevel.all);
    }

    /// <summary>
    /// 重設特定位子物件 Tween 使用狀態
    /// </summary>
    /// <param name="ResetObj"></param>
    private void ResetUseTween(GameObject ResetObj)
    {
        // Rebuilds the tween to end at the object's current position and start one step toward
        // positive x, then disables it: x -336 gives from -168, to -336.
        TweenPosition TP;
        Vector3 vecStartAxis;
        Vector3 vecEndAxis;

        vecEndAxis = ResetObj.transform.localPosition;
        vecStartAxis = new Vector3(vecEndAxis.x + JumpLength, vecEndAxis.y, vecEndAxis.z);
        TP = ResetObj.GetComponent<TweenPosition>();
        TP.Reset();
        TP.from = vecStartAxis;
        TP.to = vecEndAxis;

        TP.enabled = false;
    }


    /// <summary>
    /// 讓跳版跳到關卡3大格
    /// </summary>
    public void AlictJumpOnStage()
    {
        // Activates the jump object and all its children.
        AliceJump.SetActiveRecursively(true);
    }

    /// <summary>
    /// Alice 流程是否結束
    /// </summary>
    /// <returns></returns>
    public bool AliceProcessFinish()
    {
        // True from the fifth jump's polling until the final round resets it.
        return bIsShowFinish;
    }


    /// <summary>
    /// 設定所有物件軸向
    /// </summary>
    /// <param name="iJumpTimes"></param>
    public void PresetAllItemAxis(int iJumpTimes)
    {
        // Absolute from the Awake positions: step 168 and iJumpTimes 2 put each item 336 toward
        // negative x. Alpha 1 makes a faded Alice visible again.
        AliceAni.transform.localPosition = new Vector3(oriAliceAniAxis.x - (JumpLength * iJumpTimes), oriAliceAniAxis.y, oriAliceAniAxis.z);
        AliceAni.GetComponent<UISprite>().alpha = 1;

        PrepareAni.transform.localPosition = new Vector3(oriPrepareAniAxis.x - (JumpLength * iJumpTimes), oriPrepareAniAxis.y, oriPrepareAniAxis.z);
        AliceWildBase.transform.localPosition = new Vector3(oriWildBaseAxis.x - (JumpLength * iJumpTimes), oriWildBaseAxis.y, oriWildBaseAxis.z);
    }


    /// <summary>
    /// 回復所有物件軸向
    /// </summary>
    public void ResetAllItemAxis()
    {
        // Restores the Awake positions, full Alice alpha and the overlay's own positions, then
        // rebases the background tweens on the restored spots.
        AliceAni.transform.localPosition = oriAliceAniAxis;
        AliceAni.GetComponent<UISprite>().alpha = 1;

        PrepareAni.transform.localPosition = oriPrepareAniAxis;
        AliceWildBase.transform.localPosition = oriWildBaseAxis;
        WildController.ResetAllItemAxis();
        ResetUseTween(AliceWildBase.transform.FindChild("Sprite_BasePic").gameObject);
        ResetUseTween(AliceWildBase.transform.FindChild("Sprite_BaseFrame").gameObject);
    }
}
