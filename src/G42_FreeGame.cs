using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// G42's free game, the wild reels: when the free spins start the free-game background fades in and a wild wheel
/// stands over each reel (G42_FSWildSymbolWheelCtrl, beside the multiplier wheel G42_FSNumWheelCtrl); each free
/// spin turns them with the reels, and they stop on the wild over every reel the server's result turns wild, blank
/// over the others, the multiplier wheel on the number the server multiplied the spin's win by (free_multiple). When the free spins end the wheels go and the background fades out. PlayPerform returns how
/// long the change takes.
/// </summary>
public class G42_FreeGame : FreeGameBase
{
    public G42_FSWildSymbolWheelCtrl m_WildWheelCtrl;
    public G42_FSNumWheelCtrl m_NumWheelCtrl;
    public GameObject m_WildWheelRoot;
    public TweenAlpha _FreeGameBG;
    public AudioManager m_AudioManager;
    public float BgChangeTime = 0.5f;
    public float DelayTime = 1f;

    /// <summary>
    /// The wild wheels' pictures (G42_FSWildSymbolWheel's index: 0 blank, 1 the wild).
    /// </summary>
    private const int BLANK = 0;
    private const int WILD = 1;

    private bool m_bIsRunning = false;

    public override bool IsRunning
    {
        get { return m_bIsRunning; }
    }

    void Start()
    {
        m_WildWheelCtrl.Init(m_AudioManager);
        m_WildWheelRoot.SetActive(false);
        NetworkConnt.Instance.SendSpinEvent += OnSendSpin;
        NetworkConnt.Instance.ReceiveSpinEvent += OnReceiveSpin;
    }

    void OnDestroy()
    {
        NetworkConnt.Instance.SendSpinEvent -= OnSendSpin;
        NetworkConnt.Instance.ReceiveSpinEvent -= OnReceiveSpin;
    }

    public override float PlayPerform(int[] nResultAry)
    {
        float fTime = 0f;
        if (IsStarted)
        {
            FadeFreeGameBG(0f, 1f);
            m_WildWheelRoot.SetActive(true);
            m_WildWheelCtrl.InitWheel(new int[m_WildWheelCtrl.m_WildSymbolWheel.Length]);
            m_bIsRunning = true;
            IsStarted = false;
            fTime = BgChangeTime + DelayTime;
        }
        if (IsEnding)
        {
            FadeFreeGameBG(1f, 0f);
            m_WildWheelRoot.SetActive(false);
            m_bIsRunning = false;
            IsEnding = false;
            fTime = BgChangeTime + DelayTime;
        }
        return fTime;
    }

    /// <summary>
    /// A free spin goes out: the wild wheels turn, each through blanks and wilds.
    /// </summary>
    private void OnSendSpin(object sender, EventArgs e)
    {
        if (!m_bIsRunning)
        {
            return;
        }
        int[][] fake = new int[m_WildWheelCtrl.m_WildSymbolWheel.Length][];
        for (int i = 0; i < fake.Length; i++)
        {
            fake[i] = new int[] { BLANK, WILD, BLANK, BLANK, WILD, BLANK };
        }
        m_WildWheelCtrl.SpinAllWheel(fake);
        m_NumWheelCtrl.SpinWheel();
    }

    /// <summary>
    /// The free spin's result: each wild wheel stops on the wild when the rows shown of its reel are all wild, the
    /// multiplier wheel on the spin's multiplier.
    /// </summary>
    private void OnReceiveSpin(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
        IList reels = m_bIsRunning ? args.m_Data["reels"] as IList : null;
        if (reels == null)
        {
            return;
        }
        int wheels = m_WildWheelCtrl.m_WildSymbolWheel.Length;
        int perReel = reels.Count / wheels;
        int[] stops = new int[wheels];
        for (int i = 0; i < wheels; i++)
        {
            stops[i] = WILD;
            for (int j = 1; j < perReel - 1; j++)
            {
                if (Convert.ToInt32(reels[i * perReel + j]) != GameData.Instance.WildID)
                {
                    stops[i] = BLANK;
                }
            }
        }
        m_WildWheelCtrl.StopAllWheel(stops);
        m_NumWheelCtrl.StopWheel(Convert.ToInt32(args.m_Data["free_multiple"]));
    }

    private void FadeFreeGameBG(float fFrom, float fTo)
    {
        _FreeGameBG.enabled = false;
        _FreeGameBG.Reset();
        _FreeGameBG.from = fFrom;
        _FreeGameBG.to = fTo;
        _FreeGameBG.duration = BgChangeTime;
        _FreeGameBG.enabled = true;
    }
}
