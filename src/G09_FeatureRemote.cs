/*
 * Runs the bomb feature on a five-wheel result. PlayShowTimeByResult finds the feature symbol in
 * rows 1 to 3 of the flat result, marks which of its eight neighbouring cells hold hits, plays the
 * boom sound and starts the matching G09_FeatureSymbol. Update then drives a timed ShowTime state:
 * it hides the bomb cell, turns it wild after 1.5 seconds and the marked neighbours wild after 2.3
 * seconds, then waits in Ending for that symbol's m_TheEnd before raising IsEnding. UpdateState
 * reads the fields the scan fills, so the scan must run before ShowTime begins. Audio volume
 * follows GameManager's sound flag.
 */
using UnityEngine;

public class G09_FeatureRemote : FeatureRemote
{
    enum G09_FeatureSound
    {
        Boom,
    }


    /// <summary>
    /// One element per visible cell, indexed by wheel * 3 + visible row; element 0's timeline count
    /// also sizes the neighbour mark array.
    /// </summary>
    public G09_FeatureSymbol[] m_FeatureSymbolArray;
    public MainGameHost m_MainGameHost;
    /// <summary>
    /// Result value treated as the bomb symbol.
    /// </summary>
    public int m_iFeatureSymbolID = 4;
    public bool m_bNowSoundOn = false;
    FeatureActionState _status = FeatureActionState.Initializing;
    FeatureActionState _lastStatus = FeatureActionState.Initializing;
    /// <summary>
    /// Reported through IsEnding; raised when the scan finds no bomb or when Ending completes, and
    /// cleared only by StartFeature.
    /// </summary>
    private bool m_bIsEnding = false;
    /// <summary>
    /// Index into m_FeatureSymbolArray of the symbol that plays the boom.
    /// </summary>
    private int m_iBoomStartID = 0;
    /// <summary>
    /// The {wheel, row} pair of the bomb cell, later turned wild by ChangeBoomToWild.
    /// </summary>
    private int[] m_iBoomToWildID;
    /// <summary>
    /// Flat wheel * 5 + row map over the result, where 1 marks a neighbour to turn wild and -1
    /// leaves the cell alone.
    /// </summary>
    private int[] m_iWheelSymbolChangeAry;
    /// <summary>
    /// Both start fields stay -1 when no bomb is found, which ShowTime checks before hiding a
    /// symbol.
    /// </summary>
    private int m_iStartSymIndex = 0;
    private int m_iStartWheel = 0;
    Timer _statusTimer = new Timer();
    /// <summary>
    /// Keeps the 1.5-second bomb-to-wild change to a single run per ShowTime.
    /// </summary>
    private bool m_isChangeBoom;

    public override bool IsEnding
    {
        get { return m_bIsEnding; }
    }

    public override bool NeedChangeResult
    {
        get { return true; }
    }

    public override bool NeedCheckResult
    {
        get { return true; }
    }

