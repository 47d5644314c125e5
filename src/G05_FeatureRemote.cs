/*
 * Runs a timed slot-game feature animation through a per-frame state machine over
 * FeatureActionState, with a timer that restarts whenever the status changes. A caller starts it
 * with StartFeature, which enters Opening. PlayShowTimeByResult fills one table row and one bottle
 * index per hit wheel, and PlayEnding later switches to Ending. Opening leads to Prepare, and
 * Prepare enters ShowTime once per recorded play. Each ShowTime throws a bottle clip, shows a
 * break sprite, asks MainGameHost to turn that cell wild, counts the play and goes back to
 * Prepare. One AudioSource is made per clip in Start, and its volume follows the global sound
 * flag.
 */
using UnityEngine;
using AnimationOrTween;

public class G05_FeatureRemote : FeatureRemote {
    /// <summary>
    /// Each value is used as an index into m_AudioSound, so this order must match the clip order in
    /// m_AudioClip. PlayAudio ignores any value at or beyond the clip count.
    /// </summary>
    private enum G05_FeatureSound {
        Trigger,
        ThrowBottle,
        BottleBreak,
        End,
        Background
    }
    private const string m_strPrefixName_0 = "G05_MG_Symbol_Break_0";
    /// <summary>
    /// This prefix is assigned to the chosen break sprite just before it is shown and played.
    /// </summary>
    private const string m_strWaterPrefixName_0 = "G05_MG_Feature_Water";
    private const string m_strPrefixName_1 = "_000";
    
    /// <summary>
    /// These are the five overlay animations. Initializing activates them with their sprites
    /// hidden, so later states only toggle visibility. All except WaitingAction get hideWhenEnd.
    /// </summary>
    public UISpriteAnimationPlus OpeningAction;
    public UISpriteAnimationPlus WaitingAction;
    public UISpriteAnimationPlus ShowTimeAction;
    public UISpriteAnimationPlus EndingAction;
    public UISpriteAnimationPlus BeforeEndingAction;
    /// <summary>
    /// This single Animation holds the bottle-throw clips. Their names are copied in enumeration
    /// order into m_strButtleAniName, and m_iButtleIndex picks one.
    /// </summary>
    public Animation m_Buttle;
    public MainGameHost m_MainGameHost;
    /// <summary>
    /// Break sprites are indexed by the same m_iButtleIndex used to pick the bottle clip.
    /// </summary>
    public UISpriteAnimationPlus[] m_BreakSymbolAry;
    
    /// <summary>
    /// Holds the global sound flag as last seen. UpdateState compares it every frame and reapplies
    /// volumes when the flag changes.
    /// </summary>
    public bool m_bNowSoundOn;
    private AudioSource[] m_AudioSound;
    public AudioClip[] m_AudioClip;

    /// <summary>
    /// Read through IsEnding. Opening clears it. It is set when Prepare has run the last play, or
    /// when Ending finishes.
    /// </summary>
    public bool m_bIsEnding = false;
    private FeatureActionState _status = FeatureActionState.Initializing;
    /// <summary>
    /// When _status differs from this value, UpdateState treats the frame as the first frame of a
    /// new state and resets _statusTimer.
    /// </summary>
    private FeatureActionState _lastStatus;
    private Timer _statusTimer = new Timer();

    /// <summary>
    /// Indexes both m_strButtleAniName and m_BreakSymbolAry. The throw is skipped when it is -1 or
    /// past the clip count.
    /// </summary>
    private int m_iButtleIndex;
    private string[] m_strButtleAniName;

    private int m_iTotalPlayCount;  //紀錄會有幾次表演
    private int m_iCurrentPlayCount; //紀錄當前表演次數

    /// <summary>
    /// Holds one bottle index per play. ShowTime copies the entry for the current play into
    /// m_iButtleIndex on entry.
    /// </summary>
    private int[] m_iButtleIndexAry;
    /// <summary>
    /// Each row is one play: the wheel index, the 1-based row from GetFeatureHitArray, and the
    /// converted break-symbol index.
    /// </summary>
    private int[,] m_iWheelNeedChangeAry;
    /// <summary>
    /// Ensures the break sprite starts only once per ShowTime. It also gates the wild change at 1.8
    /// seconds.
    /// </summary>
    private bool m_bChangeSymbol;

