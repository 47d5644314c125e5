/*
 * Drives one slot-machine reel: a fixed set of Symbol objects scroll along one axis and wrap
 * around, moved from FixedUpdate by a small state machine. Spin starts the motion, and a Stop call
 * supplies the result symbols. Each time a symbol crosses the wrap point it is moved back one full
 * cycle and repainted, either with the neighbouring entry of a cyclic symbol strip or with the
 * next queued result. When the tracked symbol reaches BreakingPosition, every symbol is tweened by
 * the same offset so that symbol lands on the stop position, and then the stop callbacks fire.
 * SortSymbol rebuilds a table that lets callers address symbols by on-screen row, counted from the
 * lowest y.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * Handler the wheel (rotate \ change symbol \ stop )
 * You can just inherit this class then change symbol's position on your need.
 * ps. if you are not sure is it a symbol or not,use symbol.transform.localposition.x to get symbol's real transform.localposition.x(you can skip this step if it is only used by y-axis moving)
 * 
 * */
public class WheelNew : MonoBehaviour
{
    public delegate bool CheckNeedShinyDelegate(Symbol.Infomation[] checkSymbolShinyInfo, int wheelNo);
    public delegate void ShowStopSymbolSpecialShinyDelegate(int symbolNo, int wheelNo);
    public delegate void SymbolSpecialCheckDelegate(Symbol.Infomation[] checkSymbolShinyInfo,int wheelNo);
    public delegate void SymbolSpecialDisplayDelegate(int wheelNo);
    public delegate void WheelDownDelegate();
    public delegate void WheelStopDelegate();
	public delegate void WheelStopAndCheckPreviousDelegate( int wheelNo );
    public delegate GameObject ShineWhiteEffect();
	
    /// <summary>
    /// Callbacks set by outside code. Each one is checked for null before it is raised, so any of
    /// them may be left unset.
    /// </summary>
    public CheckNeedShinyDelegate OnCheckNeedShinyEvent;
    public WheelDownDelegate OnWheelDownEvent;
    public SymbolSpecialCheckDelegate OnSymbolSpecialCheckEvent;
    public SymbolSpecialDisplayDelegate OnSymbolSpecialDisplayEvent;
    public WheelStopDelegate OnWheelStopEvent;
	public WheelStopAndCheckPreviousDelegate OnWheelStopAndCheckPreviousEvent;
    public ShowStopSymbolSpecialShinyDelegate OnShowStopSymbolSpecialShinyEvent;
    public ShineWhiteEffect ShineWhiteEffectEvent;
    public System.Action<int> OnWheelBreakingEvent;
	
    /// <summary>
    /// Normal flow is Stop, then StartRotate (only for a rollback spin), then Rotating,
    /// ReadyToStop, Breaking and back to Stop. UpdateStatus runs entry code once whenever the value
    /// differs from the one seen on the previous tick.
    /// </summary>
    public enum State
    {
        Stop,
        StartRotate,
        Rotating,
        ReadyToStop,
        Breaking
    }
    // the way we change symbol when wheel is rotating
    private enum ChangeSymbolMethod
    {
        /// <summary>
        /// Chooses what a symbol gets when it wraps. NextOne takes the neighbouring strip entry,
        /// Result takes the next queued stop result, and None leaves the image unchanged.
        /// </summary>
        None,
        NextOne,
        Result
    }
    public enum StopType
    {
        Normal,
        FreeGame,
        Special
    }
    /// <summary>
    /// Pairs a reel Symbol with its current node in the cyclic strip. TryToChangeSymbolByMapping
    /// moves MapNode each time that symbol wraps in NextOne mode.
    /// </summary>
    public class SymbolMapping
    {
        public Symbol MapSymbol;
        public LinkedListNode<Symbol.Infomation> MapNode;
        public SymbolMapping(Symbol symbol, LinkedListNode<Symbol.Infomation> node)
        {
            this.MapSymbol = symbol;
            this.MapNode = node;
        }
    }
    public enum RotateDirection
    {
        Up,
        Down,
        Left,
        Right
    }
    public MainGameAudioManager m_AudioController;
    public int wheelNo;
    public Symbol[] Symbols;
    public float NowSpeed;
    public float UpStopPosition = 0.0f;
    public float DownStopPosition = 0.0f;
    /// <summary>
    /// Used only to log out-of-range frame IDs; larger IDs are still processed.
    /// </summary>
    private int iFrameIndexMax = 20;
    // default spin direction
    public RotateDirection Direction = RotateDirection.Down;
    private GameData gameData = GameData.Instance;
    /// <summary>
    /// The tracked symbol must reach or pass this point before Breaking starts. Only the coordinate
    /// on the travel axis is compared.
    /// </summary>
    [HideInInspector]
    public Vector3 BreakingPosition;
    public float DeltaSpeed = 500f;
    public float TargetSpeed = 1000f;
    /// <summary>
    /// Spin overwrites this with the target speed, so the reel keeps its spinning speed while it
    /// waits to stop.
    /// </summary>
    public float ReadyStopSpeed = 1000f;
    /// <summary>
    /// Length of the settle tween, and the time Breaking waits before switching to Stop.
    /// </summary>
    public float BreakingNeedTime = 0.5f;
    private Timer _statusTimer = new Timer();
    private int[] SpecialSpriteTypeAry;
    private int m_iVisibleSymbolCountPerWheel;
    private int BonusID;
    private int ScatterID;
    private int WildID;
    [HideInInspector]
    public List<SymbolMapping> _mappingToAllSymbol = new List<SymbolMapping>();
    private bool m_bWheelHaveStartRotate;
    private bool m_bShinyNow = true;
    private State _status;
    /// <summary>
    /// Status seen on the previous tick. Comparing it with _status detects changes made between
    /// ticks, such as by Spin or Stop.
    /// </summary>
    private State _lastStatus;
    /// <summary>
    /// Fixed time at which StartRotate was entered. The rollback speed is computed from it.
    /// </summary>
    private float _RollbackTime;
    /// <summary>
    /// Total displacement since Stop was last entered. Each symbol is drawn at its base position
    /// plus this value.
    /// </summary>
    private Vector3 _moveTotalDelta = Vector3.zero;
    private StopType _StopType;
    /// <summary>
    /// Per-symbol anchor positions. They are shifted by one full cycle whenever that symbol wraps,
    /// so adding _moveTotalDelta gives its position again.
    /// </summary>
    private Vector3[] _symbolsBasePosition;
    /// <summary>
    /// Results not yet given to a symbol. They are handed out one per wrapping symbol.
    /// </summary>
    private Queue<Symbol.Infomation> _symbolChangeResult = new Queue<Symbol.Infomation>();
    /// <summary>
    /// Symbols that received a result, in the order they got it. Peek returns the first, which is
    /// the symbol tracked for stopping.
    /// </summary>
    private Queue<Symbol> _symbolHasChanged = new Queue<Symbol>();
    /// <summary>
    /// Cyclic strip of symbol infos. The last node counts as the neighbour of the first.
    /// </summary>
    private LinkedList<Symbol.Infomation> _allSymbolInThisWheel = new LinkedList<Symbol.Infomation>();

