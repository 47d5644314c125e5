/*
 * Runs the clock-pick round of the fever feature. Three clickable clock faces appear, the player
 * taps one, and the chosen face plays its open animation. The two other faces are swapped for
 * result faces that show their numbers. Each FI face reports its click through the static
 * Instance, and SomeButtonHit records the picked line. Outside code then calls
 * SetPlayerSelectNumber, which starts the Update-driven state machine, and IsPlayFinish turns true
 * again once the wait timer passes 1.0. MoveNumberTo and CloseMoveNum handle the number
 * afterwards, ResetAll clears one pick, and ClockFaceIn counts rounds, marking the module finished
 * once the limit of four is passed.
 */
using UnityEngine;
using DG.Tweening;

public class G10_FeverClock : G10_FeverBase {
    /// <summary>
    /// Show sequence steps, advanced once per frame by UpdateNowProccess: IDLE goes to SHOW_OPEN,
    /// SHOW_OPEN to SHOW_HIT, SHOW_HIT to WAIT_SHOW, and WAIT_SHOW back to IDLE when the timer
    /// passes 1.0.
    /// </summary>
    private enum CLOCK_STATUS {
        IDLE = 0,
        SHOW_OPEN,
        SHOW_HIT,
        WAIT_SHOW,
    }
    /// <summary>
    /// The three ClockFace fields hold G10_FeverClock_FI components, the clickable faces that Init
    /// tags _UP, _CENTER and _BOTTOM. The three ClockFaceOut fields hold G10_FeverClock_FO result
    /// faces, which are shown in place of the faces that were not picked.
    /// </summary>
    public GameObject ClockFaceUp; // 上時鐘畫面
    public GameObject ClockFaceCenter; // 中時鐘畫面
    public GameObject ClockFaceBottom; // 下時鐘畫面
    public GameObject ClockFaceOutUp; // 上時鐘畫面
    public GameObject ClockFaceOutCenter; // 中時鐘畫面
    public GameObject ClockFaceOutBottom; // 下時鐘畫面
    /// <summary>
    /// Parent of the NB1, NB2 and NB3 children looked up in Init; PlayNumber places one of them
    /// over the picked clock each round.
    /// </summary>
    public GameObject Number; // 數字部分
    public GameObject HintBar; // 提示選一個的文字

    private UILabel ShowHintWord; // 提示選一個的文字

    // 時鐘數字
    private GameObject Num1;
    private GameObject Num2;
    private GameObject Num3;
    private Animation Num1Ani;
    private Animation Num2Ani;
    private Animation Num3Ani;

    /// <summary>
    /// Set by SomeButtonHit or CloseAllBtnHit. While it is true, SomeButtonHit returns early and FI
    /// faces stop forwarding clicks. Only ResetAll clears it.
    /// </summary>
    private bool bPlayerSelected = false; // 玩家已選時脈
    /// <summary>
    /// Expected to be 1 to 3, the index PlayNumber uses to pick NB1 to NB3.
    /// </summary>
    private int iPlayerSelectNum = 0; // 玩家選的時脈上的數字

    /// <summary>
    /// Counts ClockFaceIn calls: rounds 1 through iClockOnStageMaxCnt show the clocks, and the next
    /// call sets bIsFinish instead.
    /// </summary>
    private int iClockOnStageCnt = 0; // 關卡計數
    private int iClockOnStageMaxCnt = 4; // 關卡上限
    private bool bIsFinish = false; // 時鐘模組是否已完成

    /// <summary>
    /// Line of the face the player picked. It stays _UNSET until SomeButtonHit finds a clicked
    /// face, and SetPlayerSelectNumber does not start the show while it is _UNSET.
    /// </summary>
    private G10_FeverBase.SHOW_LINE LastSelect = G10_FeverBase.SHOW_LINE._UNSET;
    /// <summary>
    /// These are filled by PlayNumber and ShowNumber during SHOW_HIT, and MoveNumberTo reads both,
    /// so it needs the show to have reached that step.
    /// </summary>
    private GameObject LastSelectNum = null; // 上次select到的時鐘上面的數字(隨機)
    private GameObject LastSelectClock = null; // 上次select到的時鐘(固定)
    private Animation LastSelectAni = null; // 上次select到的時鐘動畫(數字)