    /// <summary>
    /// Scans the flat result (index wheel * 5 + row) for m_iFeatureSymbolID in rows 1 to 3, checks
    /// the feature hit array, indexed [row - 1, wheel], around that cell, and records the neighbour
    /// marks and the bomb position for UpdateState. With no bomb found it only raises the ending
    /// flag.
    /// </summary>
    public override void PlayShowTimeByResult(int[,] iFeatureResultAry, int[] iResultAry)
    {
        m_iStartWheel = -1;
        m_iStartSymIndex = -1;
        m_iBoomToWildID = null;
        if (m_FeatureSymbolArray.Length > 0)
        {
            int iStartIndex;
            // The mark array is sized by the first symbol's timeline count, and the neighbour
            // slots used below run 0 to 7, so it needs at least eight timelines.
            int iTmpStart = m_FeatureSymbolArray[0].m_BoomTimeLineArray.Length;
                int[] iBoomID = new int[iTmpStart];
            for (int i = 0; i < iTmpStart; i++)
            {
                iBoomID[i] = -1;
            }
         
            int iLength=iResultAry.Length;
            m_iWheelSymbolChangeAry = new int[iLength];
            for (int i = 0; i < iLength; i++)
            {
                m_iWheelSymbolChangeAry[i] = -1;
            }
           
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    try{
                    // Only rows 1 to 3 are visible, so rows 0 and 4 are never taken as the bomb
                    // cell.
                    if (j > 0 && j < 4 && iResultAry[i * 5 + j] == m_iFeatureSymbolID)
                    {
                        m_iStartSymIndex = j;
                        m_iStartWheel = i;
                        // Example: a bomb on wheel 2, row 3 gives 2 * 3 + (3 - 1) = 8.
                        iStartIndex = i * 3 + (j - 1);
                        m_iBoomStartID = iStartIndex;
                        Debug.Log("m_iBoomStartID:" + m_iBoomStartID);
                        m_iBoomToWildID = new int[] { i, j };
                        // Slots in iBoomID: 0 upper-left, 1 left, 2 lower-left, 3 above, 4 below,
                        // 5 upper-right, 6 right, 7 lower-right; the row checks keep each lookup
                        // inside rows 1 to 3.
                        if (j -1>0)
                        {
                            if (iFeatureResultAry[j-2, i] > 0)
                            {
                                iBoomID[3] = 1;
                                m_iWheelSymbolChangeAry[i * 5 + j - 1] = 1;
                            }
                        }
                        if (j + 1 < 4)
                        {
                            if (iFeatureResultAry[j, i] > 0)
                            {
                                iBoomID[4] = 1;
                                m_iWheelSymbolChangeAry[i * 5 + j + 1] = 1;
                            }
                        }
                        // i-1 >= 0 includes wheel 0 as a left neighbour, so a bomb on wheel 1 marks
                        // its left side too.
                        if (i - 1 >= 0)
                        {
                            int iWheelIndex = i-1;
                            if (iFeatureResultAry[j - 1, iWheelIndex] > 0)
                            {
                                iBoomID[1] = 1;
                                m_iWheelSymbolChangeAry[iWheelIndex * 5 + j] = 1;
                            }
                            if (j - 1 > 0)
                            {
                                if (iFeatureResultAry[j - 2, iWheelIndex] > 0)
                                {
                                    iBoomID[0] = 1;
                                    m_iWheelSymbolChangeAry[iWheelIndex * 5 + j - 1] = 1;
                                }
                                
                            }
                            if (j + 1 < 4)
                            {
                                if (iFeatureResultAry[j, iWheelIndex] > 0)
                                {
                                    iBoomID[2] = 1;
                                    m_iWheelSymbolChangeAry[iWheelIndex * 5 + j + 1] = 1;
                                }
                            }
                        }
                        // The right neighbour also needs the hit array to have a column for wheel
                        // i + 1.
                        if (i + 1 < 5&&iFeatureResultAry.GetLength(1)>i+1)
                        {
                            int iWheelIndex = i + 1;
                            if (iFeatureResultAry[j - 1, iWheelIndex] > 0)
                            {
                                iBoomID[6] = 1;
                                m_iWheelSymbolChangeAry[iWheelIndex * 5 + j] = 1;
                            }
                            if (j - 1 > 0)
                            {
                                if (iFeatureResultAry[j - 2, iWheelIndex] > 0)
                                {
                                    iBoomID[5] = 1;
                                    m_iWheelSymbolChangeAry[iWheelIndex * 5 + j - 1] = 1;
                                }
                                
                            }
                            if (j + 1 < 4)
                            {
                                if (iFeatureResultAry[j, iWheelIndex] > 0)
                                {
                                    iBoomID[7] = 1;
                                    m_iWheelSymbolChangeAry[iWheelIndex * 5 + j + 1] = 1;
                                }
                            }
                        }
                        // Leaves only the row loop, so each wheel yields at most one bomb; a bomb
                        // on a later wheel overwrites the start fields, while neighbour marks from
                        // every bomb accumulate.
                        break;
                    }
                    }
                    catch (System.Exception err)
                    {
                        // An exception in a cell is logged with its position and the scan moves on
                        // to the next row.
                        Debug.Log(err.Message + "iWheel:" + i + "---iSymIndex" + j);
                    }
                }
            }
            // Plays only when a bomb was found, even when no neighbour was hit.
            if (m_iStartWheel != -1 && iBoomID != null && iBoomID.Length > 0)
            {
                PlayAudio(G09_FeatureSound.Boom);

                PlayBoom(m_iBoomStartID, iBoomID);
                _status = FeatureActionState.ShowTime;
            }
            else
            {
                // With no bomb the feature ends without entering ShowTime.
                m_bIsEnding = true;
            }
        }
    }

    /// <summary>
    /// Builds a 3x5 copy of the server data with its rows reversed: server row 2 becomes row 0 and
    /// server row 0 becomes row 2, and -1 cells stay -1.
    /// </summary>
    private int[,] GetFeatureHitArray(int[,] iServerData)
    {
        int[,] iDataAry = new int[3, 5];
        int[] iWheelIndex = new int[] { 2, 1, 0 };
        for (int k = 0; k < 3; k++)
        {
            for (int j = 0; j < 5; j++)
            {
                iDataAry[k, j] = -1;
                if (iServerData[iWheelIndex[k], j] != -1)
                {
                    iDataAry[k, j] = iServerData[iWheelIndex[k], j];
                    Debug.Log("iDataAry[ " + k + "," + j + " ] = " + iDataAry[k, j]);
                }
            }
        }
        return iDataAry;
    }

    /// <summary>
    /// Clears only the ending flag; the state machine keeps its current state.
    /// </summary>
    public override void StartFeature()
    {
        m_bIsEnding = false;
    }

    public override void PlayPrepare()
    {
    }

    public override void PlayEnding()
    {
    }

    public AudioClip[] m_AudioClip;

    // Use this for initialization
    void Start()
    {
        if (m_AudioClip != null)
        {
            m_AudioSound = new AudioSource[m_AudioClip.Length];
            for (int i = 0; i < m_AudioClip.Length; i++)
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
        UpdateState();
    }

    /// <summary>
    /// Entry work in ShowTime happens only on the frame the state changes, which also restarts the
    /// timer.
    /// </summary>
    private void UpdateState()
    {
        bool bIsStatusChange = false;

        if (_status != _lastStatus)
        {
            _lastStatus = _status;
            _statusTimer.Reset();
            bIsStatusChange = true;
        }

        // audio
        if (GameManager.Instance.m_bIsSoundOn != m_bNowSoundOn)
        {
            m_bNowSoundOn = GameManager.Instance.m_bIsSoundOn;
            SetAudioMute(m_bNowSoundOn);
        }

        switch (_status)
        {
            case FeatureActionState.Initializing:
                // While Initializing, every feature symbol is deactivated on each frame.
                for (int i = 0; i < m_FeatureSymbolArray.Length; i++)
                {
                    m_FeatureSymbolArray[i].gameObject.SetActiveRecursively(false);
                }       
                break;
            case FeatureActionState.Opening:

                break;
            case FeatureActionState.Prepare:

                break;
            case FeatureActionState.ShowTime:
                if (bIsStatusChange)
                {
                    m_isChangeBoom = false;

                    if (m_iStartWheel != -1 && m_iStartSymIndex != -1)
                    {
                        // On entry the host's symbol at the bomb cell is hidden.
                        m_MainGameHost.HideSymbolByWheelIndex(m_iStartWheel, m_iStartSymIndex);
                    }
                }

                // Once the timer's 1.5-second check passes, the bomb cell turns wild once; after
                // the 2.3-second check the marked neighbours turn wild and the state moves to
                // Ending.
                if (_statusTimer.IsAbove(1.5f, false))
                {
                    if (!m_isChangeBoom)
                    {
                        ChangeBoomToWild();
                        m_isChangeBoom = true;
                    }
                }
                if (_statusTimer.IsAbove(2.3f, true))
                {
                    ChangeSymToWild();
                    _status = FeatureActionState.Ending;
                }
                break;
            case FeatureActionState.Ending:
                // Waits for both the timer and the boom symbol's m_TheEnd, so IsEnding stays false
                // until that symbol reaches PlayEnd.
                if (_statusTimer.IsAbove(1, true) && m_FeatureSymbolArray[m_iBoomStartID].m_TheEnd)
                {
                    m_bIsEnding = true;
                    m_FeatureSymbolArray[m_iBoomStartID].gameObject.SetActiveRecursively(false);

                    _status = FeatureActionState.WaitingForPlay;
                }
                break;
            // Idle until a later PlayShowTimeByResult sets ShowTime again.
            case FeatureActionState.WaitingForPlay:
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Walks the 5x5 map and turns each marked cell wild through the host with (wheel, row); the
    /// map needs at least 25 entries.
    /// </summary>
    private void ChangeSymToWild()
    {
        if (m_iWheelSymbolChangeAry != null && m_iWheelSymbolChangeAry.Length > 0)
        {
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    if (m_iWheelSymbolChangeAry[i * 5 + j] != -1)
                    {
                        m_MainGameHost.FeatureGameChangeSymbolToWild(i, j);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns the bomb cell itself wild using the {wheel, row} pair saved by the scan.
    /// </summary>
    private void ChangeBoomToWild()
    {
        if (m_iBoomToWildID != null && m_iBoomToWildID.Length >= 2)
        {
            Debug.Log("Change Symbol :" + m_iBoomToWildID[0] + " : " + m_iBoomToWildID[1]);
            m_MainGameHost.FeatureGameChangeSymbolToWild(m_iBoomToWildID[0], m_iBoomToWildID[1]);
        }
    }

    /// <summary>
    /// iSymbol is wheel * 3 + visible row, so bombs across five wheels and three rows need indexes
    /// 0 to 14; the mark array is passed to the symbol as the same array object.
    /// </summary>
    public void PlayBoom(int iSymbol, int[] iBoomIDAry)
    {
        if (m_FeatureSymbolArray.Length > 0)
        {
            m_FeatureSymbolArray[iSymbol].gameObject.SetActiveRecursively(true);
            m_FeatureSymbolArray[iSymbol].PlayBoomByIDAry(iBoomIDAry);
        }
    }

    #region Audio

    /// <summary>
    /// One source per clip, in clip order, indexed by G09_FeatureSound values.
    /// </summary>
    private AudioSource[] m_AudioSound;

    /// <summary>
    /// Boom is value 0, so one clip suffices; it plays only while sound is on and that source is
    /// idle.
    /// </summary>
    private void PlayAudio(G09_FeatureSound pSoundIndex)
    {
        if (m_AudioSound == null || m_AudioSound.Length == 0 || m_AudioSound.Length <= (int)pSoundIndex)
        {
            return;
        }

        if (GameManager.Instance.m_bIsSoundOn && !m_AudioSound[(int)pSoundIndex].isPlaying)
        {
            m_AudioSound[(int)pSoundIndex].Play();
        }
    }

    /// <summary>
    /// Stops one source regardless of the sound flag and ignores out-of-range values.
    /// </summary>
    private void StopFeatureAudio(G09_FeatureSound pSoundIndex)
    {
        if (m_AudioSound == null || m_AudioSound.Length == 0 || m_AudioSound.Length <= (int)pSoundIndex)
        {
            return;
        }
        m_AudioSound[(int)pSoundIndex].Stop();
    }

    private void StopAllSound()
    {
        if (m_AudioSound == null || m_AudioSound.Length == 0)
        {
            return;
        }

        for (int i = 0; i < m_AudioSound.Length; i++)
        {
            m_AudioSound[i].Stop();
        }
    }

    /// <summary>
    /// Loops over m_AudioClip but writes m_AudioSound, which depends on Start having built one
    /// source per clip.
    /// </summary>
    public void SetAudioMute(bool pNowSoundOn)
    {
        for (int i = 0; i < m_AudioClip.Length; i++)
        {
            if (pNowSoundOn)
            {
                m_AudioSound[i].volume = 1;
            }
            else
            {
                m_AudioSound[i].volume = 0;
            }
        }
    }

    #endregion Audio

    /// <summary>
    /// Feeds a sample whose only 4 sits at index 1, meaning wheel 0, row 1. With the default bomb
    /// ID 4 that gives m_iBoomStartID 0. Hit cells [0,1] and [1,1] are 1, so slots 6 (right) and 7
    /// (lower-right) are marked, along with map entries 6 and 7 for wheel 1, rows 1 and 2.
    /// </summary>
    public void TestBoom()
    {
        int[,] iTest ={{-1,1,-1,-1,-1},
							{-1,1,-1,-1,-1},
							{-1,1,-1,-1,-1}};
        int[] iResultAry = new int[] { 1, 4, 2, 2, 2, 1, 2, 1, 2, 2, 1, 2, 1, 2, 2, 1, 2, 1, 2, 2, 1, 2, 1, 2,2 };
        try
        {
            PlayShowTimeByResult(iTest, iResultAry);
        }
        catch (System.Exception err)
        {
            Debug.Log(err.Message);
        }
    }
}