    /// <summary>
    /// Symbols[0]'s authored position. Together with the end position it spans one full cycle.
    /// </summary>
    private Vector3 _rotatingStartPosition;
    private Vector3 _rotatingEndPosition;
    /// <summary>
    /// Maps a sorted row (0 = lowest y) to an index into Symbols. SortSymbol fills it.
    /// </summary>
    private int[] m_iSymbolIndexAry;
    /// <summary>
    /// Sprite indexes of the latest stop result, kept in the caller's array order.
    /// </summary>
    private int[] m_iSymbolResultAry;
    /// <summary>
    /// Highlight overlays indexed by sorted row. Only rows 1 to Length-2 are created.
    /// </summary>
    private GameObject[] m_WhiteSymbol;
    private ChangeSymbolMethod _changeSymbolMethod;
    /// <summary>
    /// Vector from the tracked symbol to the stop position, written by the ref overload of
    /// IsGetOrOverThisPoint. Breaking shifts every symbol by it.
    /// </summary>
    private Vector3 _stopDeviation = Vector3.zero;

    #region interface
    public State Status
    {
        get { return _status; }
    }
    /// <summary>
    /// Only Up and Down have configured stop positions; Left and Right give the origin. The x and z
    /// components are always zero, so the stop offset also pulls the tracked symbol's x and z
    /// toward zero.
    /// </summary>
    private Vector3 _StopPosition
    {
        get
        {
            switch (Direction)
            {
                case RotateDirection.Up:
                    return new Vector3(0, UpStopPosition, 0);
                case RotateDirection.Down:
                    return new Vector3(0, DownStopPosition, 0);
                default:
                    break;
            }
            return new Vector3(0, 0, 0);
        }
    }
    public bool ShinyNow
    {
        get { return m_bShinyNow; }
    }
    #endregion
    #region property
    /// <summary>
    /// One full cycle of the reel: the distance a wrapped symbol is moved back.
    /// </summary>
    private Vector3 _distanceVector
    {
        get
        {
            return _rotatingEndPosition - _rotatingStartPosition;
        }
    }
    private Vector3 _directionVector
    {
        get
        {
            switch (Direction)
            {
                case RotateDirection.Up:
                    return Vector3.up;
                case RotateDirection.Down:
                    return Vector3.down;
                case RotateDirection.Left:
                    return Vector3.left;
                case RotateDirection.Right:
                    return Vector3.right;
                default:
                    break;
            }
            return Vector3.zero;
        }
    }
    /// <summary>
    /// Wrap threshold. Up uses the start position and Down the end position; Left and Right give
    /// the origin.
    /// </summary>
    private Vector3 _OverThisPoint
    {
        get
        {
            switch (Direction)
            {
                case RotateDirection.Up:
                    return _rotatingStartPosition; ;
                case RotateDirection.Down:
                    return _rotatingEndPosition;
                default:
                    break;
            }
            return Vector3.zero;
        }
    }
    #endregion
    #region unity method
    /// <summary>
    /// Reads the authored layout of Symbols before any symbol has moved, so it must run before
    /// Start and before any spin.
    /// </summary>
    void Awake()
    {
        DefineStartAndEndPosition();
        BonusID = gameData.BonusID;
        ScatterID = gameData.ScatterID;
        WildID = gameData.WildID;
    }
    // Use this for initialization
    void Start()
    {
        Init();
    }
    /// <summary>
    /// The visible row count comes from GameData. With fewer than two symbols nothing is
    /// initialised, and Update then logs an error every frame.
    /// </summary>
    protected virtual void Init()
    {
        m_iVisibleSymbolCountPerWheel = gameData.symbolAmount;
        Debug.Log("m_iVisibleSymbolCountPerWheel == " + m_iVisibleSymbolCountPerWheel, Debug.PrintLevel.all);
        if (Symbols.Length >= 2)
        {
            InitialSymbols();
            _statusTimer.Reset();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Symbols.Length < 2)
        {
            Debug.LogError("Symbols amount must greater than 2");
            return;
        }
    }
    /// <summary>
    /// The state machine advances on the physics tick, so each move uses the fixed time step.
    /// </summary>
    void FixedUpdate()
    {
        UpdateStatus();
    }
	
    void OnDestroy()
    {
    }
    #endregion
    #region public method
    /// <summary>
    /// Loads the result queue, asks the listeners whether this stop is special, and switches to
    /// ReadyToStop. Symbols only take the results later, as they wrap past the threshold in
    /// RotateWheel.
    /// </summary>
    public virtual void Stop(Symbol.Infomation[] changeSymbolInfo, StopType type)//Normal FreeGame  Special shine
    {
        _symbolChangeResult.Clear();
        _symbolHasChanged.Clear();
        // Length is 0 when no info is given.
        m_iSymbolResultAry = new int[changeSymbolInfo != null ? changeSymbolInfo.Length : 0];
        _StopType = type;
        bool isSpecial = false;
        if (changeSymbolInfo != null)
        {
            _changeSymbolMethod = ChangeSymbolMethod.Result;
            // Up enqueues the array backwards and Down forwards, so in either direction
            // changeSymbolInfo[0] ends as the lowest new symbol. Moving Down, the first symbol to
            // wrap gets entry 0 and each later one appears above it. Left and Right enqueue
            // nothing, so the reel cannot leave ReadyToStop through the Result branch.
            switch (Direction)
            {
                case RotateDirection.Up:
                    for (int i = changeSymbolInfo.Length - 1; i >= 0; i--)
                    {
                        this.m_iSymbolResultAry[i] = changeSymbolInfo[i].SpriteIndex;
                        _symbolChangeResult.Enqueue(changeSymbolInfo[i]);
                    }
                    if (this.OnSymbolSpecialCheckEvent != null)
                        this.OnSymbolSpecialCheckEvent(changeSymbolInfo, this.wheelNo);
                    
                    // Only OnCheckNeedShinyEvent decides this; with no listener it is false.
                    isSpecial = SendCheckNeedShinyMessage(changeSymbolInfo, wheelNo);
                    break;
                case RotateDirection.Down:
                    for (int i = 0; i < changeSymbolInfo.Length; i++)
                    {
                        this.m_iSymbolResultAry[i] = changeSymbolInfo[i].SpriteIndex;
                        _symbolChangeResult.Enqueue(changeSymbolInfo[i]);
                    }
                    if (this.OnSymbolSpecialCheckEvent != null)
                        this.OnSymbolSpecialCheckEvent(changeSymbolInfo, this.wheelNo);
                    
                    isSpecial = SendCheckNeedShinyMessage(changeSymbolInfo, wheelNo);
                    if (this.OnWheelDownEvent != null)
                        this.OnWheelDownEvent();
                    break;
                default:
                    break;
            }
        }
        else
        {
            _changeSymbolMethod = ChangeSymbolMethod.NextOne;
            Debug.LogError(" !! ## Pride ## !! print wheel log: Stop no change Symbol info !! ## PPPPPPP ## !! ");
        }
        // If the last tick saw Stop, UpdateStatus rejects this change and reverts to Stop.
        _status = State.ReadyToStop;
        if (isSpecial)
        {
            _StopType = StopType.Special;
        }
        // Shine on stop is turned on only for special stops, so a normal stop also switches it off
        // for this reel until it is set again.
        SetStopShine(isSpecial);
    }
	