    /// <summary>
    /// Gate for Update: the state machine only advances while this is true, and IsPlayFinish
    /// reports its inverse.
    /// </summary>
    private bool bStartShow = false; // 是否開始進入停住動畫
    private CLOCK_STATUS nowProccess = CLOCK_STATUS.IDLE; // 時鐘展現狀態
    /// <summary>
    /// Restarted in SetPlayerSelectNumber and again in SHOW_HIT, so the wait in WAIT_SHOW counts
    /// from when the number is placed.
    /// </summary>
    private Timer clockShowTimer = new Timer();

    /// <summary>
    /// Singleton handle that FI faces use to report clicks; the last Awake, or the Init fallback,
    /// sets it.
    /// </summary>
    public static G10_FeverClock Instance = null;

    private void Awake()
    {
        Instance = this;
        // A freshly awoken object starts with the round counter at 0, before round 1.
        iClockOnStageCnt = 0;
        bStartShow = false;
    }

    public bool IsPlayFinish
    {
        get {
            // Also true before any pick, since bStartShow starts false.
            return !bStartShow;
        }
    }

    /// <summary>
    /// Must run before the other methods. It caches the NB children and their Animation components,
    /// initialises each face, and tags each FI with its SHOW_LINE so SomeButtonHit can read back
    /// which line was clicked.
    /// </summary>
    public void Init(bool bIsPlay = false)
    {
        ShowHintWord = HintBar.transform.FindChild("Words").GetComponent<UILabel>();
        MultLang.SetLabel(ShowHintWord, MultLangSet._Meet_Alice, 30);
        HintBar.SetActive(false);

        Num1 = Number.transform.FindChild("NB1").gameObject;
        Num1Ani = Num1.GetComponent<Animation>();
        Num1.SetActive(false);

        Num2 = Number.transform.FindChild("NB2").gameObject;
        Num2Ani = Num2.GetComponent<Animation>();
        Num2.SetActive(false);

        Num3 = Number.transform.FindChild("NB3").gameObject;
        Num3Ani = Num3.GetComponent<Animation>();
        Num3.SetActive(false);

        // FI Init sets its ClockIndex to _UNSET, so SetClockIndex has to come after it.
        ClockFaceUp.GetComponent<G10_FeverClock_FI>().Init();
        ClockFaceUp.GetComponent<G10_FeverClock_FI>().SetClockIndex(SHOW_LINE._UP);
        ClockFaceUp.SetActive(false);

        ClockFaceCenter.GetComponent<G10_FeverClock_FI>().Init();
        ClockFaceCenter.GetComponent<G10_FeverClock_FI>().SetClockIndex(SHOW_LINE._CENTER);
        ClockFaceCenter.SetActive(false);

        ClockFaceBottom.GetComponent<G10_FeverClock_FI>().Init();
        ClockFaceBottom.GetComponent<G10_FeverClock_FI>().SetClockIndex(SHOW_LINE._BOTTOM);
        ClockFaceBottom.SetActive(false);

        ClockFaceOutUp.GetComponent<G10_FeverClock_FO>().Init();
        ClockFaceOutUp.SetActive(false);

        ClockFaceOutCenter.GetComponent<G10_FeverClock_FO>().Init();
        ClockFaceOutCenter.SetActive(false);

        ClockFaceOutBottom.GetComponent<G10_FeverClock_FO>().Init();
        ClockFaceOutBottom.SetActive(false);

        bStartShow = false;

        // With bIsPlay the first round starts at once and counts as round 1.
        if (bIsPlay)
        {
            ClockFaceIn();
        }

        // Calling Awake here registers the singleton, and it also sets iClockOnStageCnt to 0 and
        // bStartShow to false.
        if (Instance == null)
        {
            Awake();
        }
    }

    void Start()
    {
    }

    void Update() {
        if (bStartShow) {
            UpdateNowProccess();
        }
    }

