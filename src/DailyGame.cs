/*
 * Runs a daily bonus wheel: 22 light boxes are cloned into a ring and given values from GameData.
 * A light is then stepped around the ring until it lands on stop boxes sent by the server.
 * FixedUpdate drives a GAME_STATUS state machine through these phases: an automatic spin once the
 * wait timer passes, polling for the network result, the stepped run with its slow-down, an
 * optional chain of multi-bonus runs to further stop boxes, and finally a delayed result screen
 * followed by a pulsing end loop. Most progress lives in shared fields such as iNowLightBoxNo,
 * iDoStep, iTotalEffStep and the cursor j, so each state relies on earlier states having set them.
 * InitPageSet must run before GameSet, and SetStopBoxNo must run before a run starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DailyGame : MonoBehaviour
{
    /// <summary>
    /// States FixedUpdate moves through; the values start at a fixed offset and each following
    /// member is one higher.
    /// </summary>
    public enum GAME_STATUS
    {
        _INIT = (0xff0000 + 0),
        _READY_SPIN,
        _WAIT_NET_SPIN_VALUE,
        _SPINING,
        _MULTIBONUS_SHOW,
        _MULTIBONUS_WAIT,
        _MULTIBONUS_EFFECT,
        _SHOW_RESULT_BEFORE_WAIT,
        _WAITTING,
        _SHOW_RESULT,
        _END,
    }

    private const int iRowMaxCnt = 7;
    private const int iColumnMaxCnt = 4;
    /// <summary>
    /// Number of boxes in the ring; box indices 0..21 wrap with % iTotalLightBoxCnt, and GetBoxXFix
    /// and GetBoxYFix place exactly these indices.
    /// </summary>
    private const int iTotalLightBoxCnt = 22;

    /// <summary>
    /// Awake resets this to false, so an inspector value never reaches Start; when it is true,
    /// Start, DoSpinEffect, GetNetSpinData and SetStopBoxNo use fixed or random local values
    /// instead of GameData and the network.
    /// </summary>
    public bool bIsDebugMode = false;

    /// <summary>
    /// One value per box: positive entries are amounts shown on the box, -2 marks the silver start
    /// box and -3 the gold start box for GameSet.
    /// </summary>
    public int[] LightBoxSetValue;
    /// <summary>
    /// Stop boxes for a spin: entry 0 ends the main run, and later entries are the targets of the
    /// multi-bonus runs used when the main stop box has a multi count.
    /// </summary>
    public int[] LightBoxStopBoxNo;

    /// <summary>
    /// Static, so OnDestroy clears it and the next instance fetches it again in its _INIT state.
    /// </summary>
    private static MainGameAudioManager s_AudioManager;

    private GAME_STATUS NowGameStatus = GAME_STATUS._INIT;
    /// <summary>
    /// Shared loop counters; j also holds the multi-bonus cursor between _MULTIBONUS_WAIT and
    /// _MULTIBONUS_SHOW, and MultiBonusShowEffect and ReRunReady reuse it as a loop variable.
    /// </summary>
    int i, j;

    /// <summary>
    /// Spacing in local units between neighbouring boxes; seven top boxes span x from 0 to 118 * 6
    /// = 708.
    /// </summary>
    private const int BoxWidth = 118;
    private const int BoxHeight = 89;
    private int iRandomTemp;
    private bool bIsRandomOk;

    private bool bIsMultiBonus;
    private float fSmile;
    private int iMultiHitLoopCnt;
    private int iMultiDoCnt;
    private int iWaitFpsCnt;

    bool bIsLoopSound = false;
    bool bIsMultiLoopSound = false;

    /// <summary>
    /// Box index the current run must land on.
    /// </summary>
    private int iFinalAns;
    private int iNowMoveStep;

    private GameObject ObjTemp;
    private Vector3 newAxis;
    private bool bIsRun;
    /// <summary>
    /// Minimum step count of the current run; the run stops at the first landing on iFinalAns once
    /// iDoStep has reached it.
    /// </summary>
    private int iTotalEffStep;
    /// <summary>
    /// Steps taken in the current run, reset to 0 when each run starts.
    /// </summary>
    private int iDoStep;
    private int iNowLightBoxNo;
    private int iMaxTraceCnt;
    /// <summary>
    /// Counts passes of the light over box 0; once it reaches iRunLoopCheckCnt the shadow trail is
    /// switched off.
    /// </summary>
    private int iLoopCounter;
    private int iRunLoopCheckCnt;
    /// <summary>
    /// Fixed frames waited since the last step, compared with iFpsMax in Running.
    /// </summary>
    private int iFpsCnt;
    private int iTestRunCounter;
    private int[] BonusBoxNo;
    private int iShowTotalWinCoinsNum;
    private int iFriendCnt;
    private int iExtraWin;
    private int iTotalWin;
    private int iLikeWin;
    private Timer m_WaitSpinTimer;
    private bool bCanSpin = true;
    /// <summary>
    /// Number of frames ProcessWait counts between multi-bonus runs.
    /// </summary>
    private int iWaitFpsMax = 60;
    /// <summary>
    /// Full laps added in front of the main stop box.
    /// </summary>
    private int iDefaultTurnRound = 6;
    /// <summary>
    /// iLast9..iLast1 are the step numbers 9..1 before iTotalEffStep, set by SetFinlaAns;
    /// SetNowRunMaxFps lengthens the delay as iDoStep meets each one.
    /// </summary>
    private int iLast9 = 9;
    private int iLast8 = 8;
    private int iLast7 = 7;
    private int iLast6 = 6;
    private int iLast5 = 5;
    private int iLast4 = 4;
    private int iLast3 = 3;
    private int iLast2 = 2;
    private int iLast1 = 1;
    /// <summary>
    /// While true, DoMoveEffect draws a fading two-box trail behind the lit box.
    /// </summary>
    private bool bNeedShadow = true;
    private float fShadow1Light = 0.7f;
    private float fShadow2Light = 0.3f;
    /// <summary>
    /// Target frame rate applied while spinning; ShowResult sets it back to 60.
    /// </summary>
    private int iPlayMaxSpeed = 240;
    private int iStartMoveStep = 1;
    private int iFpsMax = 60;
    /// <summary>
    /// Indices of the silver and gold start boxes, -1 until GameSet finds a -2 or -3 value.
    /// </summary>
    private int iSilverStartNo = -1;
    private int iGoldStartNo = -1;

    /// <summary>
    /// ∑MAIN∑
    /// </summary>
    public static bool bForceLight = false;

    #region 物件宣告區
    public GameObject LightBoxSetBase;
    public List<LightBoxSet> LightBoxs;

    public GameObject MutiStarEffectBase;
    public MutiStarEffect GoldEffect;
    public MutiStarEffect SilverEffect;
    private MutiStarEffect[] ShowAddStars;

    public GameObject GetBGSet;
    UseBtnSet GetBtn;

    public GameObject SpinButtonSet;
    UseBtnSet SpinBtn;

    public GameObject ShowWelcome;
    public GameObject ShowDailyTitle;
    public GameObject InSideFrame;
    public GameObject InSideFrameEffect;

    public GameObject MainGameShow;
    public GameObject ResultShow;

    public UILabelPlus TitleWinAmount;
    #endregion

    /// <summary>
    /// Clears the static audio manager so that a later instance fetches a fresh one in its _INIT
    /// state.
    /// </summary>
    void OnDestroy()
    {
        m_WaitSpinTimer = null;
        Debug.Log("DailyGame OnDestroy");
        DailyGame.s_AudioManager = null;
    }

    /// <summary>
    /// Shows the game view, hides the result view and forces debug mode off before Start reads it.
    /// </summary>
    void Awake()
    {
        MainGameShow.gameObject.SetActiveRecursively(true);
        ResultShow.gameObject.SetActiveRecursively(false);
        bIsDebugMode = false;
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("A.R.S========================DailyGame Be Init========================", Debug.PrintLevel.all);
        // InitPageSet clones the boxes and star effects that GameSet below indexes, so it has to
        // run first.
        InitPageSet();

        // Sized to the ring; entries past the end of m_dSpGameSymbolAry stay 0.
        LightBoxSetValue = new int[iTotalLightBoxCnt];
        LightBoxStopBoxNo = new int[6];

        // Debug layout: box 0 gets a large amount, box 1 is silver, box 21 is gold, and boxes
        // 2..20 get 1002..1020.
        if (bIsDebugMode)
        {
            LightBoxSetValue[0] = 9000000;
            LightBoxSetValue[1] = -2;
            LightBoxSetValue[21] = -3;

            for (i = 2; i < 21; i++)
            {
                LightBoxSetValue[i] = 1000 + i;
            }
            GameSet(LightBoxSetValue);
        }
        else
        {
            for (i = 0; i < DailyGame.iTotalLightBoxCnt; i++)
            {
                if (i < GameData.Instance.m_dSpGameSymbolAry.Length)
                {
                    // Positive symbols are scaled by m_iSpBonusGameBase, so symbol 5 with base
                    // 1000 becomes 5000; zero and negative markers such as -2 and -3 are copied
                    // unchanged so GameSet can still find the start boxes.
                    if (GameData.Instance.m_dSpGameSymbolAry[i] > 0)
                    {
                        LightBoxSetValue[i] = (int)GameData.Instance.m_iSpBonusGameBase * GameData.Instance.m_dSpGameSymbolAry[i];
                    }
                    else
                    {
                        LightBoxSetValue[i] = GameData.Instance.m_dSpGameSymbolAry[i];
                    }
                }
            }
            GameSet(LightBoxSetValue);
        }

        iNowMoveStep = iStartMoveStep;
        // Lights box 0 as the resting position and sets a provisional random stop in 0..20, which
        // SetStopBoxNo replaces when the spin result arrives.
        LightBoxs[0].ShowHit(true);
        SetRunBonusNo(UnityEngine.Random.Range(0, 21));

        // The _INIT state resets this timer, and _READY_SPIN starts a spin once it passes 10.
        m_WaitSpinTimer = new Timer();
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.SetMusicState(0);
            AudioManager.Instance.SetMusicVolum(0.25f);
            AudioManager.Instance.PlayMusic();
        }
    }

    /// <summary>
    /// Runs once per fixed time step; each state either advances a frame-counted animation or hands
    /// over to the next state, so the run speed is measured in fixed frames.
    /// </summary>
    void FixedUpdate()
    {
        switch (NowGameStatus)
        {
            case GAME_STATUS._INIT:
                if (DailyGame.s_AudioManager == null)
                {
                    DailyGame.s_AudioManager = MainGameAudioManager.Instance;
                }
                NowGameStatus = GAME_STATUS._READY_SPIN;
                m_WaitSpinTimer.Reset();
                break;

            case GAME_STATUS._READY_SPIN:
                // Starts a spin automatically once the timer passes 10 and no run is active.
                if (!bIsRun && m_WaitSpinTimer.IsAbove(10f))
                {
                    DoSpinEffect();
                }
                break;

            case GAME_STATUS._WAIT_NET_SPIN_VALUE:
                // Polls on every fixed frame until the server result has arrived.
                GetNetSpinData();
                break;

            case GAME_STATUS._SPINING:
                // Running steps the light; when DoMoveEffect clears bIsRun, the landed box is
                // evaluated in the same frame.
                Running();
                if (!bIsRun)
                {
                    CheckResult();
                }
                break;

            case GAME_STATUS._MULTIBONUS_SHOW:
                Running();
                if (!bIsRun)
                {
                    MultiBonusCheck();
                }
                break;

            case GAME_STATUS._MULTIBONUS_WAIT:
                // After the frame wait, the next multi-bonus run starts.
                if (ProcessWait())
                {
                    SetMultiBonusAns();
                }
                break;

            case GAME_STATUS._MULTIBONUS_EFFECT:
                // Pulses the bonus boxes until iMultiHitLoopCnt passes 3, which takes four
                // completed fades.
                if (iMultiHitLoopCnt <= 3)
                {
                    MultiBonusShowEffect();
                }
                else
                {
                    NowGameStatus = GAME_STATUS._SHOW_RESULT_BEFORE_WAIT;
                }
                break;

            case GAME_STATUS._SHOW_RESULT_BEFORE_WAIT:
                //delay etc..........
                StartCoroutine(DoWaitTime(1.5f));
                NowGameStatus = GAME_STATUS._WAITTING;
                break;

            case GAME_STATUS._WAITTING:
                break;

            case GAME_STATUS._SHOW_RESULT:
                // Moves on to _END; ShowResult also sets _END itself right after DoWaitTime sets
                // this state.
                NowGameStatus = GAME_STATUS._END;
                break;

            case GAME_STATUS._END:
                // Keeps the boxes pulsing for as long as the result is shown.
                LightBoxLight();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Derives the slow-down marks and the landing box from a total step count; for example, 137
    /// gives iLast9..iLast1 = 128..136 and iFinalAns = 137 % 22 = 5.
    /// </summary>
    private void SetFinlaAns(int iAnsStep)
    {
        iLast9 = iAnsStep - 9;
        iLast8 = iAnsStep - 8;
        iLast7 = iAnsStep - 7;
        iLast6 = iAnsStep - 6;
        iLast5 = iAnsStep - 5;
        iLast4 = iAnsStep - 4;
        iLast3 = iAnsStep - 3;
        iLast2 = iAnsStep - 2;
        iLast1 = iAnsStep - 1;

        iFinalAns = iAnsStep % iTotalLightBoxCnt;
    }


    /// <summary>
    /// While bIsRun is set, advances the light one box per call, draws the trail, counts the step,
    /// and stops on the first landing on iFinalAns once iDoStep reaches iTotalEffStep. Starting
    /// from box 0 with a step of 1, the light is on box iTotalEffStep % 22 after iTotalEffStep
    /// steps, which is the iFinalAns stored by SetFinlaAns, so the main run stops exactly at its
    /// step count.
    /// </summary>
    public void DoMoveEffect()
    {
        if (bIsRun)
        {
            // Once the lap count reaches iRunLoopCheckCnt, the trail is dropped for the rest of
            // the run; stop box 5 gives 5 laps, reached at step 110, so the last lap runs without
            // a shadow.
            if (bNeedShadow && iLoopCounter >= iRunLoopCheckCnt)
            {
                bNeedShadow = false;
                AllLightBoxShowOff();
            }

            iNowLightBoxNo = (iNowLightBoxNo + iNowMoveStep) % iTotalLightBoxCnt;

            // Lights the two boxes behind the light at alpha 0.7 and 0.3, and CloseUnUseLightBox
            // turns every other box off.
            if (bNeedShadow)
            {
                LightBoxs[GetLastLightBoxNo(1)].ShowHit(true);
                LightBoxs[GetLastLightBoxNo(1)].SetShowHitAlpha(fShadow1Light);
                LightBoxs[GetLastLightBoxNo(2)].ShowHit(true);
                LightBoxs[GetLastLightBoxNo(2)].SetShowHitAlpha(fShadow2Light);
                CloseUnUseLightBox();
            }
            else
            {
                AllLightBoxShowOff();
            }

            LightBoxs[iNowLightBoxNo].ShowHit(true);
            LightBoxs[iNowLightBoxNo].SetShowHitAlpha(1f);

            iDoStep++;
            // Both checks are needed because a multi-bonus run does not start on box 0; after
            // reaching its step count it keeps going until the light arrives on the target, which
            // takes at most 21 more steps.
            if (iDoStep >= iTotalEffStep && iNowLightBoxNo == iFinalAns)
            {
                s_AudioManager.DailyGamePlayHit(true);

                if (LightBoxs[iNowLightBoxNo].IsMaxWinEffect())
                {
                    LightBoxs[iNowLightBoxNo].PlayMaxWinEffect();
                }
                bIsRun = false;
                // Ends the multi-bonus loop sound started in SetMultiBonusAns.
                if (bIsMultiLoopSound)
                {
                    bIsMultiLoopSound = false;
                    s_AudioManager.DailyGamePlayRun(bIsMultiLoopSound);
                }
            }
            else if (!bIsLoopSound && !bIsMultiLoopSound)
            {
                s_AudioManager.DailyGamePlayStep(true);
            }

            // Writes the step count into the position of the template, which InitBox has
            // deactivated.
            LightBoxSetBase.transform.localPosition = new Vector3(iDoStep, 2000, 1);

            // Counts laps by passes over box 0, which the trail check above uses.
            if (iNowLightBoxNo == 0)
                iLoopCounter++;
        }
    }

    void SoundPlayControll()
    {
        if (bIsLoopSound)
        {
            return;
        }
    }

    private void AllLightBoxShowOff()
    {
        for (i = 0; i < LightBoxs.Count; i++)
        {
            LightBoxs[i].ShowHit(false);
        }
    }

    /// <summary>
    /// Turns off every box except the lit one and the two trail boxes.
    /// </summary>
    private void CloseUnUseLightBox()
    {
        for (i = 0; i < LightBoxs.Count; i++)
        {
            if (i != iNowLightBoxNo && i != GetLastLightBoxNo(1) && i != GetLastLightBoxNo(2))
            {
                LightBoxs[i].ShowHit(false);
            }
        }
    }

    private int GetLastLightBoxNo(int iLastCnt)
    {
        // Returns the index k boxes behind the light, wrapped around the ring; with the light on 0
        // and k = 2 it gives (0 + 22 - 2) % 22 = 20. k must stay at most 22 for the sum to remain
        // non-negative.
        int iRetNo = (iNowLightBoxNo + iTotalLightBoxCnt - iLastCnt) % iTotalLightBoxCnt;
        return iRetNo;
    }

    private void CheckResult()
    {
        // Lights and locks the landed box. If the box at iFinalAns has a multi count, the method
        // copies every stop box into BonusBoxNo, queues a star effect if the landed box is a gold
        // or silver start box, and sets j to 1, because entry 0 is the box just reached. Otherwise
        // the box's win becomes the shown total and the result is scheduled.
        SetBoxHit(iNowLightBoxNo % iTotalLightBoxCnt);
        LightBoxs[iNowLightBoxNo % iTotalLightBoxCnt].SetBoxIsLockSwitch(true);

        if (LightBoxs[iFinalAns].GetMultiCnt() > 0)
        {
            bIsMultiBonus = true;
            CleanMultiBonus(LightBoxStopBoxNo.Length);

            for (i = 0; i < LightBoxStopBoxNo.Length; i++)
            {
                BonusBoxNo[i] = LightBoxStopBoxNo[i];
            }

            CloseMutiEffect(iNowLightBoxNo % iTotalLightBoxCnt);

            j = 1;
            NowGameStatus = GAME_STATUS._MULTIBONUS_WAIT;
        }
        else
        {
            NowGameStatus = GAME_STATUS._SHOW_RESULT_BEFORE_WAIT;

            iShowTotalWinCoinsNum = 0;
            iShowTotalWinCoinsNum += LightBoxs[iNowLightBoxNo].GetCanWin();
        }
    }

    private void MultiBonusCheck()
    {
        // Lights and locks BonusBoxNo[j - 1], the entry SetMultiBonusAns targeted before it
        // advanced j, and shows one queued star effect. With six stop boxes, the runs go to
        // entries 1..5; after the fifth run j is 6, which is not below 6, so the result follows.
        SetBoxHit(BonusBoxNo[j - 1]);
        LightBoxs[BonusBoxNo[j - 1]].SetBoxIsLockSwitch(true);

        CloseMutiEffect(iNowLightBoxNo % iTotalLightBoxCnt);

        MutiEffectShow();

        if (j < BonusBoxNo.Length)
        {
            NowGameStatus = GAME_STATUS._MULTIBONUS_WAIT;
        }
        else
        {
            NowGameStatus = GAME_STATUS._SHOW_RESULT_BEFORE_WAIT;
        }
    }

    private void CloseMutiEffect(int iStopNo)
    {
        // Queues the gold or silver star effect when iStopNo is that start box; any other box
        // queues nothing.
        if (iStopNo == iGoldStartNo)
        {
            GoldEffect.iSaveLightNo = iStopNo;
            AddInShow(GoldEffect);
        }
        else if (iStopNo == iSilverStartNo)
        {
            SilverEffect.iSaveLightNo = iStopNo;
            AddInShow(SilverEffect);
        }
    }

    private void AddInShow(MutiStarEffect ShowEffect)
    {
        // Places the effect in the first empty slot of the two; if both slots are taken, the
        // effect is not queued.
        for (int k = 0; k < 2; k++)
        {
            if (ShowAddStars[k] == null)
            {
                ShowEffect.bNeedAdd = true;
                ShowAddStars[k] = ShowEffect;

                Debug.Log("A.R.S Add In Show k:[" + k + "] saveNo:[" + ShowAddStars[k].iSaveLightNo + "]");

                break;
            }
        }
    }

    private void MutiEffectShow()
    {
        // Plays at most one effect per call: the first slot that is set and still flagged
        // bNeedAdd.
        for (int k = 0; k < 2; k++)
        {
            if (ShowAddStars[k] == null)
            {
                continue;
            }
            if (!ShowAddStars[k].bNeedAdd)
            {
                continue;
            }

            ShowAddStars[k].AddShow();
            break;
        }
    }

    private bool bMultiHitIsAdd = true;
    /// <summary>
    /// Alpha that SetBoxHit gives to lit boxes; it starts at 1, and ReRunReady resets it to 0.6.
    /// </summary>
    private float fMultiHit = 1;
    private void MultiBonusShowEffect()
    {
        // Moves fMultiHit by 0.1 per call between about 0.6 and 1, counting one loop at each low
        // turn, and applies it to every bonus box after unlocking it. The loop below overwrites
        // the multi-bonus cursor j.
        if (bMultiHitIsAdd)
        {
            fMultiHit += 0.1f;
            if (fMultiHit >= 1)
            {
                bMultiHitIsAdd = false;
            }
        }
        else
        {
            fMultiHit -= 0.1f;
            if (fMultiHit <= 0.6f)
            {
                bMultiHitIsAdd = true;
                iMultiHitLoopCnt++;
            }
        }

        for (j = 0; j < BonusBoxNo.Length; j++)
        {
            LightBoxs[BonusBoxNo[j]].SetBoxIsLockSwitch(false);
            LightBoxs[BonusBoxNo[j]].SetShowHitAlpha(fMultiHit);
        }
    }

    private void SetBoxHit(int iBoxNo)
    {
        LightBoxs[iBoxNo].ShowHit(true);
        LightBoxs[iBoxNo].SetShowHitAlpha(fMultiHit);
    }

    private bool ProcessWait()
    {
        // Returns false while counting up to iWaitFpsMax and true once the count exceeds it; with
        // 60 it counts 61 frames and answers true from the 62nd call until SetMultiBonusAns resets
        // the count.
        bool bRet = false;
        if (iWaitFpsCnt <= iWaitFpsMax)
        {
            iWaitFpsCnt++;
        }
        else
        {
            bRet = true;
        }
        return bRet;
    }

    private void SetMultiBonusAns()
    {
        // Starts the run to BonusBoxNo[j]: adds that box's positive win to the shown total, makes
        // it iFinalAns, and requires its index plus one lap in steps before advancing j for
        // MultiBonusCheck. iNowLightBoxNo is not reset, so the light continues from the previous
        // stop; target 4 must take at least 26 steps and then stops on its next arrival at box 4.
        int iWinTemp = LightBoxs[BonusBoxNo[j]].GetCanWin();
        Debug.Log("Multi Bonus:[" + j + "] Can Win :[" + iWinTemp + "]");

        iFpsCnt = 0;
        iDoStep = 0;

        if (iWinTemp > 0)
        {
            iShowTotalWinCoinsNum += iWinTemp;
        }

        iFinalAns = BonusBoxNo[j];
        iTotalEffStep = iFinalAns + iTotalLightBoxCnt;

        j++;
        iWaitFpsCnt = 0;
        NowGameStatus = GAME_STATUS._MULTIBONUS_SHOW;
        bIsRun = true;

        bIsMultiLoopSound = true;
        s_AudioManager.DailyGamePlayRun(bIsMultiLoopSound);
    }

    private void ShowTotalWinCoinFace()
    {
        // Hides the spin button, titles and frame, and shows the frame effect in their place for
        // the result.
        SpinButtonSet.SetActiveRecursively(false);
        ShowWelcome.SetActiveRecursively(false);
        ShowDailyTitle.SetActiveRecursively(false);
        InSideFrame.SetActiveRecursively(false);
        InSideFrameEffect.SetActiveRecursively(true);
    }

    //============================================================================
    private void InitPageSet()
    {
        // Sets up the spin button wrapper and the initial frame visibility, then builds the boxes,
        // leaving the state at _INIT for FixedUpdate.
        SpinButtonSet.SetActiveRecursively(true);
        SpinBtn = new UseBtnSet(SpinButtonSet);
        SpinBtn.BtnCanNotUseStyle(bCanSpin);

        GetBGSet.SetActiveRecursively(true);
        InSideFrame.SetActiveRecursively(true);
        InSideFrameEffect.SetActiveRecursively(false);

        InitBox();

        NowGameStatus = GAME_STATUS._INIT;
    }

    private void ShareAndClose()
    {
        // A share is sent only when a SuperBonus coupon is stored and m_bSuperBonus is set; a
        // non-empty coupon ID also counts one share and removes the coupon, while the flag is
        // cleared in both cases. ReRunReady follows in every case.
        double dTemp = iTotalWin + iExtraWin + iLikeWin;

        int iShareKey = (int)CouponInfo.CouponType.SuperBonus;
        string currShareId = string.Empty;
        if (GameData.Instance.m_CouponListDic != null && GameData.Instance.m_CouponListDic.Count > 0
            && GameData.Instance.m_CouponListDic.ContainsKey(iShareKey))
        {
            if (GameData.Instance.m_bSuperBonus)
            {
                currShareId = GameData.Instance.m_CouponListDic[iShareKey].strCouponID;
                if (!string.IsNullOrEmpty(currShareId))
                {
                    NetworkConnt.Instance.sendShareLuck(currShareId);

                    //此次分享算入不限分享次數攤還贈送之其中一次
                    KnockSys.Instance.Share_50Times_And_GetShare_10Times(1, 0);

                    GameData.Instance.m_CouponListDic.Remove(iShareKey);
                }
                GameData.Instance.m_bSuperBonus = false;
            }
        }

        ReRunReady();
        Debug.Log("ShareAndClose - end");
    }

    private void LikePress()
    {
        // Plays the UI sound and opens the fan page address supplied by SocialFriend.
        s_AudioManager.PlayDoUISound(true);

        Application.OpenURL(SocialFriend.getFacebookFansWebSite());
    }

    private void ReRunReady()
    {
        // Outside debug mode, passes iTotalWin + iExtraWin + iLikeWin to LobbyHost and loads the
        // lobby scene. In debug mode it instead restores the spin view, unlocks and clears the lit
        // boxes, and resets the run fields so another spin can start on the same instance.
        s_AudioManager.PlayDoUISound(true);

        if (!bIsDebugMode)
        {
            LobbyHost.bNeedDoSuperBonus = true;
            iShowTotalWinCoinsNum = iTotalWin + iExtraWin + iLikeWin;
            LobbyHost.dDailyGetMoney = iShowTotalWinCoinsNum;

            GameManager.Instance.LoadPassSceneToLobby();
        }
        else
        {
            MainGameShow.SetActiveRecursively(true);
            ResultShow.SetActiveRecursively(false);

            SpinBtn.BtnCanNotUseStyle(true);
            SpinButtonSet.SetActiveRecursively(true);

            GetBGSet.SetActiveRecursively(true);
            InSideFrame.SetActiveRecursively(true);
            InSideFrameEffect.SetActiveRecursively(false);

            ShowDailyTitle.SetActiveRecursively(true);
            ShowWelcome.SetActiveRecursively(true);

            // Multi-bonus runs also lit the stop boxes and the start boxes, so those are unlocked
            // as well, using the indices GameSet stored from the -3 and -2 markers.
            if (bIsMultiBonus)
            {
                for (j = 0; j < BonusBoxNo.Length; j++)
                {
                    LightBoxs[BonusBoxNo[j]].SetBoxIsLockSwitch(false);
                    LightBoxs[BonusBoxNo[j]].ShowHit(false);
                }

                LightBoxs[iGoldStartNo].SetBoxIsLockSwitch(false);
                LightBoxs[iGoldStartNo].ShowHit(false);

                LightBoxs[iSilverStartNo].SetBoxIsLockSwitch(false);
                LightBoxs[iSilverStartNo].ShowHit(false);
            }
            LightBoxs[iNowLightBoxNo].SetBoxIsLockSwitch(false);
            LightBoxs[iNowLightBoxNo].ShowHit(false);

            bIsMultiBonus = false;
            fSmile = 0f;
            iShowTotalWinCoinsNum = 0;
            fMultiHit = 0.6f;
            iMultiHitLoopCnt = 0;
            DailyGame.bForceLight = false;
            bNeedShadow = true;

            // Empties both star effect slots so AddInShow can queue effects again.
            for (j = 0; j < 2; j++)
            {
                ShowAddStars[j] = null;
            }
            GoldEffect.AllStarSwitch(true);
            SilverEffect.AllStarSwitch(true);
        }
    }

    //============================================================================

    #region Init
    //Init Box
    private void InitBox()
    {
        // Clones the box template 22 times around the ring, named Box_00 to Box_21, and adds each
        // clone in index order so that list position matches box number; the template is then
        // hidden.
        LightBoxs = new List<LightBoxSet>();
        for (i = 0; i < DailyGame.iTotalLightBoxCnt; i++)
        {
            newAxis = new Vector3(
                LightBoxSetBase.transform.localPosition.x + GetBoxXFix(i),
                LightBoxSetBase.transform.localPosition.y + GetBoxYFix(i),
                LightBoxSetBase.transform.localPosition.z);

            ObjTemp = Instantiate(LightBoxSetBase, LightBoxSetBase.transform.localPosition, Quaternion.identity) as GameObject;
            ObjTemp.transform.parent = LightBoxSetBase.transform.parent;
            ObjTemp.transform.localPosition = newAxis;
            ObjTemp.transform.localScale = LightBoxSetBase.transform.localScale;
            ObjTemp.name = "Box_" + i.ToString("00");

            LightBoxSet NewLightBoxSet = ObjTemp.GetComponent<LightBoxSet>();
            NewLightBoxSet.Init();
            NewLightBoxSet.SetBoxBgDark();
            LightBoxs.Add(NewLightBoxSet);
        }

        LightBoxSetBase.SetActiveRecursively(false);

        // Creates two star effect clones; their counts of 3 and 2 match the values GameSet passes
        // to ChangeToGoldStart and ChangeToSilverStart.
        ObjTemp = Instantiate(MutiStarEffectBase, MutiStarEffectBase.transform.localPosition, Quaternion.identity) as GameObject;
        ObjTemp.transform.parent = MutiStarEffectBase.transform.parent;
        ObjTemp.transform.localPosition = MutiStarEffectBase.transform.localPosition;
        ObjTemp.transform.localScale = MutiStarEffectBase.transform.localScale;
        ObjTemp.name = "GlodStarEffect";
        GoldEffect = new MutiStarEffect(ObjTemp, 3);

        ObjTemp = Instantiate(MutiStarEffectBase, MutiStarEffectBase.transform.localPosition, Quaternion.identity) as GameObject;
        ObjTemp.transform.parent = MutiStarEffectBase.transform.parent;
        ObjTemp.transform.localPosition = MutiStarEffectBase.transform.localPosition;
        ObjTemp.transform.localScale = MutiStarEffectBase.transform.localScale;
        ObjTemp.name = "SilverStarEffect";
        SilverEffect = new MutiStarEffect(ObjTemp, 2);

        MutiStarEffectBase.SetActiveRecursively(false);

        ShowAddStars = new MutiStarEffect[2];
    }

    private void ButtonEffectSwitch(GameObject objBtn, bool bSwitch)
    {
        // Sets the sprite animation to loop or to play once, and does nothing if the object or its
        // UISpriteAnimationPlus is missing.
        if (objBtn == null || objBtn.GetComponent<UISpriteAnimationPlus>() == null)
        {
            return;
        }

        if (bSwitch)
        {
            objBtn.GetComponent<UISpriteAnimationPlus>().style = UITweener.Style.Loop;
        }
        else
        {
            objBtn.GetComponent<UISpriteAnimationPlus>().style = UITweener.Style.Once;
        }
    }

    private int GetBoxXFix(int iBoxNo)
    {
        // Returns the x offset from the template: boxes 0..6 step across the top, 7..11 sit in
        // column 6, 12..16 step back from column 5 to column 1, and 17..21 sit in column 0; box
        // 13, for example, is 118 * 4 = 472.
        int iRet = 0;
        switch (iBoxNo)
        {
            //Top:
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                iRet = DailyGame.BoxWidth * iBoxNo;
                break;

            //Right:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
                iRet = DailyGame.BoxWidth * 6;
                break;

            //Bottom:
            case 12:
                iRet = DailyGame.BoxWidth * 5;
                break;

            case 13:
                iRet = DailyGame.BoxWidth * 4;
                break;

            case 14:
                iRet = DailyGame.BoxWidth * 3;
                break;

            case 15:
                iRet = DailyGame.BoxWidth * 2;
                break;

            //Left:
            case 16:
                iRet = DailyGame.BoxWidth * 1;
                break;

            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
                iRet = DailyGame.BoxWidth * 0;
                break;

            default:
                Debug.Log("GetBoxYFix Error iBoxNo:[" + iBoxNo + "]");
                break;

        }
        return iRet;
    }

    private int GetBoxYFix(int iBoxNo)
    {
        // Returns the y offset downward by rows: boxes 0..6 sit at 0, 7..10 and 21..18 pair up on
        // rows 1..4, and 11..17 sit 5 rows plus 5 down; box 19 is -(89 * 3) = -267 and box 14 is
        // -450.
        int iRet = 0;
        switch (iBoxNo)
        {
            //Top:
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                iRet = 0;
                break;

            //Right:
            case 7:
            case 21:
                iRet -= DailyGame.BoxHeight * 1;
                break;

            case 8:
            case 20:
                iRet -= DailyGame.BoxHeight * 2;
                break;

            case 9:
            case 19:
                iRet -= DailyGame.BoxHeight * 3;
                break;

            case 10:
            case 18:
                iRet -= DailyGame.BoxHeight * 4;
                break;

            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
                iRet -= DailyGame.BoxHeight * 5 + 5;
                break;

            default:
                Debug.Log("GetBoxYFix Error iBoxNo:[" + iBoxNo + "]");
                break;

        }
        return iRet;
    }


    #endregion

    /// <summary>
    /// Chooses the frame delay for the next step from iDoStep, which DoMoveEffect has already
    /// increased. The delay is 0 until 9 steps before the end, then 2, 2, 2, 5, 5, 10, 20, 30 and
    /// 50, so the light slows over its last boxes; the first of these marks also ends the loop
    /// sound.
    /// </summary>
    private void SetNowRunMaxFps()
    {
        if (bIsMultiBonus)
        {
            iFpsMax = 2;
        }

        if (iDoStep == iLast9)
        {
            bIsLoopSound = false;
            s_AudioManager.DailyGamePlayRun(bIsLoopSound);

            iFpsMax = 2;
        }
        else if (iDoStep == iLast8)
        {
            iFpsMax = 2;
        }
        else if (iDoStep == iLast7)
        {
            iFpsMax = 2;
        }
        else if (iDoStep == iLast6)
        {
            iFpsMax = 5;
        }
        else if (iDoStep == iLast5)
        {
            iFpsMax = 5;
        }
        else if (iDoStep == iLast4)
        {
            iFpsMax = 10;
        }
        else if (iDoStep == iLast3)
        {
            iFpsMax = 20;
        }
        else if (iDoStep == iLast2)
        {
            iFpsMax = 30;
        }
        else if (iDoStep == iLast1)
        {
            iFpsMax = 50;
        }
        else
        {
            iFpsMax = 0;
        }
    }

    #region Spin
    //Do Spin Effect
    public void DoSpinEffect()
    {
        // Restarts the run from box 0 and asks the server for a result, leaving the answer to
        // GetNetSpinData.
        s_AudioManager.PlayDoUISound(true);

        if (bIsDebugMode)
        {
            SetStopBoxNo(null);
        }

        iNowLightBoxNo = 0;
        bIsRun = true;
        iDoStep = 0;
        iMaxTraceCnt = 0;
        // 61 exceeds the limit of 60, so Running takes the first step on its very first call.
        iFpsCnt = 61;
        iFpsMax = 60;

        //Cant use spin button, and in game can't spin.
        SpinBtn.BtnCanNotUseStyle(false);
        iLoopCounter = 0;
        iNowMoveStep = iStartMoveStep;
        Application.targetFrameRate = iPlayMaxSpeed;

        if (!bIsDebugMode)
        {
            // Sends 1 when the player likes the fan page and 0 otherwise.
            NetworkConnt.Instance.sendStartSpBonusGame(SocialFriend.Instance.getIsLikeFBFansWeb() ? 1 : 0);
        }

        bIsLoopSound = true;
        s_AudioManager.DailyGamePlayRun(bIsLoopSound);

        NowGameStatus = GAME_STATUS._WAIT_NET_SPIN_VALUE;
    }

    public void GetNetSpinData()
    {
        // In debug mode it moves on at once with fixed wins. Otherwise it stays in
        // _WAIT_NET_SPIN_VALUE until the start message is received, then sets the stop boxes from
        // GameData before the run begins.
        if (bIsDebugMode)
        {
            NowGameStatus = GAME_STATUS._SPINING;

            iFriendCnt = UnityEngine.Random.Range(1, 100);
            iExtraWin = 100000;
            iTotalWin = 1000000000;

            return;
        }

        if (NetworkConnt.Instance.getIsStartSpGameReceived())
        {
            SetStopBoxNo(GameData.Instance.m_dSpGameStopSymbolAry);
            NowGameStatus = GAME_STATUS._SPINING;

            if (GameData.Instance != null)
            {
                iFriendCnt = GameData.Instance.GetTotalFriends();

                iExtraWin = GameData.Instance.GetExtraWin();
                iTotalWin = GameData.Instance.GetTotalWin();
                iLikeWin = GameData.Instance.GetLikeAmount();
            }
        }
    }

    //Special Multi Bonus
    public void CleanMultiBonus(int iMaxCnt)
    {
        // Makes BonusBoxNo iMaxCnt entries long, each filled with -1, until CheckResult copies the
        // stop boxes in.
        BonusBoxNo = new int[iMaxCnt];

        for (i = 0; i < iMaxCnt; i++)
        {
            BonusBoxNo[i] = -1;
        }

        bIsMultiBonus = true;
        iMultiDoCnt = iMaxCnt;
    }

    private void Running()
    {
        // Counts fixed frames up to iFpsMax and then takes one step, so a delay of n costs n + 1
        // calls per step and a delay of 0 steps on every call.
        if (bIsRun)
        {
            if (iFpsCnt < iFpsMax)
            {
                iFpsCnt++;
            }
            else
            {
                DoMoveEffect();
                iFpsCnt = 0;

                SetNowRunMaxFps();
            }
        }
    }

    int iAlphaFpsCnt = 0;
    float fNowShowAlphaCnt = 0.1f;
    bool bAlpheIsAdd = true;
    /// <summary>
    /// Every fifth call, moves the pulse alpha by 0.1, bouncing it between 0 and 1, and applies it
    /// to the landed box and to the loop alpha of all 22 boxes. fSmile climbs by 0.025 per call and
    /// stops rising at 1, after about 40 calls.
    /// </summary>
    private void LightBoxLight()
    {
        iAlphaFpsCnt++;
        if (iAlphaFpsCnt >= 5)
        {
            LightBoxs[iNowLightBoxNo].SetShowHitAlpha(fNowShowAlphaCnt);
            iAlphaFpsCnt = 0;

            if (bAlpheIsAdd)
            {
                fNowShowAlphaCnt += 0.1f;
                if (fNowShowAlphaCnt >= 1)
                {
                    fNowShowAlphaCnt = 1;
                    bAlpheIsAdd = false;
                }
            }
            else
            {
                fNowShowAlphaCnt -= 0.1f;
                if (fNowShowAlphaCnt <= 0)
                {
                    fNowShowAlphaCnt = 0;
                    bAlpheIsAdd = true;
                }
            }

            for (i = 0; i < DailyGame.iTotalLightBoxCnt; i++)
            {
                LightBoxs[i].ShowLoopAlpha(fNowShowAlphaCnt);
            }
        }

        if (fSmile < 1)
        {
            fSmile += 0.025f;
        }
    }

    private void LisghtBoxOffLight(int iBoxNo)
    {
        LightBoxs[iBoxNo].ShowHit(false);
    }

    void ShowResult()
    {
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlaySound(0);
        }
        // Restores 60 fps, swaps to the result view with the win text and starts the window's
        // scale tween; setting _END here starts the pulse loop on the next fixed frame.
        Application.targetFrameRate = 60;
        GetBGSet.SetActiveRecursively(false);
        NowGameStatus = GAME_STATUS._END;
        s_AudioManager.PlayDoUISound(true);
        TitleWinAmount.text = ShowWinAmount(iTotalWin);

        string strFriends = iFriendCnt.ToString() + " " + ((iFriendCnt > 1) ? MultLang.GetText(Txt.FRIENDS_Mario) : MultLang.GetText(Txt.FRIEND_Mario));

        MainGameShow.SetActiveRecursively(false);
        ResultShow.SetActiveRecursively(true);
        ResultShow.transform.FindChild("SuperBonusEnd_window").transform.GetComponent<TweenScale>().enabled = true;
    }
    #endregion

    #region Box Change & Init
    public void SetRunBonusNo(int iBonusNo)
    {
        // Places the stop 6 laps plus iBonusNo away; 7 gives 22 * 6 + 7 = 139 steps, ending on box
        // 7.
        iFinalAns = iBonusNo;
        iTotalEffStep = iTotalLightBoxCnt * iDefaultTurnRound + iBonusNo;
        SetFinlaAns(iTotalEffStep);
    }

    public void GameSet(int[] GameSetValue)
    {
        // Last2 starts at 0, 0. A value above Last2[0] replaces it, otherwise a value above
        // Last2[1] replaces that, and the pair is then kept in descending order; 5, 9, 7 give
        // [5,0], [9,0], [9,7]. Negative markers never enter the pair.
        int[] Last2 = new int[2];
        for (i = 0; i < DailyGame.iTotalLightBoxCnt; i++)
        {
            if (Last2[0] < GameSetValue[i])
            {
                Last2[0] = GameSetValue[i];
            }
            else if (Last2[1] < GameSetValue[i])
            {
                Last2[1] = GameSetValue[i];
            }

            if (Last2[0] < Last2[1])
            {
                int iTemp = Last2[0];
                Last2[0] = Last2[1];
                Last2[1] = iTemp;
            }
        }

        // The -2 and -3 values record the silver and gold start box indices and place the star
        // effects there; every other box shows its value, flagged when it equals either Last2
        // entry.
        for (i = 0; i < DailyGame.iTotalLightBoxCnt; i++)
        {
            if (GameSetValue[i] == -2)
            {
                iSilverStartNo = i;
                LightBoxs[i].ChangeToSilverStart(2);
                SilverEffect.SetShowAxis(LightBoxs[i].GetShowNodeAxis());
            }
            else if (GameSetValue[i] == -3)
            {
                iGoldStartNo = i;
                LightBoxs[i].ChangeToGoldStart(3);
                GoldEffect.SetShowAxis(LightBoxs[i].GetShowNodeAxis());
            }
            else
            {
                LightBoxs[i].ChangeToNum(GameSetValue[i], GameSetValue[i] == Last2[0] || GameSetValue[i] == Last2[1]);
            }
        }
    }

    public void SetStopBoxNo(int[] NeedStopValue)
    {
        // A null argument fills the existing six entries with random boxes 0..20, while an array
        // is copied into a new array of its own length. The main run is then set to 6 laps plus
        // entry 0: entry 5 gives 137 steps, iRunLoopCheckCnt = (137 - 22) / 22 = 5 and iFinalAns =
        // 5.
        if (NeedStopValue == null)
        {
            for (i = 0; i < 6; i++)
            {
                LightBoxStopBoxNo[i] = UnityEngine.Random.Range(0, 21);
            }
        }
        else
        {
            LightBoxStopBoxNo = new int[NeedStopValue.Length];
            for (i = 0; i < NeedStopValue.Length; i++)
            {
                LightBoxStopBoxNo[i] = NeedStopValue[i];
            }
        }

        if (bIsDebugMode)
        {
            // In debug mode the first two stops are the gold and silver start boxes, followed by
            // fixed boxes.
            LightBoxStopBoxNo[0] = iGoldStartNo;
            LightBoxStopBoxNo[1] = iSilverStartNo;

            LightBoxStopBoxNo[2] = 2;
            LightBoxStopBoxNo[3] = 3;
            LightBoxStopBoxNo[4] = 4;
            LightBoxStopBoxNo[5] = 21;
        }

        iTotalEffStep = iTotalLightBoxCnt * iDefaultTurnRound + LightBoxStopBoxNo[0];
        iRunLoopCheckCnt = (iTotalEffStep - iTotalLightBoxCnt) / iTotalLightBoxCnt;
        SetFinlaAns(iTotalEffStep);
    }
    #endregion

    //Util
    private string ShowWinAmount(int iWinAmount)
    {
        // Integer division truncates the amount: 1,234,567,890 shows as $1,234M, 2,500,000 as
        // $2,500K and 999,999 as $999,999, with digits grouped by the current culture through
        // "n0".
        string strRet = string.Empty;

        if (iWinAmount >= 1000000000)
        {
            strRet = "$" + (iWinAmount / 1000000).ToString("n0") + "M";
        }
        else if (iWinAmount >= 1000000)
        {
            strRet = "$" + (iWinAmount / 1000).ToString("n0") + "K";
        }
        else
        {
            strRet = "$" + iWinAmount.ToString("n0");
        }

        return strRet;
    }

    IEnumerator DoWaitTime(float fWaitTime)
    {
        yield return new WaitForSeconds(fWaitTime); //等待delayTime后执行下面的代码

        // After the delay this sets _SHOW_RESULT and shows the result screen; ShowResult then sets
        // _END directly.
        NowGameStatus = GAME_STATUS._SHOW_RESULT;
        ShowTotalWinCoinFace();
        ShowResult();
    }
}