    /// <summary>
    /// Gives a wrapping symbol the strip entry next to the symbol at the far end of the reel. First
    /// it finds that far-end symbol, the one farthest against the direction of travel (highest y
    /// when moving Down), and then assigns the previous node of that symbol's mapping.
    /// </summary>
    public virtual bool TryToChangeSymbolByMapping(Symbol symbol)
    {
        Symbol lastSymbol = symbol;
        switch (this.Direction)
        {
            case RotateDirection.Up:
                for (int i = 0; i < Symbols.Length; i++)
                {
                    if (Symbols[i].transform.localPosition.y < lastSymbol.transform.localPosition.y)
                        lastSymbol = Symbols[i];
                }
                break;
            case RotateDirection.Down:
                for (int i = 0; i < Symbols.Length; i++)
                {
                    //find last symbol
                    if (Symbols[i].transform.localPosition.y > lastSymbol.transform.localPosition.y)
                        lastSymbol = Symbols[i];
                }
                break;
            case RotateDirection.Left:
                for (int i = 0; i < Symbols.Length; i++)
                {
                    //find last symbol
                    if (Symbols[i].transform.localPosition.x > lastSymbol.transform.localPosition.x)
                        lastSymbol = Symbols[i];
                }
                break;
            case RotateDirection.Right:
                for (int i = 0; i < Symbols.Length; i++)
                {
                    //find last symbol
                    if (Symbols[i].transform.localPosition.x < lastSymbol.transform.localPosition.x)
                        lastSymbol = Symbols[i];
                }
                break;
            default:
                break;
        }

        SymbolMapping _toBeChanged = null;
        for (int i = 0; i < _mappingToAllSymbol.Count; i++)
        {
            if (_mappingToAllSymbol[i].MapSymbol == symbol)
            {
                _toBeChanged = _mappingToAllSymbol[i];
                break;
            }
        }
        SymbolMapping _fromMapping = null;
        for (int i = 0; i < _mappingToAllSymbol.Count; i++)
        {
            if (_mappingToAllSymbol[i].MapSymbol == lastSymbol)
            {
                _fromMapping = _mappingToAllSymbol[i];
                break;
            }
        }
        // Returns false when either symbol has no mapping, for example before SetupAllSymbol has
        // run.
        if (_toBeChanged == null || _fromMapping == null)
            return false;

        // Taking the node before the far-end symbol's keeps the strip contiguous. With strip
        // A,B,C,D mapped top to bottom and the reel moving Down, a symbol that wraps while B is on
        // top receives A; if A is on top, it wraps to D.
        LinkedListNode<Symbol.Infomation> n = GetPrevSymbolNode(_fromMapping.MapNode);
        _toBeChanged.MapNode = n;

        symbol.ChangeSymbol(n.Value);
        return true;
    }
    /// <summary>
    /// Replaces the strip and maps Symbols[i] to consecutive entries, wrapping around the strip,
    /// then repaints each symbol. For example, 3 infos on 5 symbols give A,B,C,A,B. An empty array
    /// leaves the current strip untouched.
    /// </summary>
    public void SetupAllSymbol(Symbol.Infomation[] infos)
    {
        if (infos.Length == 0)
            return;
        this._allSymbolInThisWheel.Clear();
        this._mappingToAllSymbol.Clear();

        foreach (var item in infos)
        {
            _allSymbolInThisWheel.AddLast(item);
        }
        LinkedListNode<Symbol.Infomation> _startNode = _allSymbolInThisWheel.First;
        for (int i = 0; i < Symbols.Length; i++)
        {
            SymbolMapping symbolMapping = new SymbolMapping(Symbols[i], _startNode);
            _mappingToAllSymbol.Add(symbolMapping);
            _startNode = GetNextSymbolNode(_startNode);
        }
        for (int i = 0; i < _mappingToAllSymbol.Count; i++)
        {
            _mappingToAllSymbol[i].MapSymbol.ChangeSymbol(_mappingToAllSymbol[i].MapNode.Value);
        }
    }
    // using this func for connect or get result something
    public void SetupFakeReelSymbol(Symbol.Infomation[] infos)
    {
        if (infos.Length == 0)
            return;
        this._allSymbolInThisWheel.Clear();
        this._mappingToAllSymbol.Clear();

        foreach (var item in infos)
        {
            _allSymbolInThisWheel.AddLast(item);
        }
        LinkedListNode<Symbol.Infomation> _startNode = _allSymbolInThisWheel.First;
        for (int i = 0; i < Symbols.Length; i++)
        {
            SymbolMapping symbolMapping = new SymbolMapping(Symbols[i], _startNode);
            _mappingToAllSymbol.Add(symbolMapping);
            _startNode = GetNextSymbolNode(_startNode);
        }
    }
    /// <summary>
    /// Sets direction and speeds before starting. ReadyStopSpeed is overwritten here, so any custom
    /// value must be set after Spin.
    /// </summary>
    public void Spin(float targetSpeed, RotateDirection pDirection = RotateDirection.Down, bool bRollback = false)
    {
        this.Direction = pDirection;
        this.TargetSpeed = targetSpeed;
        this.ReadyStopSpeed = TargetSpeed;
        this.startSpin(bRollback);
    }