    /// <summary>
    /// Each state does its work in one frame and moves on. The open animation runs on the frame
    /// after the show starts, and the hit step on the frame after that.
    /// </summary>
    private void UpdateNowProccess()
    {
        switch (nowProccess)
        {
            case CLOCK_STATUS.IDLE:
                nowProccess = CLOCK_STATUS.SHOW_OPEN;
                break;
            case CLOCK_STATUS.SHOW_OPEN:
                ShowClockOpenAnimation(LastSelect);
                nowProccess = CLOCK_STATUS.SHOW_HIT;
                break;
            case CLOCK_STATUS.SHOW_HIT:
                 // Order matters. ShowClockHit swaps the unpicked faces for result faces,
                 // CloseAllBtnHit locks every face against further clicks, then ShowNumber places
                 // the number over the picked face.
                 ShowClockHit(LastSelect);
                 CloseAllBtnHit();
                 ShowNumber(LastSelect, iPlayerSelectNum);
                 clockShowTimer.Reset();
                 nowProccess = CLOCK_STATUS.WAIT_SHOW;
                break;
            case CLOCK_STATUS.WAIT_SHOW:
                // Ending here lets IsPlayFinish return true and leaves the state at IDLE for the
                // next pick.
                if (clockShowTimer.IsAbove(1.0f, true))
                {
                    bStartShow = false;
                    nowProccess = CLOCK_STATUS.IDLE;
                }
                break;
            default:
                Debug.LogError("Marlo Clock Update Proccess wroung kind");
                break;
        }
    }
    /// <summary>
    /// 外部取得時鐘實例
    /// </summary>
    /// <returns></returns>
    public static G10_FeverClock GetInstance() {
        return Instance;
    }

    /// <summary>
    /// 在選中的時鐘位置播放數字
    /// </summary>
    /// <param name="iNumIdx"></param>
    /// <param name="LastShowAxis"></param>
    private void PlayNumber(int iNumIdx, Vector3 LastShowAxis) {
        LastSelectNum = null;

        switch (iNumIdx)
        {
            case 1:
                (Num1.transform).localPosition = LastShowAxis;
                Num1.SetActive(true);
                Num1Ani.enabled = true;
                LastSelectNum = Num1;
                LastSelectAni = Num1Ani;
                break;
            case 2:
                (Num2.transform).localPosition = LastShowAxis;
                Num2.SetActive(true);
                Num2Ani.enabled = true;
                LastSelectNum = Num2;
                LastSelectAni = Num2Ani;
                break;
            case 3:
                (Num3.transform).localPosition = LastShowAxis;
                Num3.SetActive(true);
                Num3Ani.enabled = true;
                LastSelectNum = Num3;
                LastSelectAni = Num3Ani;
                break;
            default:
                Debug.LogError("A.R.S PlayNumber UnKnow WildCnt!!");
                break;
        }
    }

    /// <summary>
    /// Marks every FI face as clicked, so its BeClick returns early, and sets bPlayerSelected, so
    /// SomeButtonHit also ignores calls.
    /// </summary>
    public void CloseAllBtnHit() {
        bPlayerSelected = true;
        ClockFaceUp.GetComponent<G10_FeverClock_FI>().CloseButtonHit();
        ClockFaceCenter.GetComponent<G10_FeverClock_FI>().CloseButtonHit();
        ClockFaceBottom.GetComponent<G10_FeverClock_FI>().CloseButtonHit();
        HintBar.SetActive(false);
    }

    /// <summary>
    /// 某個時鐘被點擊
    /// </summary>
    public void SomeButtonHit() {
        if (bPlayerSelected)
        {
            Debug.Log(" Clock Already Hit ", Debug.PrintLevel.all);
            return;
        }

        Debug.Log("Rowan SomeButtonHit Be Hit!!", Debug.PrintLevel.all);

        // Set before the lookup, so even a failed lookup blocks later clicks until ResetAll.
        bPlayerSelected = true;

        G10_FeverGameNew.Instance.PlayAudio(G10_FeverGameNew.G10_FEAVER_SOUND._SOUND_CLOCK_HIT);

        HintBar.SetActive(false);

        G10_FeverBase.SHOW_LINE iRetStartLineNo = G10_FeverBase.SHOW_LINE._UNSET;

        if (iRetStartLineNo == G10_FeverBase.SHOW_LINE._UNSET && ClockFaceUp.GetComponent<G10_FeverClock_FI>().bGetBeClick())
        {
            iRetStartLineNo = ClockFaceUp.GetComponent<G10_FeverClock_FI>().GetclockIndex();
        }
        if (iRetStartLineNo == G10_FeverBase.SHOW_LINE._UNSET && ClockFaceCenter.GetComponent<G10_FeverClock_FI>().bGetBeClick())
        {
            iRetStartLineNo = ClockFaceCenter.GetComponent<G10_FeverClock_FI>().GetclockIndex();
        }
        if (iRetStartLineNo == G10_FeverBase.SHOW_LINE._UNSET && ClockFaceBottom.GetComponent<G10_FeverClock_FI>().bGetBeClick())
        {
            iRetStartLineNo = ClockFaceBottom.GetComponent<G10_FeverClock_FI>().GetclockIndex();
        }

        if (iRetStartLineNo == G10_FeverBase.SHOW_LINE._UNSET) {
            Debug.LogError("A.R.S SomeButtonHit No Any Button Be Hit!!");
        }
        else {
            LastSelect = iRetStartLineNo;
        }
    }

