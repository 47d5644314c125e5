/*
 * Runs the prize-car feature as a state machine in Update, driven by the result that
 * PlayShowTimeByResult receives. The result yields the grid cells to turn wild and three
 * middle-reel IDs. If both end IDs are the mine-car ID the wild change comes next; otherwise cars
 * run first and their callbacks set MINE_SYMBOL_TO_WILD. After the wild step, the only-middle flag
 * or the first WildSymChangeEndCallBack leads to ALL_STATIC_SYMBOL_SHOW. After 1.5 seconds the
 * changed reel symbols show, and END reinitialises and marks the ending. Coroutines and callbacks
 * write m_FeatureState, and Update acts on it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 特色玩法控制
/// </summary>
public class G31_FeatureGameHost : FeatureRemote
{
    /// <summary>
    /// Set in Start and cleared in OnDestroy. Cars and the wild callback reach the host only
    /// through it.
    /// </summary>
    public static G31_FeatureGameHost Instance;


    public float m_fDelayStartFeature;              // 特色延遲開始時間
    public MainGameHostVer2 m_MainGameHost;         // 主機環
    public G31_FeatureCarCtrl[] m_FeatureCarCtrl;   // 獎車控制陣列
    public G31_FeatureMineCarSym[] m_FeatureMineCarSymAry; // 狗標陣列
    public AudioManager m_FeatureAudioManager;      // 特色 聲音控制

    private enum FeatureState
    {
        IDLE = 0,                   // 閒置
        CAR_MOVE,                   // 車子移動
        MINE_SYMBOL_TO_WILD,        // 地雷 轉成 Wild
        ALL_STATIC_SYMBOL_SHOW,     // 顯示全部迷你輪帶
        MAIN_WHEEL_SYMBOL_CHANGE,   // 主輪帶中獎符號改變
        WAIT,                       // 等待
        READY_TO_END,               // 結束前置
        END,                        // 結束
    }

    /// <summary>
    /// Symbol ID written into the main reels at every wild cell.
    /// </summary>
    private int m_iWildID = 1;                  // wildID
    /// <summary>
    /// Symbol ID tested in the middle-reel results to decide which cars run.
    /// </summary>
    private int m_iMineCarID = 17;               // 17為狗標

    private bool m_bIsDownToUpDirection;                             // 往下到上
    private bool m_bIsUpToDownDirection;                             // 往上到下
    /// <summary>
    /// Makes WildSymChangeEndCallBack advance only on its first call per round; FeatureInit clears
    /// it.
    /// </summary>
    private bool m_bIsChangeToWild;             // 有改變過成Wild(衝雨後會call change mine to wild 兩次)
    private bool m_bIsThreeMineCar;             // 三排車都中
    private bool m_bIsOnlyMiddleWheelFeature;   // 只有中間獎車中獎

    /// <summary>
    /// Grid cell indices to turn wild, numbered row + column × 3. Only the first
    /// m_iFeatureWildCount entries are current, since older entries are not cleared.
    /// </summary>
    private int[] m_WildAry = new int[15];          // 改變成Wild 的ary
    private int m_iFeatureWildCount;        // 改變成wild的次數
    /// <summary>
    /// Copies of iResultAry entries 11 to 13; entry i is read by the car with the same index.
    /// </summary>
    private int[] m_MiddleSymIDAry = new int[3];
    private FeatureState m_FeatureState;        // 進入特色狀態
    private Timer m_Timer = new Timer();        // 計時器


    public bool IsDownToUpDirection
    {
        get { return m_bIsDownToUpDirection; }
        set { m_bIsDownToUpDirection = value; }
    }
    public bool IsUpToDownDirection
    {
        get { return m_bIsUpToDownDirection; }
        set { m_bIsUpToDownDirection = value; }
    }


    // 免費玩法結束 沒轉換前可以先跳出
    private bool m_IsEnding = false;

    void Start()
    {
        Instance = this;
        FeatureInit();
    }

    void OnDestroy()
    {
        Instance = null;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 特色遊戲執行
    /// </summary>
    void Update()
    {
        switch (m_FeatureState)
        {
            case FeatureState.IDLE:

                break;

            // 啟動中獎車子動畫
            case FeatureState.CAR_MOVE:
                Debug.Log("G31 Feature CAR_MOVE", Debug.PrintLevel.all);
                m_FeatureAudioManager.PlaySound((int)G31_FeatureSoundManager.Feature_SoundEffect_List.Feature_car);
                // 輪帶可以先消失
                for (int i = 0; i < m_MiddleSymIDAry.Length; i++)
                {
                    // Only cars whose middle symbol is the mine-car ID hide their fake wheel
                    // symbol. This state lasts a single frame.
                    if (m_MiddleSymIDAry[i] == m_iMineCarID)
                    {
                        m_FeatureCarCtrl[i].HideMGWheelSymWhenCarTurn();
                    }
                }
                m_FeatureState = FeatureState.WAIT;
                break;

            // 地雷變成 wild
            case FeatureState.MINE_SYMBOL_TO_WILD:

                // In the three-car case the timer is reset just before this state is set; the car
                // path sets this state without resetting it.
                if (m_Timer.IsAbove(m_fDelayStartFeature, true))
                {
                    Debug.Log("G31 Feature MINE_SYMBOL_TO_WILD", Debug.PrintLevel.all);
                    m_FeatureAudioManager.PlaySound((int)G31_FeatureSoundManager.Feature_SoundEffect_List.Feature_wild);
                    PlayMineCarToWildAnim();
                    // 主輪帶隱藏
                    // 主輪帶換成Wild
                    StartCoroutine(HideMainWheelSymbolAndChangeToWild());
                    // WAIT holds until the only-middle flag or WildSymChangeEndCallBack moves the
                    // state on.
                    m_FeatureState = FeatureState.WAIT;
                }

                break;

            // 結算顯示所有狗標
            case FeatureState.ALL_STATIC_SYMBOL_SHOW:
                Debug.Log("G31 Feature ALL_STATIC_SYMBOL_SHOW", Debug.PrintLevel.all);
                // 關掉拖車跟小輪帶物件
                CloseMoveCarObj();
                for (int i = 0; i < m_FeatureCarCtrl.Length; i++)
                {
                    m_FeatureCarCtrl[i].ResetAllFakeWheel();
                }

                // 關掉Mine變成wild物件
                StartCoroutine(CloseMineToWildSymbolChange());

                // 播放靜態符號
                PlayStaticSymbolAnim();

                // Restarts the timer so that the 1.5 second delay of the next state counts from
                // here.
                m_Timer.Reset();
                m_FeatureState = FeatureState.MAIN_WHEEL_SYMBOL_CHANGE;
                break;

            // 結算時主輪帶出現符號
            case FeatureState.MAIN_WHEEL_SYMBOL_CHANGE:
                if (m_Timer.IsAbove(1.5f, true))
                {
                    Debug.Log("G31 Feature MAIN_WHEEL_SYMBOL_CHANGE", Debug.PrintLevel.all);
                    // 主輪帶中獎兜出來
                    ShowAllMainWheelSymbol();
                    m_FeatureState = FeatureState.END;
                }
                break;

            // 等待各個動畫結尾
            case FeatureState.WAIT:
                // The flag is consumed so that it triggers only once. PlayMineCarToWildAnim sets
                // it, either at once or after 3 seconds.
                if (m_bIsOnlyMiddleWheelFeature)
                {
                    m_bIsOnlyMiddleWheelFeature = false;
                    m_FeatureState = FeatureState.ALL_STATIC_SYMBOL_SHOW;
                }
                break;

            // 等待結束
            case FeatureState.READY_TO_END:
                break;

            // 各項動畫結束
            case FeatureState.END:
                Debug.Log("G31 Feature END", Debug.PrintLevel.all);
                // Cars, mine symbols and flags are reset before the end is reported through
                // IsEnding.
                FeatureInit();

                // 結束遊戲流程
                m_IsEnding = true;

                // 檢查 FeverGameHost
                if (G31_FeverGameHost.Instance != null)
                {
                    // Inside a fever round the fever host is told the feature finished and the
                    // music is left alone; outside one, the music is stopped.
                    if (G31_FeverGameHost.Instance.m_bIsFeatureInFefer)
                    {
                        // 特色遊戲流程完畢
                        G31_FeverGameHost.Instance.m_bIsFeatureEnd = true;
                    }
                    else
                    {
                        if (AudioManager.Instance != null)
                        {
                            // 停止播放 Feature BGM
                            AudioManager.Instance.StopMusic();
                        }
                    }
                }
                m_FeatureState = FeatureState.IDLE;
                break;

        }
    }

    /// <summary>
    /// Turns the result into work. Each grid cell flagged 1 becomes a wild index row + column × 3:
    /// row 1, column 2 gives 7, later split into reel 7 / 3 = 2 and symbol 7 % 3 + 1 = 2. The
    /// direction flags are only ever set true here, so they rely on FeatureInit having cleared them
    /// through StartFeature or the previous END.
    /// </summary>
    public override void PlayShowTimeByResult(int[,] iFeatureResultAry, int[] iResultAry)
    {
        // 示意图
        /// 0  1  2  3  4
        /// 5  6  7  8  9
        /// 10 11 12 13 14
        int count = 0;

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (iFeatureResultAry[i, j] == 1)
                {

                    int wildIndex = i + j * 3;
                    m_WildAry[count] = wildIndex;
                    Debug.Log("i == " + i + " j = " + j + " wildIndex =  " + wildIndex, Debug.PrintLevel.all);
                    count++;
                }
            }
        }

        m_iFeatureWildCount = count;

        for (int i = 0; i < 3; i++)
        {
            // Car i later reads entry i, which holds result entry 11 + i.
            this.m_MiddleSymIDAry[i] = iResultAry[11 + i];
        }

        // 判斷 需要轉車的 方向
        if (iResultAry[11] != m_iMineCarID)
        {
            // 第一個不是狗標 代表開跑方向是 往下到上(11為 Mine)
            this.m_bIsDownToUpDirection = true;
            Debug.LogError("m_bIsDownToUpDirection == " + m_bIsDownToUpDirection.ToString());

        }

        // An end entry that is not the mine-car ID sets the direction for that end; the middle
        // entry 12 is not tested.
        if (iResultAry[13] != m_iMineCarID)
        {
            // 最後一個不是狗標 代表開跑方向是 往上到下(13為 Mine)
            this.m_bIsUpToDownDirection = true;

            Debug.LogError("m_bIsUpToDownDirection == " + m_bIsUpToDownDirection.ToString());
        }

        // 判斷 中間獎車的數量
        if (!m_bIsDownToUpDirection && !m_bIsUpToDownDirection)
        {
            // Both ends are the mine-car ID, so no car runs and the state moves to the wild change
            // after the start delay.
            m_bIsThreeMineCar = true;
        }

        if (m_bIsThreeMineCar)
        {
            m_Timer.Reset();
            m_FeatureState = FeatureState.MINE_SYMBOL_TO_WILD;
        }
        else
        {
            // Shares m_MiddleSymIDAry with every car before any car starts.
            SendMiddleSymbolID(m_MiddleSymIDAry);
            StartCoroutine(CheckToPlayCarMoveAnim());
        }
        if (AudioManager.Instance != null)
        {
            Debug.Log("Play G31 Feature BGM", Debug.PrintLevel.all);
        }

    }
    /// <summary>
    /// 開始特色玩法
    /// </summary>
    public override void StartFeature()
    {
        Debug.Log("G31 Feature StartFeature", Debug.PrintLevel.all);

        // Clears the ending flag and resets all state before a new result arrives.
        m_IsEnding = false;
        FeatureInit();
        ResetFeverHostFlag();
    }

    /// <summary>
    /// 開始特色玩法的敘述
    /// </summary>
    public override void PlayPrepare()
    {
        Debug.Log("G31 Feature PlayPrepare", Debug.PrintLevel.all);
    }

    /// <summary>
    /// 結束特色玩法的敘述
    /// </summary>
	public override void PlayEnding()
    {
        Debug.Log("G31 Feature PlayEnding", Debug.PrintLevel.all);
    }

    /// <summary>
    /// 特色玩法結束
    /// </summary>
    public override bool IsEnding
    {
        get { return m_IsEnding; }
    }

    // 是否需要變換結果
    public override bool NeedChangeResult
    {
        get { return false; }
    }

    // 是否需要檢查結果
    public override bool NeedCheckResult
    {
        get { return true; }
    }


    /// <summary>
    /// 重置 Fever 遊戲的狀態
    /// </summary>
    private void ResetFeverHostFlag()
    {
        // The feature-end flag is cleared only inside a fever round, the same condition under
        // which END sets it.
        if (G31_FeverGameHost.Instance != null && G31_FeverGameHost.Instance.m_bIsFeatureInFefer == true)
        {
            G31_FeverGameHost.Instance.m_bIsFeatureEnd = false;
        }
    }


    /// <summary>
    /// 初始化
    /// </summary>
    private void FeatureInit()
    {
        Debug.Log("G31 FeatureInit", Debug.PrintLevel.all);
        m_bIsChangeToWild = false;
        m_bIsDownToUpDirection = false;
        m_bIsUpToDownDirection = false;
        m_bIsThreeMineCar = false;
        m_bIsOnlyMiddleWheelFeature = false;
        m_Timer.Reset();
        // Hides every car visual and fake wheel, and both the change objects and the static sprite
        // of every mine-car symbol.
        for (int i = 0; i < m_FeatureCarCtrl.Length; i++)
        {
            m_FeatureCarCtrl[i].ResetAllCarMoveObj();
            m_FeatureCarCtrl[i].DisableFakeWheelObj();
        }
        for (int i = 0; i < m_FeatureMineCarSymAry.Length; i++)
        {
            m_FeatureMineCarSymAry[i].ResetAllMineCarSym();
        }
    }

    /// <summary>
    /// 三台獎車都會停，所以把停的符號都傳過去
    /// </summary>
    private void SendMiddleSymbolID(int[] Ary)
    {
        // Every car gets the same array reference, not a copy.
        for (int i = 0; i < m_FeatureCarCtrl.Length; i++)
        {
            m_FeatureCarCtrl[i].SymIDAry = Ary;
        }
    }

    /// <summary>
    /// 檢查啟動車子動畫
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckToPlayCarMoveAnim()
    {
        // Cars start only after m_fDelayStartFeature seconds; then the state goes to CAR_MOVE.
        yield return new WaitForSeconds(m_fDelayStartFeature);

        Debug.Log("G31 CheckToPlayCarMoveAnim", Debug.PrintLevel.all);
        // 第一個狗標(車子啟動方向為，下到上)
        if (m_bIsDownToUpDirection)
        {
            // Down-to-up means the first entry is not the mine-car ID, so only cars 1 and 2 are
            // checked.
            if (m_MiddleSymIDAry[1] == m_iMineCarID)
            {
                m_FeatureCarCtrl[1].PlayTurnToMoveAnim();
            }

            if (m_MiddleSymIDAry[2] == m_iMineCarID)
            {
                m_FeatureCarCtrl[2].PlayTurnToMoveAnim();
            }
            m_FeatureState = FeatureState.CAR_MOVE;
        }

        // 最後一個狗標(車子啟動方向為，上到下)
        if (m_bIsUpToDownDirection)
        {
            // Up-to-down means the last entry is not the mine-car ID, so only cars 0 and 1 are
            // checked. When both directions are set, car 1 passes the check in both branches.
            for (int i = 0; i < 2; i++)
            {
                if (m_MiddleSymIDAry[i] == m_iMineCarID)
                {
                    m_FeatureCarCtrl[i].PlayTurnToMoveAnim();
                }
            }

            m_FeatureState = FeatureState.CAR_MOVE;
        }
    }

    /// <summary>
    /// 播放變換動畫轉場後，到切成Wild下一步
    /// </summary>
    public void PlayMoveToTurnAnimEndCallBack()
    {
        // Each car calls this after its last sprite change plus its wait time.
        this.m_FeatureState = FeatureState.MINE_SYMBOL_TO_WILD;
    }

    /// <summary>
    /// 等待 設定是否為只有只有播放中間的動畫
    /// 因為剛好中間最後一個會lose
    /// </summary>
    /// <param name="time"></param>
    /// <param name="enable"></param>
    /// <returns></returns>
    IEnumerator WaitToChangeMiddleWheelFeatureFlag(float time,bool enable)
    {
        yield return new WaitForSeconds(time);
        this.m_bIsOnlyMiddleWheelFeature = enable;
    }

    /// <summary>
    /// 播放地雷變成Wild Anim
    /// 狗標為中獎  => 有地雷位置為醒目地雷 => 與全Wild
    /// 狗標不中獎  => 有地雷位置還是無地雷 => 與兩個Wild
    /// </summary>
    private void PlayMineCarToWildAnim()
    {
        // 狗標不中獎時，若只有一個狗標(中間的那段會中)，先將狗標暫時不顯示
        // 播放完後，在播放中間chang taiset被停止掉的那一段
        Debug.Log("G31 PlayMineCarToWildAnim", Debug.PrintLevel.all);
        // With exactly three wild cells there are two cases. If all three cars hit, cells 6, 7 and
        // 8 play their change and the only-middle flag is set after 3 seconds. Otherwise no change
        // plays and the flag is set at once, so WAIT moves on in the next frame.
        if(m_iFeatureWildCount == 3)
        {
            if (m_bIsThreeMineCar)
            {
                m_FeatureMineCarSymAry[6].PlayWildChangeAnim();
                m_FeatureMineCarSymAry[7].PlayWildChangeAnim();
                m_FeatureMineCarSymAry[8].PlayWildChangeAnim();
                
                //若三個都中時，一樣把狗標暫時不顯示
                //3秒後將這段的中獎特色播放
                StartCoroutine(WaitToChangeMiddleWheelFeatureFlag(3f, true));
            }
            else
            {
                this.m_bIsOnlyMiddleWheelFeature = true;
            }
        }
        else
        {

            // Middle-column cells 6 to 8 play their change only when all three cars hit; every
            // other wild cell always plays it. For example, cells {1, 7} without three cars
            // animate only cell 1.
            for (int i = 0; i < m_iFeatureWildCount; i++)
            {
                //  中間的獎車位子 有特色時暫時不要顯示
                if (m_WildAry[i] == 6 || m_WildAry[i] == 7 || m_WildAry[i] == 8)
                {
                    // 並且要有狗標中獎才會變換
                    if (m_bIsThreeMineCar)
                    {
                        m_FeatureMineCarSymAry[m_WildAry[i]].PlayWildChangeAnim();
                    }
                    else
                    {
                        Debug.Log("middle mine car stay", Debug.PrintLevel.all);
                    }
                }
                else
                {
                    m_FeatureMineCarSymAry[m_WildAry[i]].PlayWildChangeAnim();
                }
            }
        }
    }

    /// <summary>
    /// 地雷轉換成 Wild動畫結束
    /// </summary>
    public void WildSymChangeEndCallBack()
    {
        // Each finished change animation calls this through G31_FeatureWildChangeCallBack; only
        // the first call per round advances the state.
        if (!m_bIsChangeToWild)
        {
            m_bIsChangeToWild = true;
            m_FeatureState = FeatureState.ALL_STATIC_SYMBOL_SHOW;
        }

    }

    /// <summary>
    /// 播放靜態符號動畫
    /// </summary>
    private void PlayStaticSymbolAnim()
    {
        Debug.Log("G31 PlayStaticSymbolAnim", Debug.PrintLevel.all);
        for (int i = 0; i < m_iFeatureWildCount; i++)
        {
            // m_FeatureMineCarSymAry is indexed by cell number, so it needs 15 entries.
            m_FeatureMineCarSymAry[m_WildAry[i]].PlaySymbolShowAnim();
        }
    }

    /// <summary>
    /// 疊在迷你輪上的地雷轉換 Object 關閉
    /// </summary>
    /// <returns></returns>
    IEnumerator CloseMineToWildSymbolChange()
    {

        // Waits one frame, then hides each wild cell's change objects while its static sprite
        // keeps playing.
        yield return null;
        Debug.Log("G31 CloseMineToWildSymbolChange", Debug.PrintLevel.all);
        for (int i = 0; i < m_iFeatureWildCount; i++)
        {
            m_FeatureMineCarSymAry[m_WildAry[i]].ResetFeatureMineCarSym();
        }
    }

    /// <summary>
    /// 關閉拖車小輪帶，其實不用timer也行
    /// </summary>
    private void CloseMoveCarObj()
    {
        for (int i = 0; i < m_FeatureCarCtrl.Length; i++)
        {
            m_FeatureCarCtrl[i].ResetAllCarMoveObj();
        }
    }

    /// <summary>
    /// 改變符號成Wild
    /// </summary>
    IEnumerator HideMainWheelSymbolAndChangeToWild()
    {
        // One frame later, each wild cell's main-reel symbol is set to m_iWildID and then hidden.
        // ShowAllMainWheelSymbol reveals them in MAIN_WHEEL_SYMBOL_CHANGE.
        yield return null;
        ChangeMainWheelSymbolToWildSymbol();
        for (int i = 0; i < m_iFeatureWildCount; i++)
        {
            // Cell 13, for example, maps to reel 13 / 3 = 4 and symbol 13 % 3 + 1 = 2; symbol
            // numbers run from 1 to 3.
            int iWheelNum = m_WildAry[i] / 3;
            int iSymNum = m_WildAry[i] % 3 + 1;
            m_MainGameHost.HideSymbolByWheelIndex(iWheelNum, iSymNum);
        }
    }

    /// <summary>
    /// Started by each running car. After one frame it hides only the main-reel symbols of wild
    /// cells 6 to 8, which are reel 2, symbols 1 to 3.
    /// </summary>
    public IEnumerator HideMGMiddleWheelSymbol()
    {
        // 中輪需要額外判斷 一段段消失
        yield return null;
        for (int i = 0; i < m_iFeatureWildCount; i++)
        {
            if (m_WildAry[i] == 6 || m_WildAry[i] == 7 || m_WildAry[i] == 8)
            {
                int iWheelNum = m_WildAry[i] / 3;
                int iSymNum = m_WildAry[i] % 3 + 1;
                m_MainGameHost.HideSymbolByWheelIndex(iWheelNum, iSymNum);
            }
        }
    }

    /// <summary>
    /// 改變主輪帶符號
    /// </summary>
    private void ChangeMainWheelSymbolToWildSymbol()
    {
        for (int i = 0; i < m_iFeatureWildCount; i++)
        {
            int iWheelNum = m_WildAry[i] / 3;
            int iSymNum = m_WildAry[i] % 3 + 1;
            m_MainGameHost.FeatureGameChangeSymbolByIndex(iWheelNum, iSymNum, m_iWildID);
        }
    }

    /// <summary>
    /// 顯示所有主輪內被改變過的符號
    /// </summary>
    private void ShowAllMainWheelSymbol()
    {
        for (int i = 0; i < m_iFeatureWildCount; i++)
        {
            int iWheelNum = m_WildAry[i] / 3;
            int iSymNum = m_WildAry[i] % 3 + 1;
            m_MainGameHost.ShowSymbolByWheelIndex(iWheelNum, iSymNum);
        }
    }

}
