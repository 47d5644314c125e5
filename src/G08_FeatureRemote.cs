/*
 * Plays a feature in which hit wheels turn each cell showing m_iFeatureSymbolID into an animated
 * feature symbol. PlayShowTimeByResult builds a table of wheel, row and value from the server data
 * and the result array. It then sets Prepare, or Ending if nothing matched. Update initializes
 * every feature symbol on its first frame, then runs the state machine. Prepare's entry block
 * plays one timeline per table row and hides the reel symbol underneath, and after 3 seconds
 * Ending stops the opening sound and raises IsEnding. PlayEnding writes a fixed symbol index into
 * each recorded cell. HideFeatureObj writes m_iFeatureSymbolID plus the value and clears the
 * count.
 */
using UnityEngine;

public class G08_FeatureRemote : FeatureRemote
{
    /// <summary>
    /// Used as an index into m_AudioSound, so it must match the clip order.
    /// </summary>
    private enum G08_FeatureSound
    {
        Opening
    }

    public MainGameHost m_MainGameHost;
    public bool m_bIsEnding = false;

    private AudioSource[] m_AudioSound;
    public AudioClip[] m_AudioClip;

    private FeatureActionState _status = FeatureActionState.Initializing;
    private FeatureActionState _lastStatus;
    private Timer _statusTimer = new Timer();

    private int m_iTotalPlayCount;  //紀錄會有幾次表演
    /// <summary>
    /// Each row holds a 0-based wheel, a 1-based row and the value from GetFeatureHitArray. Only
    /// the first m_iTotalPlayCount rows are filled.
    /// </summary>
    private int[,] m_iFeatureWildIndexAry;
    private int[] m_iSymbolIndexAry;
    /// <summary>
    /// Indexed as wheel*3 + row-1, which gives three feature symbols per wheel.
    /// </summary>
    public G08_FeatureSymbol[] m_FeatureSymolAry;
    /// <summary>
    /// The result value that marks a cell for the feature. It is also the base added to each row's
    /// value in HideFeatureObj.
    /// </summary>
    public int m_iFeatureSymbolID = 4;

    /// <summary>
    /// Set in Start and cleared on the first Update, so AnimationInit runs once on the first frame
    /// instead of in Start.
    /// </summary>
    private bool bfirstInit = false;
    public bool m_bNowSoundOn;