    /// <summary>
    /// 設定玩家選到的數字並開始展示
    /// </summary>
    public void SetPlayerSelectNumber(int iSelectNum, int[] iClockNum = null) {
        iPlayerSelectNum = iSelectNum;

        if (LastSelect != G10_FeverBase.SHOW_LINE._UNSET)
        {
            bStartShow = true;
            SetClockShowNum(iClockNum);
            clockShowTimer.Reset();
        }
    }

    /// <summary>
    /// Sets the round counter directly, so the next ClockFaceIn continues from there; for example,
    /// Recover(2) makes the next call round 3.
    /// </summary>
    public void Recover(int iStageCnt) {
        iClockOnStageCnt = iStageCnt;
    }
    /// <summary>
    /// 設定各時鐘顯示的數字
    /// </summary>
    private void  SetClockShowNum(int[] iClockNum) {
	    // A null array keeps whatever numbers the result faces showed before.
	    if (null != iClockNum) {
		    ClockFaceOutUp.GetComponent<G10_FeverClock_FO>().ChangeShowNumber(iClockNum[0]);
		    ClockFaceOutCenter.GetComponent<G10_FeverClock_FO>().ChangeShowNumber(iClockNum[1]);
		    ClockFaceOutBottom.GetComponent<G10_FeverClock_FO>().ChangeShowNumber(iClockNum[2]);
	    }
    }

    /// <summary>
    /// Plays the open animation on the picked face only; the other two keep their state until
    /// ShowClockHit.
    /// </summary>
    private void ShowClockOpenAnimation(G10_FeverBase.SHOW_LINE BeHitBtnIdx)
    {
        switch (BeHitBtnIdx)
        {
            case G10_FeverBase.SHOW_LINE._UP: // Up
                ClockFaceUp.GetComponent<G10_FeverClock_FI>().ShowClockAnimation();
                break;

            case G10_FeverBase.SHOW_LINE._CENTER: // center
                ClockFaceCenter.GetComponent<G10_FeverClock_FI>().ShowClockAnimation();
                break;

            case G10_FeverBase.SHOW_LINE._BOTTOM: // Bottom
                ClockFaceBottom.GetComponent<G10_FeverClock_FI>().ShowClockAnimation();
                break;

            default:
                Debug.LogError("Marlo. ShowClockOpenAnimation UnKnow SHOW_LINE!!");
                break;
        }
    }