    /// <summary>
    /// The rollback state is used only when the reel is stopped, a rollback was requested and
    /// m_bWheelHaveStartRotate is true. Otherwise the reel goes straight to Rotating. Both paths
    /// switch wrapping to NextOne.
    /// </summary>
    private void startSpin(bool bStartRotate = false)
    {
        _changeSymbolMethod = ChangeSymbolMethod.NextOne;
        if (this.Status == WheelNew.State.Stop && bStartRotate && m_bWheelHaveStartRotate)
        {
            _status = State.StartRotate;
        }
        else
        {
            _status = State.Rotating;
        }
    }
    /// <summary>
    /// Same queue loading as the virtual Stop, but it raises no callbacks and leaves the stop type
    /// and the shine flag unchanged.
    /// </summary>
    public void Stop(Symbol.Infomation[] changeSymbolInfo)
    {

        _symbolChangeResult.Clear();
        _symbolHasChanged.Clear();
        m_iSymbolResultAry = new int[changeSymbolInfo != null ? changeSymbolInfo.Length : 0];
        if (changeSymbolInfo != null)
        {
            _changeSymbolMethod = ChangeSymbolMethod.Result;
            switch (Direction)
            {
                case RotateDirection.Up:
                    for (int i = changeSymbolInfo.Length - 1; i >= 0; i--)
                    {
                        this.m_iSymbolResultAry[i] = changeSymbolInfo[i].SpriteIndex;
                        _symbolChangeResult.Enqueue(changeSymbolInfo[i]);
                    }
                    break;
                case RotateDirection.Down:
                    for (int i = 0; i < changeSymbolInfo.Length; i++)
                    {
                        this.m_iSymbolResultAry[i] = changeSymbolInfo[i].SpriteIndex;
                        _symbolChangeResult.Enqueue(changeSymbolInfo[i]);
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            _changeSymbolMethod = ChangeSymbolMethod.NextOne;
        }
        _status = State.ReadyToStop;
		
    }

    /// <summary>
    /// Keeps whatever change method and queues are already set, for example by SetStopSymbol, and
    /// only starts the stopping phase.
    /// </summary>
    public void StopWithoutInfo()
    {

        _status = State.ReadyToStop;
		
    }

    /// <summary>
    /// Ends motion at once with no tween or callbacks. On the next tick the Stop entry code records
    /// the current positions as the new bases.
    /// </summary>
    public void SetStopStatus()
    {
        _status = State.Stop;
    }
    /// <summary>
    /// Loads the result queue without changing status. Pair it with StopWithoutInfo to stop onto
    /// these results later.
    /// </summary>
    public void SetStopSymbol(Symbol.Infomation[] changeSymbolInfo)
    {
        _symbolChangeResult.Clear();
        _symbolHasChanged.Clear();
        m_iSymbolResultAry = new int[changeSymbolInfo != null ? changeSymbolInfo.Length : 0];
        if (changeSymbolInfo != null)
        {
            _changeSymbolMethod = ChangeSymbolMethod.Result;
            switch (Direction)
            {
                case WheelNew.RotateDirection.Up:
                    for (int i = changeSymbolInfo.Length - 1; i >= 0; i--)
                    {
                        this.m_iSymbolResultAry[i] = changeSymbolInfo[i].SpriteIndex;
                        _symbolChangeResult.Enqueue(changeSymbolInfo[i]);
                    }
                    break;
                case WheelNew.RotateDirection.Down:
                    for (int i = 0; i < changeSymbolInfo.Length; i++)
                    {
                        this.m_iSymbolResultAry[i] = changeSymbolInfo[i].SpriteIndex;
                        _symbolChangeResult.Enqueue(changeSymbolInfo[i]);
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            _changeSymbolMethod = ChangeSymbolMethod.NextOne;
        }
    }

    /// <summary>
    /// Fills m_iSymbolIndexAry so row k holds the Symbols index of the k-th lowest symbol. For
    /// example, Symbols at y 300, 180 and 60 give [2, 1, 0].
    /// </summary>
    private void SortSymbol()
    {
        int i, j;
        Symbol[] SortSysbolTmp = new Symbol[Symbols.Length];    //用于排序的临时图案
        if (this.m_iSymbolIndexAry == null)
        {
            m_iSymbolIndexAry = new int[Symbols.Length];
        }
        try
        {
            for (i = 0; i < Symbols.Length; i++)
            {
                SortSysbolTmp[i] = Symbols[i];
                m_iSymbolIndexAry[i] = i;
            }

            // Bubble sort over copies, so Symbols itself is never reordered. The strict comparison
            // keeps symbols with equal y in their earlier order.
            for (i = 0; i < Symbols.Length; i++)
            {
                for (j = 0; j < Symbols.Length - 1; j++)
                {
                    // sort by symbols' y-axis
                    if (SortSysbolTmp[j].transform.localPosition.y > SortSysbolTmp[j + 1].transform.localPosition.y)
                    {
                        Symbol[] copyTmp = new Symbol[1];
                        copyTmp[0] = SortSysbolTmp[j];
                        SortSysbolTmp[j] = SortSysbolTmp[j + 1];
                        SortSysbolTmp[j + 1] = copyTmp[0];
                        int symbolIndextemp = m_iSymbolIndexAry[j];
                        m_iSymbolIndexAry[j] = m_iSymbolIndexAry[j + 1];
                        m_iSymbolIndexAry[j + 1] = symbolIndextemp;
                        copyTmp = null;
                    }
                }
            }
            SortSysbolTmp = null;
        }
        catch (System.Exception e)
        {
            Debug.LogError("ChangeSymbolForSingle Error Message = " + e.Message.ToString());
        }

    }
	//抽獎金用 単一特殊解
    public void ChangeSymbolForSingle(Symbol.Infomation changeSymbolInfo, int iSymbolIndex)
    {
        // Re-sorts first, so iSymbolIndex is a row counted from the lowest symbol. Rows at or past
        // the symbol count are ignored.
        SortSymbol();
        if (m_iSymbolIndexAry != null && m_iSymbolIndexAry.Length > iSymbolIndex)
        {
            Symbols[m_iSymbolIndexAry[iSymbolIndex]].ChangeSymbol(changeSymbolInfo);
            Symbols[m_iSymbolIndexAry[iSymbolIndex]].Show();
        }
    }

    public virtual void HideSymbolForSingle(int iSymbolIndex)
    {
        // Uses the table from the last sort without sorting again, so symbols moved since then may
        // map to the wrong row.
        if (m_iSymbolIndexAry != null && m_iSymbolIndexAry.Length > iSymbolIndex)
        {
            Symbols[m_iSymbolIndexAry[iSymbolIndex]].SetActive(false);
        }
    }

    /// <summary>
    /// 増加特殊解的显示
    /// </summary>
    /// <param name="iFrameIndex">帧ＩＤ</param>
    public virtual void HideSymbolFromFrameID(int iFrameIndex)
    {
        if (iFrameIndex > iFrameIndexMax)
        {
            Debug.Log("Frame ID is Out Of Range == " + iFrameIndex, Debug.PrintLevel.all);
        }
        // Maps a frame ID to a row, counting down from the second-highest row. With 6 symbols and
        // 4 visible rows, frame 5 gives 6-1-(1+1)=3 and frame 0 gives 4. The visible count must be
        // nonzero or the modulo throws.
        int iFirstShowSymbol = Symbols.Length - 1 - ((iFrameIndex % this.m_iVisibleSymbolCountPerWheel) + 1);
        // Only non-Normal symbols are hidden.
        if (GetSymbolTypeByID(iFirstShowSymbol) != Symbol.Types.Normal)
        {
            HideSymbolForSingle(iFirstShowSymbol);
        }
    }

    public virtual void ShowSymbolForSingle(int iSymbolIndex)
    {
        if (m_iSymbolIndexAry != null && m_iSymbolIndexAry.Length > iSymbolIndex)
        {
            Symbols[m_iSymbolIndexAry[iSymbolIndex]].SetActive(true);
        }
    }

    /// <summary>
    /// 増加特殊解的显示
    /// </summary>
    /// <param name="iFrameIndex">帧ＩＤ</param>
    public virtual void ShowSymbolFromFrameID(int iFrameIndex)
    {
        if (iFrameIndex > iFrameIndexMax)
        {
            Debug.Log("Frame ID is Out Of Range == " + iFrameIndex, Debug.PrintLevel.all);
        }
        // Same row mapping as HideSymbolFromFrameID. Only non-Normal symbols are re-shown.
        int iFirstShowSymbol = Symbols.Length - 1 - ((iFrameIndex % this.m_iVisibleSymbolCountPerWheel) + 1);
        if (GetSymbolTypeByID(iFirstShowSymbol) != Symbol.Types.Normal)
        {
            ShowSymbolForSingle(iFirstShowSymbol);
        }
    }

    // get the type of the symbol at this sorted position.
    public Symbol.Types GetSymbolTypeByID(int index)
    {
        // Returns Normal when the row is out of range or no sort has run yet.
        Symbol.Types type = Symbol.Types.Normal;
        if (m_iSymbolIndexAry != null && m_iSymbolIndexAry.Length > index)
        {
            type = Symbols[m_iSymbolIndexAry[index]].Info.Type;
        }
        return type;
    }

    public void PlayAllSymbolsAnim()
    {
        foreach (Symbol symbol in Symbols)
        {
            symbol.PlayAnim();
        }
    }
	
    public void PlaySymbolsAnim(int index)
    {
        // Index into Symbols directly, not a sorted row.
        if (index >= Symbols.Length) return;
        Symbols[index].PlayAnim();
    }
    #endregion

    #region private method
    /// <summary>
    /// Steps forward through the strip as a ring: the last node returns the first. A node not in
    /// any list returns null.
    /// </summary>
    private LinkedListNode<Symbol.Infomation> GetNextSymbolNode(LinkedListNode<Symbol.Infomation> node)
    {
        LinkedListNode<Symbol.Infomation> result = null;
        if (node.List == null)
        {
            return null;
        }
        if (node == node.List.Last)
        {
            result = node.List.First;
        }
        else result = node.Next;

        return result;
    }
    /// <summary>
    /// Ring step backwards: the first node returns the last.
    /// </summary>
    public LinkedListNode<Symbol.Infomation> GetPrevSymbolNode(LinkedListNode<Symbol.Infomation> node)
    {
        LinkedListNode<Symbol.Infomation> result = null;
        if (node.List == null)
        {
            return null;
        }
        if (node == node.List.First)
        {
            result = node.List.Last;
        }
        else result = node.Previous;

        return result;
    }

    private void DefineStartAndEndPosition()
    {
        // Needs at least two symbols to derive the spacing below.
        if (Symbols.Length < 2)
        {
            Debug.LogError("Symbols amount must greater than 2");
            return;
        }

        this._rotatingStartPosition = Symbols[0].transform.localPosition;
        this._rotatingEndPosition = Symbols[Symbols.Length - 1].transform.localPosition;

        // Extends the end by one spacing. For example, 6 symbols from y 300 to -300 have spacing
        // 120, so the end becomes -420 and one cycle is 720.
        Vector3 temp = this._distanceVector.normalized * (this._distanceVector.magnitude / (Symbols.Length - 1));
        this._rotatingEndPosition += temp;
    }
    /// <summary>
    /// Records starting anchors and creates hidden highlight overlays, then sorts once so row
    /// lookups work before the first spin.
    /// </summary>
    private void InitialSymbols()
    {
        _symbolsBasePosition = new Vector3[Symbols.Length];
        m_WhiteSymbol = new GameObject[Symbols.Length];
        for (int i = 0; i < Symbols.Length; i++)
        {
            _symbolsBasePosition[i] = Symbols[i].transform.localPosition;
            // Overlays exist only for interior rows and only when shine is enabled at Start; other
            // entries stay null.
            if(m_bShinyNow && i > 0 &&i < Symbols.Length-1)
            {
                // A supplied factory wins; otherwise a prefab is chosen by the visible row count.
                if(this.ShineWhiteEffectEvent != null)
                {
                    m_WhiteSymbol[i] = this.ShineWhiteEffectEvent();
                }
                else if (m_iVisibleSymbolCountPerWheel == 4)
                {
                    m_WhiteSymbol[i] = (Instantiate(Resources.Load("SymbolWhite4x5")) as GameObject);
                }
                else
                {
                    m_WhiteSymbol[i] = (Instantiate(Resources.Load("SymbolWhite")) as GameObject);
                }

                if(m_WhiteSymbol[i] != null)
                {
                    m_WhiteSymbol[i].name = "ShinySymbol_" + i;
                    
                    m_WhiteSymbol[i].transform.parent = this.gameObject.transform;
                    // Overlay i sits on Symbols[Length-1-i], one unit nearer on z. This matches
                    // sorted row i when Symbols is laid out from top to bottom.
                    m_WhiteSymbol[i].transform.localPosition = Symbols[Symbols.Length - 1 - i].transform.localPosition + new Vector3(0, 0, -1);
                    m_WhiteSymbol[i].transform.localScale = Symbols[Symbols.Length - 1 - i].transform.localScale;
					m_WhiteSymbol[i].SetActiveRecursively(false);
                }
            }
        }
		SortSymbol();
    }

    /// <summary>
    /// Compares only the travel-axis coordinate of tracker with breakingEnd. Up and Right pass at
    /// or above it; Down and Left pass at or below it. target does not affect the result.
    /// </summary>
    private bool IsGetOrOverThisPoint(Vector3 tracker, Vector3 target, Vector3 breakingEnd)
    {
        bool over = false;
        switch (Direction)
        {
            case RotateDirection.Up:
                if (tracker.y >= breakingEnd.y)
                    over = true;
                break;
            case RotateDirection.Down:
                if (tracker.y <= breakingEnd.y)
                    over = true;
                break;
            case RotateDirection.Left:
                if (tracker.x <= breakingEnd.x)
                    over = true;
                break;
            case RotateDirection.Right:
                if (tracker.x >= breakingEnd.x)
                    over = true;
                break;
            default:
                break;
        }
        return over;
    }

    /// <summary>
    /// Also writes the offset from tracker to target into between, which Breaking later uses as the
    /// settle distance.
    /// </summary>
    private bool IsGetOrOverThisPoint(Vector3 tracker, Vector3 target, ref Vector3 between, Vector3 breakingEnd)
    {
        between = target - tracker;
        return IsGetOrOverThisPoint(tracker, target, breakingEnd);
    }

    private void UpdateStatus()
    {
        bool isStatusChange = false;
        // A change seen here resets the status timer and enables one-shot entry code for the new
        // state.
        if (_lastStatus != _status)
        {
            // Going straight from Stop to ReadyToStop is refused. _lastStatus stays Stop, so every
            // later attempt is refused the same way.
            if (_lastStatus == State.Stop && _status == State.ReadyToStop)
            {
                Debug.LogError("Stop with something error!!");
                _status = _lastStatus;
                return;
            }
            isStatusChange = true;
            _lastStatus = _status;
            this._statusTimer.Reset();
        }
        if (isStatusChange)
        {
            Debug.Log("Wheel[  " + this.wheelNo + "  ] isStatusChange(" + this._status.ToString() + ")", Debug.PrintLevel.all);
        }

        switch (_status)
        {
            case State.Stop:
                // Entering Stop captures the settled positions as new anchors and clears the
                // accumulated movement. It also stops symbol changes on wrap and refreshes the row
                // table.
                if (isStatusChange)
                {
                    if (_symbolsBasePosition == null)
                        _symbolsBasePosition = new Vector3[Symbols.Length];
                    for (int i = 0; i < Symbols.Length; i++)
                    {
                        _symbolsBasePosition[i] = Symbols[i].transform.localPosition;
                    }
                    this._moveTotalDelta = Vector3.zero;
                    NowSpeed = 0;
                    _changeSymbolMethod = ChangeSymbolMethod.None;
                    SortSymbol();
                }
                break;
            case State.StartRotate:
                if (isStatusChange)
                {
                    _RollbackTime = Time.fixedTime;
                    _statusTimer.Reset();
                    // The rollback moves the reel upward briefly before the normal downward spin.
                    Direction = RotateDirection.Up;
                }
                // Speed falls linearly from 300 by 500 per second: 300 at entry and 100 after 0.4
                // s.
                NowSpeed = 300 - 500 * (Time.fixedTime - _RollbackTime);
                this.RotateWheel(NowSpeed * Time.fixedDeltaTime);

                if (_statusTimer.IsAbove(0.4f, false))
                {
                    Direction = RotateDirection.Down;
                    _status = State.Rotating;
                }
                break;
            case State.Rotating:
                // Jumps to the target speed but moves by the average of the old and new speeds.
                // From rest, at speed 1000 and a 0.02 s step, the first move is 10 instead of 20.
                float lastspeed = NowSpeed;
                NowSpeed = TargetSpeed;
                this.RotateWheel((lastspeed + NowSpeed) * 0.5f * Time.fixedDeltaTime);
                break;
            case State.ReadyToStop:
                // In Result mode the tracked symbol is the first one that received a result. It is
                // checked only after every queued result has been handed out and the order check
                // passes.
                if (_changeSymbolMethod == ChangeSymbolMethod.Result && (this._symbolHasChanged.Count > 0 || this._symbolChangeResult.Count > 0))
                {
                    if (this.CheckTheOrderOfSymbolsAreCurrect() && this._symbolChangeResult.Count <= 0)
                    {
                        Debug.Log("Wheel[  " + this.wheelNo + "  ] ReadyToStop: ChangeSymbolMethod.Result (Y:" + this._symbolHasChanged.Peek().transform.localPosition + ") (Stop:" + _StopPosition + ")", Debug.PrintLevel.all);
                        if (IsGetOrOverThisPoint(this._symbolHasChanged.Peek().transform.localPosition, _StopPosition, ref _stopDeviation, _StopPosition))
                        {
                            PlaySoundWhenStop();
                        }
                        // Breaking exits here without moving, so the offset measured on this tick
                        // is what the tween closes.
                        if (this.IsGetOrOverThisPoint(this._symbolHasChanged.Peek().transform.localPosition, _StopPosition, ref _stopDeviation, this.BreakingPosition))
                        {
                            _status = State.Breaking;
                            Debug.Log("Wheel[  " + this.wheelNo + "  ] ReadyToStop: ChangeSymbolMethod.Result _status = State.Breaking;", Debug.PrintLevel.all);
                            break;
                        }
                    }
                }
                else
                {
                    if (this._symbolHasChanged.Count > 0)
                        Debug.Log("Wheel[  " + this.wheelNo + "  ] ReadyToStop: not Result (Y:" + this._symbolHasChanged.Peek().transform.localPosition + ") (Stop:" + _StopPosition + ")", Debug.PrintLevel.all);

                    // Without results the tracked symbol is Symbols[0].
                    if (IsGetOrOverThisPoint(Symbols[0].transform.localPosition, _StopPosition, ref _stopDeviation, _StopPosition))
                    {
                        PlaySoundWhenStop();
                    }
                    if (this.IsGetOrOverThisPoint(Symbols[0].transform.localPosition, _StopPosition, ref _stopDeviation, this.BreakingPosition))
                    {
                        _status = State.Breaking;
                        Debug.Log("Wheel[  " + this.wheelNo + "  ] ReadyToStop: not Result _status = State.Breaking;", Debug.PrintLevel.all);
                        break;
                    }

                }
                NowSpeed = ReadyStopSpeed;
                // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step.
                this.RotateWheel(NowSpeed * Time.deltaTime);
                break;
            case State.Breaking:
                if (isStatusChange)
                {
                    // Every symbol gets the same offset, so their spacing is kept while the
                    // tracked symbol lands exactly on the stop position. For example, if it sits
                    // at y -8 with the stop at 0, all symbols ease up by 8 units with a small
                    // overshoot.
                    for (int i = 0; i < this.Symbols.Length; i++)
                    {
                        TweenPosition temp = (Symbols[i].gameObject.GetComponent<TweenPosition>());
                        if (temp == null)
                        {
                            temp = Symbols[i].gameObject.AddComponent<TweenPosition>();
                        }
                        temp.from = Symbols[i].transform.localPosition;
                        temp.to = Symbols[i].transform.localPosition + this._stopDeviation;
                        temp.style = UITweener.Style.Once;
                        temp.ignoreTimeScale = false;
                        temp.method = UITweener.Method.EaseOutBack;
                        temp.delay = 0;
                        temp.duration = BreakingNeedTime;
                        temp.Reset();
                        temp.Play(true);
                        this._statusTimer.Reset();
                        // Passes the loop index, which CallWhenWheelStop treats as a sorted row.
                        CallWhenWheelStop(i);
                    }
                    if (this.OnWheelBreakingEvent != null)
                        this.OnWheelBreakingEvent(this.wheelNo);
                }
                // Waits one extra step past the tween length so the tween has finished before the
                // Stop entry code records positions.
                if (_statusTimer.IsAbove(BreakingNeedTime + Time.deltaTime, true))
                {
                    SendOnWheelStopMessage();
					SendOnWheelStopAndCheckPreviousMessage( wheelNo );
                    _status = State.Stop;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 增加停轮的光的控制
    /// </summary>
    /// <param name="bEnable">If set to <c>true</c> b enable.</param>
    public void SetStopShine(bool bEnable = true)
    {
        // The flag is read by CallWhenWheelStop on later stops. Overlays are created only if it
        // was true at Start.
        if (m_bShinyNow !=  bEnable)
        {
            m_bShinyNow =  bEnable;
        }
    }
    /// <summary>
    /// 轮子停的时候调用
    /// </summary>
    /// <param name="symIdx">Symbol idx.</param>
    public void CallWhenWheelStop(int symIdx)
    {
        // A special-display listener replaces the built-in shine and is raised once for every
        // symbol index Breaking passes in.
        if (OnSymbolSpecialDisplayEvent != null)
        {
            OnSymbolSpecialDisplayEvent(this.wheelNo);
        }

        else if (m_bShinyNow)
        {
            SortSymbol();
            ShineSymbolsWhenStop(symIdx);
        }
    }

    void PlaySoundWhenStop()
    {
        if (m_AudioController == null)
        {
            return;
        }
        // The sound follows the stop type set by the virtual Stop; Special wins when the shine
        // check returned true.
        switch (_StopType)
        {
            case StopType.Normal:
                m_AudioController.PlayNormalStopSound(wheelNo);
                break;
            case StopType.FreeGame:
                m_AudioController.PlayFreeStopSound(wheelNo); 
                break;
            case StopType.Special:
                m_AudioController.PlaySpecialStopSound(wheelNo); 
                break;
            default:
                Debug.Log("======== Error Stop type!!Wheel No==" + this.wheelNo, Debug.PrintLevel.all);
                break;
        }
    }

    /// <summary>
    /// Advances all symbols by moveDelta along the travel direction. Any symbol at or past the wrap
    /// threshold is moved back one cycle and repainted by the current change method.
    /// </summary>
    private void RotateWheel(float moveDelta)
    {
        this._moveTotalDelta += this._directionVector * moveDelta;
        for (int i = 0; i < Symbols.Length; i++)
        {
            // The wrap test uses the position from before this move. Symbols earlier in the loop
            // have already been moved when later ones are checked.
            if (this.IsGetOrOverThisPoint(Symbols[i].transform.localPosition, this._OverThisPoint, this._OverThisPoint))
            {
                if (Direction == RotateDirection.Down)
                {
                    _symbolsBasePosition[i] -= this._distanceVector;
                }
                else if (Direction == RotateDirection.Up)
                {
                    _symbolsBasePosition[i] += this._distanceVector;
                }
                switch (_changeSymbolMethod)
                {
                    case ChangeSymbolMethod.NextOne:
                        this.TryToChangeSymbolByMapping(Symbols[i]);
                        break;
                    case ChangeSymbolMethod.Result:
                        this.TryToChangeSymbolByResult(Symbols[i]);
                        break;
                    default:
                        break;
                }
            }
            // Position is always rebuilt from the anchor plus total movement, so per-tick rounding
            // does not build up.
            Vector3 result = _symbolsBasePosition[i] + _moveTotalDelta;
            Symbols[i].transform.localPosition = result;
        }
    }

    /// <summary>
    /// Returns true when the first changed symbol is the farthest along the direction of travel,
    /// for example the lowest when moving Down. That makes it a valid reference for reaching the
    /// stop point.
    /// </summary>
    private bool CheckTheOrderOfSymbolsAreCurrect()
    {
        // check that all changed symbols are in order
        Symbol[] copy = this._symbolHasChanged.ToArray();
        for (int i = 0; i < copy.Length; i++)
        {
            if (i == 0)
                continue;
            switch (this.Direction)
            {
                case RotateDirection.Up:
                    if (copy[i].transform.localPosition.y > copy[0].transform.localPosition.y)
                        return false;
                    break;
                case RotateDirection.Down:
                    if (copy[i].transform.localPosition.y < copy[0].transform.localPosition.y)
                        return false;
                    break;
                case RotateDirection.Left:
                    if (copy[i].transform.localPosition.x < copy[0].transform.localPosition.x)
                        return false;
                    break;
                case RotateDirection.Right:
                    if (copy[i].transform.localPosition.x > copy[0].transform.localPosition.x)
                        return false;
                    break;
                default:
                    break;
            }

        }
        return true;
    }
    /// <summary>
    /// 检测这个位置时候可用进入破轮状态
    /// </summary>
    /// <returns><c>true</c>, if at this position was tryed, <c>false</c> otherwise.</returns>
    /// <param name="target">Target.</param>
    private bool TryToBreakAtThisPosition(Symbol firstSymbol, Vector3 target)
    {
        bool isCurrect = CheckTheOrderOfSymbolsAreCurrect();
        if (!isCurrect)
            return false;

        this._stopDeviation = Vector3.zero;


        return false;
    }
    /// <summary>
    /// 从结果队列里取出下一个图案并变更
    /// </summary>
    /// <returns><c>true</c>, if symbol was tryed to changed, <c>false</c> otherwise.</returns>
    /// <param name="symbol">Symbol.</param>
    private bool TryToChangeSymbolByResult(Symbol symbol)
    {
        // Each symbol takes at most one result per stop. When the queue is empty, later wraps keep
        // their old images.
        bool changed = false;
        if (!this._symbolHasChanged.Contains(symbol) && this._symbolChangeResult.Count > 0)
        {
            Symbol.Infomation resultInfo = this._symbolChangeResult.Dequeue();
            symbol.ChangeSymbol(resultInfo);
            this._symbolHasChanged.Enqueue(symbol);
            changed = true;
        }
        return changed;
    }

    private void ShineSymbolsWhenStop(int i)
    {
        // i is a sorted row, and the lookup happens before the interior-row check.
        Symbol currectSymbol = Symbols[m_iSymbolIndexAry[i]];
        if (i > 0 && i < Symbols.Length - 1)
        {
            // The highlight shows only when the sprite index is in the list set by
            // ChangeSpecialSpriteTypeAry; otherwise the overlay is hidden.
            if (CheckIsShinySymbol(currectSymbol.Info.SpriteIndex))
            {
                this.SendShowStopSymbolSpecialShinyMessage(i, this.wheelNo);
                m_WhiteSymbol[i].SetActiveRecursively(true);
                m_WhiteSymbol[i].transform.localScale = currectSymbol.transform.localScale;
                //SHINE动画
                TweenAlpha tweenAlpha = (m_WhiteSymbol[i].GetComponent<TweenAlpha>());
                // Tween settings are applied only when the component is first added. After that,
                // only the delay is set, and the tween is replayed.
                if (tweenAlpha == null)
                {
                    tweenAlpha = m_WhiteSymbol[i].AddComponent<TweenAlpha>();
                    tweenAlpha.ignoreTimeScale = true;
                    tweenAlpha.style = UITweener.Style.Once;
                    tweenAlpha.method = UITweener.Method.EaseInOutBack;
                    tweenAlpha.from = 0.7f;
                    tweenAlpha.to = 0f;
                    tweenAlpha.duration = 0.3f;
                }
                if (Mathf.Abs(this.BreakingPosition.y) > 600)
                {
                    tweenAlpha.delay = 0.18f;
                }
                else
                {
                    tweenAlpha.delay = 0.18f;
                }
                tweenAlpha.Reset();
                tweenAlpha.Play(true);
            }
            else
            {
                m_WhiteSymbol[i].SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// 检查symbol
    /// </summary>
    private void CheckSymbolWithResult()
    {
        // Compares each sorted row with the stored result and logs on a mismatch. It then clears
        // the table, so the next SortSymbol allocates a new one.
        for (int i = 0; i < this.m_iSymbolIndexAry.Length; i++)
        {
            Symbol currectSymbol = Symbols[this.m_iSymbolIndexAry[i]];
            if (this.m_iSymbolResultAry[i] != currectSymbol.Info.SpriteIndex)
            {
                Debug.LogError("======Wheeeeeeeel Symbol Stop Errorrrrrrrrrrrrrrrrrrrrrrr=======");
            }
        }

        this.m_iSymbolIndexAry = null;
    }

    /// <summary>
    /// 获取当前轮子上的symbol的下标,变成和ResultIndex一致
    /// </summary>
    /// <returns>The wheel now result.</returns>
    public int[] GetWheelNowResult()
    {
        // Returns every symbol, including rows outside the visible area, from lowest to highest,
        // each converted by GameData into a result index.
        SortSymbol();

        int[] result = new int[this.m_iSymbolIndexAry.Length];
        for (int i = 0; i < this.m_iSymbolIndexAry.Length; i++)
        {
            result[i] = GameData.Instance.convertToResultIndex(Symbols[this.m_iSymbolIndexAry[i]].Info.SpriteIndex);
        }
        return result;
    }

    private void SendOnWheelStopMessage()
    {
        if (this.OnWheelStopEvent != null)
        {
            Debug.Log("SendOnWheelStopMessage", Debug.PrintLevel.all);
            this.OnWheelStopEvent();
        }
    }
	
	private void SendOnWheelStopAndCheckPreviousMessage( int wheelNo )
	{
		if( this.OnWheelStopAndCheckPreviousEvent != null )
		{
			Debug.Log("SendOnWheelStopAndCheckPreviousMessage "+wheelNo, Debug.PrintLevel.all);
			this.OnWheelStopAndCheckPreviousEvent(wheelNo);
		}
	}
	
    #endregion

    /// <summary>
    /// 检查索引是否为特殊解.
    /// </summary>
    /// <returns>The symbol type.</returns>
    /// <param name="index">Index.</param>
    public Symbol.Types GetSymbolType(int index)
    {
        // Checks Wild, then Scatter, then Bonus, then the special check, so an ID matching several
        // keeps the first match. The IDs are read from GameData in Awake.
        Symbol.Types result = Symbol.Types.Normal;
        if (index == WildID)
        {
            result = Symbol.Types.Wild;
        }
            
        else if (index == ScatterID)
            result = Symbol.Types.Scatter;
        else if (index == BonusID)
            result = Symbol.Types.Bonus;
        else if (Symbol.CheckIsSpecialSymbol(index))
            result = Symbol.Types.Special;
        return result;
    }
    public void SetSymbolCountPerWheel(int num)
    {
        // Init overwrites this from GameData at Start, so a value set earlier is lost.
        this.m_iVisibleSymbolCountPerWheel = num;
    }
    private bool CheckIsShinySymbol(int index)
    {
        // Linear scan of the special list; no list means nothing shines.
        bool isSpeical = false;
        if (this.SpecialSpriteTypeAry != null)
        {
            for (int i = 0; i < this.SpecialSpriteTypeAry.Length; i++)
            {
                if (this.SpecialSpriteTypeAry[i] == index)
                {
                    isSpeical = true;
                }
            }
        }
        return isSpeical;
    }
    
    // <summary>
    // 询问wheel是否需要通知
    // </summary>
    // <param name="index">Index.</param>
    private bool SendCheckNeedShinyMessage(Symbol.Infomation[] checkSymbolShinyInfo , int wheelNumber)
    {
        // Returns false when no listener is attached.
        bool checkNeedShiny = false;
        if (this.OnCheckNeedShinyEvent != null)
        {
            checkNeedShiny = this.OnCheckNeedShinyEvent(checkSymbolShinyInfo, wheelNumber);
        }
        return checkNeedShiny;
    }
    //发送SymbolLightOn事件
    private void SendShowStopSymbolSpecialShinyMessage(int symbolNo, int wheelNumber)
    {
        if (this.OnShowStopSymbolSpecialShinyEvent != null)
        {
            this.OnShowStopSymbolSpecialShinyEvent(symbolNo, wheelNumber);
        }
    }
    /// <summary>
    /// 更新ｉｎｄｅｘ
    /// </summary>
    /// <param name="Ary"></param>
    /// 增加特殊解类型
    public void ChangeSpecialSpriteTypeAry(int[] Ary)
    {
        // A null array is logged and the previous list is kept. Otherwise the array is copied, so
        // later changes to the caller's array do not affect this reel.
        if (Ary == null)
        {
            Debug.LogError("SpecialSpriteTypeAry is Null!");
            return;
        }
        SpecialSpriteTypeAry = new int[Ary.Length];
        for (int i = 0; i < Ary.Length; ++i)
        {
            SpecialSpriteTypeAry[i] = Ary[i];
        }
    }
}