    public FeatureActionState Status
    {
        get
        {
            return _status;
        }
    }
    public bool isWaiting
    {
        get
        {
            if (_status == FeatureActionState.WaitingForPlay)
                return true;
            else
                return false;
        }
    }
    public override bool IsEnding
    {
        get
        {
            return m_bIsEnding;
        }
    }
    public override bool NeedChangeResult
    {
        get
        {
            return false;
        }
    }
    public override bool NeedCheckResult
    {
        get
        {
            return false;
        }
    }
    // Use this for initialization
    void Start()
    {
        bfirstInit = true;
        m_iTotalPlayCount = 0;

        if (m_AudioClip != null)
        {
            m_AudioSound = new AudioSource[m_AudioClip.Length];
            for (int i = 0; i < m_AudioClip.Length; ++i)
            {
                m_AudioSound[i] = gameObject.AddComponent<AudioSource>();
                m_AudioSound[i].clip = m_AudioClip[i];
                m_AudioSound[i].playOnAwake = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(bfirstInit == true)
        {
            bfirstInit = false;
            AnimationInit();
        }
        UpdateState();
    }
    private void UpdateState()
    {
        bool statusDirty = false;//狀態改變此旗標會被設為true

        if (_status != _lastStatus)
        {
            _lastStatus = _status;
            _statusTimer.Reset();

            statusDirty = true;
        }

        //確認現在音效是否開啟
        if (GameManager.Instance.m_bIsSoundOn != m_bNowSoundOn)
        {
            m_bNowSoundOn = GameManager.Instance.m_bIsSoundOn;
            SetAudioMute(m_bNowSoundOn);
        }

        switch (_status)
        {
            // Neither of these states does any work here. The state stays Opening until
            // PlayShowTimeByResult sets Prepare or Ending.
            case FeatureActionState.Initializing:

                break;
            case FeatureActionState.Opening:      

                break;

            case FeatureActionState.Prepare:
                {
                    // Runs only on the first frame of Prepare, so each timeline starts once.
                    if (statusDirty)
                    {
                        for (int i = 0; i < m_iTotalPlayCount; ++i)
                        {
                            int iWheel = m_iFeatureWildIndexAry[i, 0];
                            int iRow = m_iFeatureWildIndexAry[i, 1];

                            // For example, wheel 2 row 3 maps to feature symbol 2*3+2 = 8.
                            int iAniIndex = iWheel * 3 + (iRow - 1);
                            int iSymbolNum = m_iFeatureWildIndexAry[i, 2];

                            PlayFeatureTimeLine(iAniIndex, iSymbolNum);
                            Debug.Log("Play ShowTime index:" + iAniIndex + " iNumber: " + iSymbolNum, Debug.PrintLevel.all);


                            //在play Time line 時進行symbol的替換，會造成 NormalSymbol 和 Feature Symbol 的動態衝突，
                            //會造成第一個 timelien 被打斷的情況，機制有待改善，暫時以此為方法。
                            m_MainGameHost.HideSymbolByWheelIndex(iWheel, iRow);
                        }
                    }

                    if (_statusTimer.IsAbove(3.0f, true))  //3秒後結束
                    {
                        _status = FeatureActionState.Ending;
                    }
                }
                break;
            case FeatureActionState.ShowTime:
                break;
            // Runs every frame while the status is Ending and has no timed exit. It stays in
            // Ending until StartFeature or PlayShowTimeByResult sets another status.
            case FeatureActionState.Ending:                
                
                StopFeatureAudio(G08_FeatureSound.Opening);
                m_bIsEnding = true;
                break;
            case FeatureActionState.WaitingForPlay:
                break;
        }
    }

    private void AnimationInit()
    {
        for (int i = 0; i < m_FeatureSymolAry.Length; i++)
        {
            m_FeatureSymolAry[i].AnimationInit();
        }
    }
    private void AnimationReset()
    {
        for (int i = 0; i < m_FeatureSymolAry.Length; i++)
        {
            m_FeatureSymolAry[i].AnimationReset();
        }
    }
    /// <summary>
    /// Returns after logging when there are no feature symbols or the index is too large. Otherwise
    /// it resets that symbol's animation before showing it with the given number.
    /// </summary>
    public void PlayFeatureTimeLine(int iSymbolIndex, int number)
    {
        if (m_FeatureSymolAry == null)
        {
            Debug.Log("==== not have Feature Symbol ====", Debug.PrintLevel.all);
            return;
        }
        if (m_FeatureSymolAry.Length == 0 || iSymbolIndex >= m_FeatureSymolAry.Length)
        {
            Debug.Log("==== not have Feature Symbol ====", Debug.PrintLevel.all);
            return;
        }

        m_FeatureSymolAry[iSymbolIndex].AnimationReset();
        m_FeatureSymolAry[iSymbolIndex].FeatureSymbolShowPlus(number);
    }

    public override void StartFeature()
    {
        m_bIsEnding = false;
        _status = FeatureActionState.Opening;
        PlayAudio(G08_FeatureSound.Opening);
    }
    public override void PlayPrepare()
    {
        //Not use now , we wait for result
    }

    /// <summary>
    /// Checks entries 1 to 3 of each wheel's five result entries against m_iFeatureSymbolID. A
    /// match on a wheel with no hit is logged and skipped. For example, wheel 1 row 2 reads entry
    /// 7. The status is set directly, so no separate prepare call is needed.
    /// </summary>
    public override void PlayShowTimeByResult(int[,] iFeatureDataAry, int[] iResultAry)
    {
        //轉輪結果回來後，呼叫此函式準備表演AIWild轉換animation。

        int i = 0;
        int j = 0;
        int playCount = 0;

        int[] iFeatureHitAry = GetFeatureHitArray(iFeatureDataAry);      

        Debug.Log("G08 PlayShowTimeByResult ", Debug.PrintLevel.all);
        for (j = 0; j < iFeatureHitAry.Length; j++)
        {
            if (iFeatureHitAry[j] != -1)
            {
                playCount++;
            }
        }

            // Rows are sized for up to three per wheel with a hit, one per matching row.
            m_iFeatureWildIndexAry = new int[playCount * 3, 3];
            i = 0;

            for (j = 0; j < iFeatureHitAry.Length; j++)
            {
                for(int tmpWheelIndex = 1; tmpWheelIndex < 4; ++tmpWheelIndex)
                {
                    if(iResultAry[j * 5 + tmpWheelIndex] == m_iFeatureSymbolID)
                    {
                        if (iFeatureHitAry[j] != -1)
                        {
                            m_iFeatureWildIndexAry[i, 0] = j;  //哪個轉輪 
                            m_iFeatureWildIndexAry[i, 1] = tmpWheelIndex; //哪個button
                            m_iFeatureWildIndexAry[i, 2] = iFeatureHitAry[j]; //symbol
                            i++;
                        }
                        else
                        {
                            Debug.Log("G08 PlayShowTimeByResult Server Feature Data Error", Debug.PrintLevel.all);
                        }
                    }
                }
            }

            Debug.Log("playCount " + i, Debug.PrintLevel.all);
            m_iTotalPlayCount = i;

            if(m_iTotalPlayCount > 0)
            {
                _status = FeatureActionState.Prepare;
            }
            else
            {
                _status = FeatureActionState.Ending;
            }
    }

    /// <summary>
    /// Writes the fixed index iWildIndex into every recorded cell, then hides the book animation on
    /// all feature symbols.
    /// </summary>
    public override void PlayEnding()
    {
        Debug.Log(" PlayEnding !!!!", Debug.PrintLevel.all);

        if (m_MainGameHost != null)
        {
            int iWildIndex = 8;

            for (int iWheel = 0; iWheel < m_iTotalPlayCount; ++iWheel)
            {
                int iWheelIndex = m_iFeatureWildIndexAry[iWheel, 0]; //目前表演的轉輪(0 base)
                int iRow = m_iFeatureWildIndexAry[iWheel, 1];        //目前表演的連結BTN(1 base)
                m_MainGameHost.FeatureGameChangeSymbolByIndex(iWheelIndex, iRow, iWildIndex);
            }
        }
        for (int i = 0; i < m_FeatureSymolAry.Length; i++)
        {
            m_FeatureSymolAry[i].HideBookAnimation();
        }
    }

    /// <summary>
    /// For example, with a row value of 2 and a feature symbol ID of 4, the cell is set to 6.
    /// Clearing m_iTotalPlayCount at the end makes later PlayEnding and HideFeatureObj calls skip
    /// the cell loop.
    /// </summary>
    public override void HideFeatureObj()
    {
        if (m_MainGameHost != null)
        {
            for (int iWheel = 0; iWheel < m_iTotalPlayCount; ++iWheel)
            {
                //num 轉回 (4,5,6)
                int iWheelIndex = m_iFeatureWildIndexAry[iWheel, 0]; //目前表演的轉輪(0 base)
                int iRow = m_iFeatureWildIndexAry[iWheel, 1];        //目前表演的連結BTN(1 base)
                int iNumber = m_iFeatureWildIndexAry[iWheel, 2];     //要轉換的symbolIndex
                int iNumberToBook = m_iFeatureSymbolID + iNumber;
                m_MainGameHost.FeatureGameChangeSymbolByIndex(iWheelIndex, iRow, iNumberToBook);
            }
        }

        for (int i = 0; i < m_FeatureSymolAry.Length; i++)
        {
            m_FeatureSymolAry[i].AnimationInit();
        }

        m_iTotalPlayCount = 0;
    }

    /// <summary>
    /// Unlike the G05 version, no sound here is set to loop.
    /// </summary>
    private void PlayAudio(G08_FeatureSound pSoundIndex)
    {
        if (m_AudioSound == null || m_AudioSound.Length == 0 || m_AudioSound.Length <= (int)pSoundIndex)
        {
            return;
        }

        if (GameManager.Instance.m_bIsSoundOn == true && m_AudioSound[(int)pSoundIndex].isPlaying == false)
        {
            m_AudioSound[(int)pSoundIndex].Play();
        }
    }

    private void StopFeatureAudio(G08_FeatureSound pSoundIndex)
    {
        if (m_AudioSound == null || m_AudioSound.Length == 0 || m_AudioSound.Length <= (int)pSoundIndex)
        {
            return;
        }

        m_AudioSound[(int)pSoundIndex].Stop();
    }

    public void StopAllAudio()
    {
        for (int i = 0; i < m_AudioClip.Length; ++i)
        {
            m_AudioSound[i].Stop();
        }
    }
    public void SetAudioMute(bool pNowSoundOn)
    {
        for (int i = 0; i < m_AudioClip.Length; ++i)
        {
            if (pNowSoundOn == true)
                m_AudioSound[i].volume = 1.0f;
            else
                m_AudioSound[i].volume = 0.0f;
        }
    }
    public override bool IsHaveBGMusic
    {
        get
        {
            return false;
        }
    }
    /// <summary>
    /// Unlike G05, this stores the server value itself rather than the row number. The last non -1
    /// row of each wheel wins. For example, a column of 1, -1, 3 gives 3.
    /// </summary>
    private int[] GetFeatureHitArray(int[,] iServerData)
    {
        int i, j;
        int wheelCount = 5;
        int[] iDataAry = new int[wheelCount];

        for (j = 0; j < wheelCount; j++)  //最多做五次
        {
            iDataAry[j] = -1;
            for (i = 0; i < 3; i++)  //一次每個輪子做三個symbol
            {
                if (iServerData[i, j] != -1)
                {
                    iDataAry[j] = iServerData[i, j];
                    Debug.Log("iDataAry[ " + j + " ] = " + iDataAry[j], Debug.PrintLevel.all);
                }
            }
        }

        return iDataAry;
    }

    /// <summary>
    /// Feeds fixed arrays through PlayShowTimeByResult, then forces Prepare even if nothing
    /// matched.
    /// </summary>
    public void TestPlayAry()
    {
        int[,] tmpS = new int[3, 5] {  {1, 2, 3, 2, 1},
                                        {1, 2, 3, 2, 1},
                                        {1, 2, 3, 2, 1}};

        int[] tmpResult = new int[25] { 13, 4, 13, 12, 11, 10, 
                                        4, 13, 12, 11, 10, 
                                        12, 4, 12, 11, 10, 
                                        12, 13, 4, 11, 10, 
                                        12, 13, 4, 18
                                    };
        PlayShowTimeByResult( tmpS, tmpResult);    
        _status = FeatureActionState.Prepare;

    }

    /// <summary>
    /// These test helpers play feature symbol 0 with fixed numbers. TestPlay1 goes through the
    /// guarded reset path, while the others call FeatureSymbolShowPlus directly.
    /// </summary>
    public void TestPlay1()
    {
        PlayFeatureTimeLine(0, 1);
    }
    public void TestPlay2()
    {
        m_FeatureSymolAry[0].FeatureSymbolShowPlus(3);
    }

    public void TestPlay3()
    {
        m_FeatureSymolAry[0].FeatureSymbolShowPlus(2);
    }

    public void TestPlay4()
    {
        m_FeatureSymolAry[0].FeatureSymbolShowPlus(1);
    }
}