    /// <summary>
    /// For the picked line, hides the two other clickable faces and activates the matching two
    /// result faces with their recolour; the picked face and its own result face are left alone.
    /// Example: _CENTER hides Up and Bottom and shows OutUp and OutBottom.
    /// </summary>
    private void ShowClockHit(G10_FeverBase.SHOW_LINE BeHitBtnIdx) {
        switch (BeHitBtnIdx)
        {
            case G10_FeverBase.SHOW_LINE._UP: // Up
                ClockFaceCenter.SetActive(false);
                ClockFaceBottom.SetActive(false);
                ClockFaceOutCenter.SetActive(true);
                ClockFaceOutCenter.GetComponent<G10_FeverClock_FO>().BeClick();
                ClockFaceOutBottom.SetActive(true);
                ClockFaceOutBottom.GetComponent<G10_FeverClock_FO>().BeClick();
                break;

            case G10_FeverBase.SHOW_LINE._CENTER: // center
                ClockFaceUp.SetActive(false);
                ClockFaceBottom.SetActive(false);
                ClockFaceOutUp.SetActive(true);
                ClockFaceOutUp.GetComponent<G10_FeverClock_FO>().BeClick();
                ClockFaceOutBottom.SetActive(true);
                ClockFaceOutBottom.GetComponent<G10_FeverClock_FO>().BeClick();
                break;

            case G10_FeverBase.SHOW_LINE._BOTTOM: // Bottom
                ClockFaceUp.SetActive(false);
                ClockFaceCenter.SetActive(false);
                ClockFaceOutUp.SetActive(true);
                ClockFaceOutUp.GetComponent<G10_FeverClock_FO>().BeClick();
                ClockFaceOutCenter.SetActive(true);
                ClockFaceOutCenter.GetComponent<G10_FeverClock_FO>().BeClick();
                break;

            default:
                Debug.LogError("A.R.S SomeButtonHit UnKnow Button Kind!!");
                break;
        }
    }

    /// <summary>
    /// Looks up the picked face, copies its local position, and hands it to PlayNumber with
    /// iWildCnt as the number index.
    /// </summary>
    private void ShowNumber(G10_FeverBase.SHOW_LINE ClockIdx, int iWildCnt) {
        Vector3 iRetAxis = new Vector3(0f, 0f, 0f);

        LastSelectClock = null;
        switch (ClockIdx)
        {
            case G10_FeverBase.SHOW_LINE._UP:
                LastSelectClock = ClockFaceUp;
                break;

            case G10_FeverBase.SHOW_LINE._CENTER:
                LastSelectClock = ClockFaceCenter;
                break;

            case G10_FeverBase.SHOW_LINE._BOTTOM:
                LastSelectClock = ClockFaceBottom;
                break;

            default:
                Debug.LogError("A.R.S ShowNumber UnKnow Button Kind!!");
                break;
        }

        iRetAxis = LastSelectClock.transform.localPosition;

        PlayNumber(iWildCnt, iRetAxis);
    }

    /// <summary>
    /// 時鐘出場，超過關卡上限則結束
    /// </summary>
    public void ClockFaceIn() {
        iClockOnStageCnt++;
        if (iClockOnStageCnt <= iClockOnStageMaxCnt) {

            G10_FeverGameNew.Instance.PlayAudio(G10_FeverGameNew.G10_FEAVER_SOUND._SOUND_CLOCK_APPEAR); // 時鐘出場音效

            HintBar.SetActive(true);
            this.gameObject.SetActive(true);

            ClockFaceUp.GetComponent<G10_FeverClock_FI>().PlayInit();
            ClockFaceUp.SetActive(true);

            ClockFaceCenter.GetComponent<G10_FeverClock_FI>().PlayInit();
            ClockFaceCenter.SetActive(true);

            ClockFaceBottom.GetComponent<G10_FeverClock_FI>().PlayInit();
            ClockFaceBottom.SetActive(true);

        }
        else {
            HintBar.SetActive(false);
            bIsFinish = true;
        }
    }
    /// <summary>
    /// 將選到的數字移到指定的線
    /// </summary>
    /// <param name="iStartLineNo">目標線</param>
    public void MoveNumberTo(G10_FeverBase.SHOW_LINE iStartLineNo) {
        Vector3 iStartAxis = Vector3.zero;

        TweenPosition PositionTween = LastSelectNum.GetComponent<TweenPosition>();
        TweenAlpha numTweenAlpha = LastSelectClock.GetComponent<TweenAlpha>();

        switch (iStartLineNo)
        {
            case G10_FeverBase.SHOW_LINE._UP:
                iStartAxis = ClockFaceOutUp.transform.localPosition;
                break;

            case G10_FeverBase.SHOW_LINE._CENTER:
                iStartAxis = ClockFaceOutCenter.transform.localPosition;
                break;

            case G10_FeverBase.SHOW_LINE._BOTTOM:
                iStartAxis = ClockFaceOutBottom.transform.localPosition;
                break;

            default:
                Debug.LogError("A.R.S MoveNumberTo UnKnow StartLineNo:[" + iStartLineNo + "]");
                break;
        }


        // 移動數字
        PositionTween.Reset();
        PositionTween.from = LastSelectNum.transform.localPosition;
        // z is taken from the number itself, so its depth does not change during the slide.
        PositionTween.to = new Vector3(iStartAxis.x, iStartAxis.y, LastSelectNum.transform.localPosition.z);
        PositionTween.duration = 0.9f;
        PositionTween.style = UITweener.Style.Once;
        PositionTween.enabled = true;

        // 選中時鐘淡出
        numTweenAlpha.Reset();
        numTweenAlpha.from = 1;
        numTweenAlpha.to = 0;
        numTweenAlpha.style = UITweener.Style.Once;
        numTweenAlpha.duration = 1.0f;
        numTweenAlpha.enabled = true;

        // 時鐘數字淡出
        ClockFaceOutBottom.GetComponent<G10_FeverClock_FO>().runNumberFadeOut();
        ClockFaceOutUp.GetComponent<G10_FeverClock_FO>().runNumberFadeOut();
        ClockFaceOutCenter.GetComponent<G10_FeverClock_FO>().runNumberFadeOut();
    }