    public FeatureActionState Status
    {
        get
        {
            return _status;
        }
    }
    /// <summary>
    /// Only true in WaitingForPlay. Initializing reaches that state after setup, and Ending reaches
    /// it after finishing.
    /// </summary>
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
            return true;
        }
    }
    public override bool NeedCheckResult
    {
        get
        {
            return true;
        }
    }
    // Use this for initialization
    void Start() {
        _status = FeatureActionState.Initializing;
        m_iTotalPlayCount = 0;
        m_iCurrentPlayCount = 0;

        if (m_AudioClip != null)
        {
            // Creates one source per clip on this GameObject, in clip order, so enum values map to
            // sources. If m_AudioClip is null, m_AudioSound stays null and PlayAudio returns
            // early.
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
    void Update() {

        UpdateState();
    }
    private void UpdateState()
    {
        // A status assigned inside a case only counts as dirty on the next frame. So each state's
        // entry block runs one frame after the switch, and its timer starts from that frame.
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
            // Runs once. It fills the bottle clip-name list and discards the returned name. It
            // moves straight to WaitingForPlay and deactivates the bottle and all break sprites
            // until they are needed.
            case FeatureActionState.Initializing:
                {
                    GetSymbolIndexMappingAnimation(m_Buttle, 0);
                    _status = FeatureActionState.WaitingForPlay;
                    OpeningAction.gameObject.SetActiveRecursively(true);
                    WaitingAction.gameObject.SetActiveRecursively(true);
                    ShowTimeAction.gameObject.SetActiveRecursively(true);
                    EndingAction.gameObject.SetActiveRecursively(true);
                    BeforeEndingAction.gameObject.SetActiveRecursively(true);
                    OpeningAction.ShowSprite(false);
                    WaitingAction.ShowSprite(false);
                    ShowTimeAction.ShowSprite(false);
                    EndingAction.ShowSprite(false);
                    BeforeEndingAction.ShowSprite(false);

                    WaitingAction.PlaySpriteAnim(false);
                    OpeningAction.hideWhenEnd = true;
                    ShowTimeAction.hideWhenEnd = true;
                    EndingAction.hideWhenEnd = true;
                    BeforeEndingAction.hideWhenEnd = true;

                    for (int i = 0; i < m_BreakSymbolAry.Length; ++i)
                        m_BreakSymbolAry[i].gameObject.SetActiveRecursively(false);
                    m_Buttle.gameObject.SetActiveRecursively(false);
                    break;
                }
            case FeatureActionState.Opening:
                // On entry it resets the play counter and the ending flag, then plays the opening
                // animation and the trigger sound. After 0.45 seconds it moves to Prepare and
                // starts the waiting animation.
                if (statusDirty)
                {
                    m_bIsEnding = false;
                    m_iCurrentPlayCount = 0;

                    OpeningAction.ShowSprite(true);
                    OpeningAction.PlaySpriteAnim(true);
                    Debug.Log("Play Opening", Debug.PrintLevel.all);
                    this.PlayAudio(G05_FeatureSound.Trigger);
                }

                if (_statusTimer.IsAbove(0.45f, true))
                {
                    _status = FeatureActionState.Prepare;

                    WaitingAction.ShowSprite(true);
                    WaitingAction.PlaySpriteAnim(true);

                }

                break;
            case FeatureActionState.Prepare:
                {
                    if (statusDirty)
                    { 
                        _lastStatus = _status;
                        WaitingAction.ShowSprite(true);
                        Debug.Log("Play Prepare", Debug.PrintLevel.all);
                    }
                    else
                    {
                        OpeningAction.ShowSprite(false);
                    }

                    // With plays left, ShowTime starts after 1 second. Once the counter equals the
                    // total, including a total of zero, m_bIsEnding is set after 1 second. The
                    // status stays Prepare until PlayEnding is called. For example, with a total
                    // of 2 the path is Prepare, ShowTime, Prepare, ShowTime, Prepare, and only
                    // then is the ending flag set.
                    if (m_iCurrentPlayCount < m_iTotalPlayCount)
                    {
                        if (_statusTimer.IsAbove(1.0f, true))  //計時器計時超過1秒時，animation進入ShowTime
                        {
                            Debug.Log(" Prepare to Show Time", Debug.PrintLevel.all);
                            _status = FeatureActionState.ShowTime;
                        }
                    }
                    else if(m_iCurrentPlayCount == m_iTotalPlayCount)
                    {
                        if (_statusTimer.IsAbove(1.0f, true))  //計時器計時超過1秒時，animation結束
                        {
                            m_bIsEnding = true;
                           
                        }
                    }
                }
                break;
            case FeatureActionState.ShowTime:
                {
                    if (statusDirty)
                    {
                     
                        // Without a table entry for this play, m_iButtleIndex keeps the value set
                        // by a PlayShowTime overload.
                        if(m_iButtleIndexAry != null && m_iButtleIndexAry.Length > m_iCurrentPlayCount)
                        {
                            m_iButtleIndex = m_iButtleIndexAry[m_iCurrentPlayCount];
                        }

                        m_bChangeSymbol = false;
                        ShowTimeAction.ShowSprite(true);
                        ShowTimeAction.PlaySpriteAnim(true);
                        Debug.Log("Play ShowTime", Debug.PrintLevel.all);
                    }
                    else if(_statusTimer.GetTime() >= 1.2f)
                    {
                        WaitingAction.ShowSprite(true);
                    }
                    else
                    {
                        WaitingAction.ShowSprite(false);
                    }

                    // Runs from 1 second on, once the bottle clip has stopped. At 0.7 seconds the
                    // throw starts, and this branch waits until it has finished playing.
                    if(_statusTimer.GetTime() >= 1.0f && m_Buttle.isPlaying == false)
                    {
                        if(m_bChangeSymbol == false)
                        {
                            m_bChangeSymbol = true;
                            m_Buttle.gameObject.SetActiveRecursively(false);
                            if (m_BreakSymbolAry.Length > 0)
                            {
                                if (m_iWheelNeedChangeAry.Length >= 3)
                                {
                                    int iBreakSymIndex = m_iWheelNeedChangeAry[m_iCurrentPlayCount, 2];
                                    string tmpString = iBreakSymIndex.ToString();
                                    // The fixed water prefix is applied to the break sprite chosen
                                    // by the bottle index before it is shown and played.
                                    m_BreakSymbolAry[m_iButtleIndex].namePrefix = m_strWaterPrefixName_0; 

                                    PlayAudio(G05_FeatureSound.BottleBreak);
                                    m_BreakSymbolAry[m_iButtleIndex].ShowSprite(true);
                                    m_BreakSymbolAry[m_iButtleIndex].gameObject.SetActiveRecursively(true);
                                    m_BreakSymbolAry[m_iButtleIndex].PlaySpriteAnim(true);

                                   
                                }
                            }
                            else
                            {
                                Debug.Log("!!!FeatureRemote m_BreakSymbolAry is Null", Debug.PrintLevel.all);
                            }
                        }

                        // At 1.8 seconds MainGameHost turns the cell in columns 0 and 1 of the
                        // current row wild. The play counter then advances, and Prepare decides
                        // between the next throw and the end.
                        if (_statusTimer.GetTime() >= 1.8f && m_bChangeSymbol == true)
                        {
                            if (m_MainGameHost != null)
                            {
                                int iWheelIndex = m_iWheelNeedChangeAry[m_iCurrentPlayCount, 0];
                                int iChangeSymIndex = m_iWheelNeedChangeAry[m_iCurrentPlayCount, 1];
                                m_MainGameHost.FeatureGameChangeSymbolToWild(iWheelIndex, iChangeSymIndex);
                            }
                            else
                            {
                                Debug.Log("!!!FeatureRemote m_MainGameHost is Null", Debug.PrintLevel.all);
                            }

                            m_iCurrentPlayCount++;
                            _status = FeatureActionState.Prepare;
                        }
                    }
                    else if (_statusTimer.GetTime() > 0.7f && _statusTimer.GetTime() < 0.7f + Time.deltaTime && m_Buttle.isPlaying == false)
                    {
                        this.PlayAudio(G05_FeatureSound.ThrowBottle);
                        Debug.Log("Play buttle fly-" + m_iButtleIndex, Debug.PrintLevel.all);

                        // The throw sound has already played even when the index is out of range
                        // and the clip is skipped.
                        if (m_iButtleIndex != -1 && m_iButtleIndex < m_strButtleAniName.Length)
                        {
                            Debug.Log("Play buttle fly-" + m_strButtleAniName[m_iButtleIndex], Debug.PrintLevel.all);
                            m_Buttle.gameObject.SetActiveRecursively(true);
                            m_Buttle.Play(m_strButtleAniName[m_iButtleIndex]);
                        }
                    }

                }
                break;
            case FeatureActionState.Ending:
                // On entry it plays BeforeEndingAction. On later frames it stops and resets the
                // waiting animation.
                if (statusDirty)
                {
                    BeforeEndingAction.ShowSprite(true);
                    BeforeEndingAction.PlaySpriteAnim(true);
                    Debug.Log("Play Ending", Debug.PrintLevel.all);
                }
                else
                {
                    WaitingAction.ShowSprite(false);
                    WaitingAction.PlaySpriteAnim(false);
                    WaitingAction.ResetSpriteAnim();
                }

                if (_statusTimer.GetTime() > 0.5f && _statusTimer.GetTime() < 0.5f + Time.deltaTime)
                {
                    PlayAudio(G05_FeatureSound.End);
                }

                // The end sound plays just after 0.5 seconds and the ending animation starts just
                // after 1.0 second. From 1.5 seconds on, the feature hides the animation, returns
                // to WaitingForPlay and raises the ending flag. Between those times,
                // BeforeEndingAction is hidden once EndingAction is enabled.
                if (_statusTimer.GetTime() > 1.0f && _statusTimer.GetTime() < 1.0f + Time.deltaTime)
                {
                    Debug.Log("Play Ending2", Debug.PrintLevel.all);
                    EndingAction.ShowSprite(true);
                    EndingAction.PlaySpriteAnim(true);
                }
                else if (_statusTimer.GetTime() >= 1.5f )
                {
                    EndingAction.ShowSprite(false);
                    EndingAction.ResetSpriteAnim();

                    _status = FeatureActionState.WaitingForPlay;

                    m_bIsEnding = true;
                   
                }
                else if (EndingAction.enabled == true)
                {
                    BeforeEndingAction.ShowSprite(false);
                    BeforeEndingAction.ResetSpriteAnim();
                }
                break;
            case FeatureActionState.WaitingForPlay:
                break;
        }
    }

    /// <summary>
    /// Background is the only sound that PlayAudio sets to loop, so it keeps playing until
    /// PlayEnding stops all audio.
    /// </summary>
    public override void StartFeature()
    {      
        _status = FeatureActionState.Opening;
        PlayAudio(G05_FeatureSound.Background);
    }
    /// <summary>
    /// Plays the prepare.
    /// </summary>
    public override void PlayPrepare()
    {
        _status = FeatureActionState.Prepare;
    }

    /// <summary>
    /// Counts the wheels with a hit, sizes both tables to that count, then fills them in wheel
    /// order. m_iTotalPlayCount is assigned last, and Prepare compares the play counter against it.
    /// </summary>
    public override void PlayShowTimeByResult(int[,] iFeatureDataAry, int[] iResultAry)
    {
        //轉輪結果回來後，呼叫此函式準備表演AIWild轉換animation。
        int i = 0;
        int j = 0;
        int playCount = 0;
        int iBroSymIndex;
        int[] iFeatureHitAry = GetFeatureHitArray(iFeatureDataAry);

        for (j = 0; j < iFeatureHitAry.Length; j++)
        {
            if (iFeatureHitAry[j] != -1)
            {
                playCount++;
            }
        }
        m_iWheelNeedChangeAry = new int[playCount, 3];
        m_iButtleIndexAry = new int[playCount];
        i = 0;

        for (j = 0; j < iFeatureHitAry.Length; j++)
        {
            if (iFeatureHitAry[j] != -1)
            {
                m_iWheelNeedChangeAry[i, 0] = j;  //哪個轉輪 
                m_iWheelNeedChangeAry[i, 1] = iFeatureHitAry[j]; //哪個button
                //用哪個表演吧瓶子打破
                iBroSymIndex = iResultAry[j * 5 + iFeatureHitAry[j]]; 
                Debug.Log(" breakSymIndex :((((((((" + iBroSymIndex, Debug.PrintLevel.all);
                m_iWheelNeedChangeAry[i, 2] = GameData.Instance.convertToSymbolIndex(iBroSymIndex);

                // Bottle clips are laid out three per wheel. For example, wheel 2 row 3 gives
                // (2-1)*3+3-1 = 5.
                m_iButtleIndexAry[i] = (j - 1) * 3 + iFeatureHitAry[j] - 1;
                i++;
            }
        }

        Debug.Log("playCount " + playCount, Debug.PrintLevel.all);
        m_iTotalPlayCount = playCount;
    }

    /// <summary>
    /// Plays the content.
    /// </summary>
    public void PlayShowTime(int iWheel, int iSymbol)
    {
        // Uses the same wheel and row layout as PlayShowTimeByResult. On ShowTime entry this index
        // is replaced if the table has an entry for the current play.
        m_iButtleIndex = (iWheel-1) * 3 + iSymbol - 1;
        _status = FeatureActionState.ShowTime;
    }

    public void PlayShowTime(int aniIndex)
    {
        m_iButtleIndex = aniIndex;
        _status = FeatureActionState.ShowTime;
    }
    public void PlayShowTimeTest()
    {
        m_iButtleIndex = 11;
        _status = FeatureActionState.ShowTime;
    }
    /// <summary>
    /// Stopping all audio also ends the looping background sound before the Ending state runs.
    /// </summary>
    public override void PlayEnding()
    {
        _status = FeatureActionState.Ending;
        StopAllAudio();
    }
    /// <summary>
    /// Featureの動畫顯示
    /// </summary>
    private void FeatureActivty(bool show)
    {
        OpeningAction.gameObject.SetActiveRecursively(show);
        WaitingAction.gameObject.SetActiveRecursively(show);
        ShowTimeAction.gameObject.SetActiveRecursively(show);
        EndingAction.gameObject.SetActiveRecursively(show);
        BeforeEndingAction.gameObject.SetActiveRecursively(show);
    }

    /// <summary>
    /// Rebuilds m_strButtleAniName from the clip states in the order the Animation enumerates them.
    /// It returns the name at the given index, or an empty string if there is no such index.
    /// </summary>
    private string GetSymbolIndexMappingAnimation(Animation animations, int index)
    {
        int count = 0;
        string outputName = string.Empty;

        Debug.Log("get mapping index" + index, Debug.PrintLevel.all);

        m_strButtleAniName = new string[animations.GetClipCount()];

        foreach (AnimationState stateAnims in animations)
        {
            Debug.Log("animations name index(" + index + ")" + "name(" + stateAnims.name, Debug.PrintLevel.all);
            m_strButtleAniName[count] = stateAnims.name;

            if (count == index)
                outputName = stateAnims.name;

            count++;
        }

        return outputName;
    }

    private void PlayAudio(G05_FeatureSound pSoundIndex)
    {
        // An out-of-range sound is ignored. A sound that is already playing is not restarted. When
        // global sound is off nothing starts, and turning sound on later does not start it
        // afterwards.
        if (m_AudioSound == null || m_AudioSound.Length == 0 || m_AudioSound.Length <= (int)pSoundIndex)
        {
            return;
        }

        if (GameManager.Instance.m_bIsSoundOn == true && m_AudioSound[(int)pSoundIndex].isPlaying == false)
        {
            if (pSoundIndex == G05_FeatureSound.Background)
                m_AudioSound[(int)pSoundIndex].loop = true;

            m_AudioSound[(int)pSoundIndex].Play();
        }
    }

    private void StopFeatureAudio(G05_FeatureSound pSoundIndex)
    {
        if (m_AudioSound == null || m_AudioSound.Length == 0 || m_AudioSound.Length <= (int)pSoundIndex)
        {
            return;
        }

        m_AudioSound[(int)pSoundIndex].Stop();
    }
    /// <summary>
    /// Changes only the volume, so sources that are playing keep playing silently while muted.
    /// </summary>
    public void SetAudioMute(bool pNowSoundOn)
    {
        for (int i = 0; i < m_AudioClip.Length; ++i)
        {
            if(pNowSoundOn == true)
                m_AudioSound[i].volume = 1.0f;
            else
                m_AudioSound[i].volume = 0.0f;
        }
    }

    public void StopAllAudio()
    {
        for (int i = 0; i < m_AudioClip.Length; ++i)
        {
            m_AudioSound[i].Stop();
        }
    }
    public override bool IsHaveBGMusic
    {
        get
        {
            return true;
        }
    }
    /// <summary>
    /// Server data is laid out as [row, wheel] over 3 rows and 5 wheels. Each wheel gets the
    /// 1-based row of its last non -1 cell, or -1 if it has none. For example, a column of -1, 7,
    /// -1 gives 2, and a column of 5, -1, 9 gives 3.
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
                    iDataAry[j] = i + 1;
                    Debug.Log("iDataAry[ " + j + " ] = " + iDataAry[j], Debug.PrintLevel.all);
                }
            }
        }

        return iDataAry;
    }
}
