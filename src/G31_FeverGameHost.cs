using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// G31 fever game: the diamonds (code 2) that started it are locked in their cells, each worth an
/// amount, and the reels respin around them; each new diamond locks too and gives the respins back,
/// until the respins run out or every cell shown holds a diamond. The mine car carries the reels to
/// the fever and back (G31_FeverTransitCtrl: the car transit, the backgrounds, the lock frames on
/// the cells), the top bar switches to the fever's, and each diamond shows its amount
/// (G31_DiamondSymbolCtrl). Each respin is asked of the server (ENTER_FEVER_NEXT_LEVEL). The
/// mine-car feature sees the scene's instance: whether the feature is running inside a fever round,
/// and the flag it sets when it has finished there.
/// </summary>
public class G31_FeverGameHost : FeverGameBasePlus
{
    private enum FeverState
    {
        NONE,
        TRANSIT,
        SPIN,
        STOP,
        RESULT,
        END,
        DELAY = 100,
        SUSPEND = 200,
    }

    private enum FeverDataKind
    {
        LEVEL = 2,
        RECOVER = 3,
        RESULT = 4,
        INIT = 5,
    }

    private enum FeverDataKey
    {
        WHEEL = 1,
        LOCKED = 2,     // 1 for a locked diamond, cell wheel * 5 + row
        VALUES = 3,     // the amount of each locked diamond
        WINS = 4,
        TOTALWIN = 5,
        RESPIN = 6,
    }

    private const int m_iDiamondID = 2;

    public static G31_FeverGameHost Instance { get; private set; }

    public bool m_bIsFeatureInFefer = false;   // the feature was started by the fever round
    public bool m_bIsFeatureEnd = false;       // set by G31_FeatureGameHost when it ends in fever

    public MainGameHostVer2 m_MainGameHostVer2;
    public G31_FeverTransitCtrl m_FeverTransitCtrl;
    public G31_DiamondSymbolGroup m_DiamondSymbolGroup;
    public float m_fTransitTime = 2f;

    private FeverState m_State = FeverState.NONE;
    private FeverState m_NextState;
    private float m_fDelay;
    private Timer m_Timer = new Timer();
    private bool m_bIsEnding = true;
    private int[] m_LockAry;
    private int[] m_ValueAry;
    private int m_iRespin;

    public override bool IsEnding
    {
        get { return m_bIsEnding; }
    }

    void Awake()
    {
        Instance = this;
        SymbolMax = 5;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
        ListenFeverNextLevel(false);
    }

    /// <summary>
    /// Three or more diamonds in the rows shown (1 to 3).
    /// </summary>
    public override bool CheckClientHaveFever(int[] nResultAry)
    {
        int count = 0;
        for (int i = 0; i < nResultAry.Length; i++)
        {
            if (i % SymbolMax >= 1 && i % SymbolMax <= 3 && nResultAry[i] == m_iDiamondID)
                count++;
        }
        return count >= 3;
    }

    public override void EnterFeverGame(IDictionary dataDic)
    {
        m_bIsEnding = false;
        m_bIsFeatureInFefer = false;
        m_TotalWin = 0;
        ListenFeverNextLevel(true);
        // The mine car carries the reels to the fever.
        m_ResultArray = m_MainGameHostVer2.GetDataBufferAry();
        m_FeverTransitCtrl.SetWheelData(m_ResultArray);
        m_FeverTransitCtrl.m_FeverTopBarTween.TweenAlphaMainGameDisappear();
        m_FeverTransitCtrl.m_FeverTopBarTween.TweenAlphaFeverReset();
        m_FeverTransitCtrl.BackgroundOriginFadeOut();
        m_FeverTransitCtrl.OpenCarAnim();
        // A round left pending is asked for again once the car has arrived, as a new one is.
        Delay(m_fTransitTime, FeverState.TRANSIT);
    }

    void Update()
    {
        switch (m_State)
        {
            case FeverState.STOP:
                if (m_MainGameHostVer2.m_WheelStateController.IsAllStop())
                    SwitchState(FeverState.RESULT);
                break;
            case FeverState.DELAY:
                if (m_Timer.IsAbove(m_fDelay, true))
                    SwitchState(m_NextState);
                break;
        }
    }

    private void Delay(float fTime, FeverState next)
    {
        m_NextState = next;
        m_fDelay = fTime;
        m_Timer.Reset();
        m_State = FeverState.DELAY;
    }