    /// <summary>
    /// Hides the moved number if one was placed; the null check makes it harmless before any show.
    /// </summary>
    public void CloseMoveNum() {
        if (null != LastSelectNum)
            LastSelectNum.gameObject.SetActive(false);
    }

    /// <summary>
    /// 重置所有時鐘
    /// </summary>
    public void ResetAll() {
        // 還原選中時鐘的透明度設定
        if (null != LastSelectClock) {
            TweenAlpha CloseNumAlpha = LastSelectClock.GetComponent<TweenAlpha>();
            CloseNumAlpha.Reset();
            CloseNumAlpha.from = 0;
            CloseNumAlpha.to = 1;
            CloseNumAlpha.style = UITweener.Style.Once;
            CloseNumAlpha.duration = 1.0f;
            CloseNumAlpha.enabled = false;
        }

        // The round counter is kept here; GameReset is the variant that also zeroes it.
        bPlayerSelected = false;
        bIsFinish = false;
        bStartShow = false;

        ClockFaceUp.GetComponent<G10_FeverClock_FI>().Reset();
        ClockFaceCenter.GetComponent<G10_FeverClock_FI>().Reset();
        ClockFaceBottom.GetComponent<G10_FeverClock_FI>().Reset();

        ClockFaceOutUp.GetComponent<G10_FeverClock_FO>().Reset();
        ClockFaceOutCenter.GetComponent<G10_FeverClock_FO>().Reset();
        ClockFaceOutBottom.GetComponent<G10_FeverClock_FO>().Reset();
    }

    public bool GetPlayerSelected() {
        return bPlayerSelected;
    }

    /// <summary>
    /// 玩家選到的時鐘索引
    /// </summary>
    /// <returns>從 0 開始的索引</returns>
    public int GetPlayerSelectIndex() {
        int ret = ((int)LastSelect) - 1;
        return ret;
    }

    /// <summary>
    /// Reports true in every case; it does not look at LastSelectAni.
    /// </summary>
    public bool LastAniIsPlayEnd() {
        return true;
    }

    public bool IsFinish() {
        return bIsFinish;
    }

    /// <summary>
    /// 整局重置
    /// </summary>
    public void GameReset() {
        iClockOnStageCnt = 0;
        ResetAll();
    }

    /// <summary>
    /// Setting the counter to the limit of 4 means a later ClockFaceIn raises it to 5, past the
    /// limit, so the clocks stay hidden and bIsFinish stays true.
    /// </summary>
    public void SetClockFinish() {
        iClockOnStageCnt = 4;
        bIsFinish = true;
    }

    /// <summary>
    /// 設定所有時鐘是否顯示
    /// </summary>
    public void SetAllClockActive(bool bActive)
    {
        ClockFaceUp.SetActive(bActive);
        ClockFaceCenter.SetActive(bActive);
        ClockFaceBottom.SetActive(bActive);
        ClockFaceOutUp.SetActive(bActive);
        ClockFaceOutCenter.SetActive(bActive);
        ClockFaceOutBottom.SetActive(bActive);
    }
}