    private void SwitchState(FeverState state)
    {
        m_State = state;
        switch (state)
        {
            case FeverState.TRANSIT:
                // The car has arrived: the fever background, and the frames on the diamonds.
                m_FeverTransitCtrl.CarAnimCallBackToFadeInFeverBG();
                m_FeverTransitCtrl.TransitEndAndOpenObject();
                m_FeverTransitCtrl.ResetSpAndOpenFeverFrame();
                m_FeverTransitCtrl.ChangeMGWheelSymToFeverFrame();
                SendNextLevel(-1);
                break;
            case FeverState.SPIN:
                m_MainGameHostVer2.m_WheelStateController.SpinAll();
                SendNextLevel(0);
                break;
            case FeverState.RESULT:
                m_FeverTransitCtrl.SetWheelData(m_ResultArray);
                m_FeverTransitCtrl.RecoveryToSetFeverFrame(m_ResultArray);
                m_FeverTransitCtrl.ShowFeverFrame();
                m_FeverTransitCtrl.ChangeMGWheelSymToFeverFrame();
                ShowDiamonds();
                SetWinNum(m_TotalWin, true);
                Delay(1f, m_iRespin > 0 ? FeverState.SPIN : FeverState.END);
                break;
            case FeverState.END:
                // The car takes the reels back to the main game with the fever's total.
                m_DiamondSymbolGroup.ResetAllObj();
                m_FeverTransitCtrl.HideFeverFrame();
                m_FeverTransitCtrl.ResetAllFeverFrameObj();
                m_FeverTransitCtrl.CloseFeverCarWhenFeverEnd();
                m_FeverTransitCtrl.m_FeverTopBarTween.TweenAlphaFeverDisappear();
                m_FeverTransitCtrl.m_FeverTopBarTween.TweenAlphaMainGameReset();
                SetWinNum(m_TotalWin, false);
                ListenFeverNextLevel(false);
                m_State = FeverState.NONE;
                m_bIsEnding = true;
                break;
        }
    }

    /// <summary>
    /// Each locked diamond in view shows its amount.
    /// </summary>
    private void ShowDiamonds()
    {
        for (int i = 0; i < m_LockAry.Length && i < m_DiamondSymbolGroup.m_DiamondSymAry.Length; i++)
        {
            int row = i % SymbolMax;
            if (m_LockAry[i] != 1 || row < 1 || row > 3)
                continue;
            G31_DiamondSymbolCtrl diamond = m_DiamondSymbolGroup.m_DiamondSymAry[i].GetComponent<G31_DiamondSymbolCtrl>();
            if (!diamond.gameObject.activeSelf)
            {
                diamond.gameObject.SetActive(true);
                diamond.DiamondSpAnimPlay();
            }
            diamond.SetTopLabel(m_ValueAry[i].ToString("N0"));
        }
    }

    private void SendNextLevel(int iChoose)
    {
        m_State = FeverState.SUSPEND;
        FeverSendNextLevelOrTour(iChoose);
    }

    protected override void OnFeverNextLevel(IList data, int iFeverID)
    {
        SetData(data);
        switch ((FeverDataKind)iFeverID)
        {
            case FeverDataKind.INIT:
            case FeverDataKind.RECOVER:
                SwitchState(FeverState.RESULT);
                break;
            default:
                m_MainGameHostVer2.m_WheelStateController.StopAll(m_ResultArray, null, WheelManager.StopMode.Normal);
                m_State = FeverState.STOP;
                break;
        }
    }

    private void SetData(IList data)
    {
        foreach (IDictionary field in data)
        {
            object value = field["value"];
            switch ((FeverDataKey)Convert.ToInt32(field["key"]))
            {
                case FeverDataKey.WHEEL: m_ResultArray = FeverData.Instance.GetWheelDataToArray((IList)value); break;
                case FeverDataKey.LOCKED: m_LockAry = FeverData.Instance.GetWheelDataToArray((IList)value); break;
                case FeverDataKey.VALUES: m_ValueAry = FeverData.Instance.GetWheelDataToArray((IList)value); break;
                case FeverDataKey.WINS: m_CurrentWin = Convert.ToDouble(value); break;
                case FeverDataKey.TOTALWIN: m_TotalWin = Convert.ToDouble(value); break;
                case FeverDataKey.RESPIN: m_iRespin = Convert.ToInt32(value); break;
            }
        }
    }
}
