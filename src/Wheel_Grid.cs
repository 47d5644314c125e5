/*
 * Scrolls one reel of slot symbols along its spin axis and stops it on a given result. FixedUpdate
 * drives a state machine through Stop, an optional StartRotate kick, Rotating, ReadyToStop and
 * Breaking. While moving, each symbol that crosses the wrap line jumps back by the full reel
 * length and takes a new face. That face comes either from the circular strip loaded by
 * SetupAllSymbol or from the result queue filled by a Stop overload. Once every result is placed
 * and the first changed symbol reaches BreakingPosition, all symbols tween by the remaining
 * offset, stop events and shine overlays fire, and the reel returns to Stop. Callers call Spin,
 * then a Stop overload.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System.Linq;

public class Wheel_Grid : MonoBehaviour {
    public static event EventHandler PlaySymbolBingoEvent;
    /// <summary>
    /// Its return value decides whether a stop is treated as Special. The coroutine Stop asks it
    /// only when OnSymbolSpecialCheckEvent is null; the three-argument Stop invokes both callbacks.
    /// </summary>
    public delegate bool CheckNeedShinyDelegate(Symbol.Infomation[] checkSymbolShinyInfo, int wheelNo);
    public CheckNeedShinyDelegate OnCheckNeedShinyEvent;
    public delegate void SymbolSpecialCheckDelegate(Symbol.Infomation[] checkSymbolShinyInfo, int wheelNo);
    public SymbolSpecialCheckDelegate OnSymbolSpecialCheckEvent;
    /// <summary>
    /// Receives wheelNo and is raised once per lit inner row during a bingo shine.
    /// </summary>
    public System.Action<int> Event_PlaySymbolBingo;
    /// <summary>
    /// Receives wheelNo and the symbol type as an int, once per inner row, when braking begins.
    /// </summary>
    public System.Action<int, int> Event_PlaySymbolStop;
    /// <summary>
    /// Raised with wheelNo each time the state machine enters Stop.
    /// </summary>
    public System.Action<int> Event_WheelStopping;
    bool m_bWheelHaveStartRotate = false;
    public class WheelArgs : System.EventArgs {
        public int m_iWheelNo;
        public int m_iSymbolType;
    }
    public enum RotateDirection {
        Up,
        Down,
        Left,
        Right
    }
    /// <summary>
    /// Normal flow is Stop, then StartRotate (optional), then Rotating, then ReadyToStop, then
    /// Breaking, then back to Stop. Each transition is picked up by UpdateStatus on the next fixed
    /// step.
    /// </summary>
    public enum State {
        Stop,
        StartRotate,
        Rotating,
        ReadyToStop,
        Breaking
    }
    /// <summary>
    /// Sets how a symbol that wraps gets its new face. None keeps the face, NextOne takes the
    /// neighbouring strip entry, and Result dequeues the next server result.
    /// </summary>
    private enum ChangeSymbolMethod {
        None,
        NextOne,
        Result
    }
    private State _status;
    public State Status { get { return _status; } }
    /// <summary>
    /// Status seen on the previous fixed step. A mismatch with _status marks a transition, which
    /// resets _statusTimer and runs that state's one-shot entry code.
    /// </summary>
    State _lastStatus;
    private Timer _statusTimer = new Timer();
    /// <summary>
    /// Time.fixedTime when StartRotate was entered; it is the zero point of that state's speed
    /// ramp.
    /// </summary>
    private float _RollbackTime=0f;
    public RotateDirection Direction = RotateDirection.Down;
    /// <summary>
    /// Links a Symbol to the strip node it currently shows, so the strip can be read in order as
    /// symbols wrap.
    /// </summary>
    private class SymbolMapping {
        public Symbol MapSymbol;
        public LinkedListNode<Symbol.Infomation> MapNode;
        public SymbolMapping(Symbol symbol, LinkedListNode<Symbol.Infomation> node) {
            MapSymbol = symbol;
            MapNode = node;
        }
    }
    private List<SymbolMapping> _mappingToAllSymbol = new List<SymbolMapping>();
    
    public float DeltaSpeed = 500f;
    /// <summary>
    /// Speed in local units per second that Rotating moves at; Spin overwrites it.
    /// </summary>
    public float TargetSpeed = 1000f;
    /// <summary>
    /// Duration of the braking tween, and roughly how long Breaking lasts before Stop.
    /// </summary>
    public float BreakingNeedTime = 0.5f;

    /// <summary>
    /// Chosen by the Stop overloads; it selects the stop sound and whether the stop shine is
    /// enabled.
    /// </summary>
    private SlotGame.StopType _StopType = SlotGame.StopType.Normal;
    public MainGameAudioManager m_AudioController;

    public int wheelNo = 0;
    public Symbol[] Symbols;
    public GameObject RealSymbol;
    public UISpriteAnimationPlus FakeSymbolAnim;
    public Transform SymbolStopPosition;

    /// <summary>
    /// Each symbol's position without the shared movement, so its displayed position is base plus
    /// _moveTotalDelta. Wrapping moves the base by one reel length, so the shared delta never has
    /// to be reset mid-spin.
    /// </summary>
    Vector3[] _symbolsBasePosition;

    /// <summary>
    /// Set from outside. The tracked symbol must reach or pass this point, along the spin
    /// direction, before braking starts.
    /// </summary>
    [HideInInspector]
    public Vector3 BreakingPosition = Vector3.zero;
    /// <summary>
    /// True by default, so Start creates the white overlays. After that the Stop overloads that
    /// take a type switch it per stop through SetStopShine.
    /// </summary>
    bool m_bShinyNow = true;
    private Vector3 _rotatingStartPosition;
    private Vector3 _rotatingEndPosition;
    /// <summary>
    /// Total movement since the last Stop. It is cleared on Stop only after the current positions
    /// have been captured as new bases.
    /// </summary>
    private Vector3 _moveTotalDelta = Vector3.zero;
    /// <summary>
    /// Target the braking offset is measured to: SymbolStopPosition for Down, the origin for Up,
    /// and zero otherwise.
    /// </summary>
    private Vector3 _stopPosition {
        get {
            switch(Direction) {
                case RotateDirection.Up:
                    return new Vector3(0, 0, 0);
                case RotateDirection.Down:
                    return SymbolStopPosition.localPosition;
                default:
                    return Vector3.zero;
            }
        }
    }
    /// <summary>
    /// Full reel length, from the first symbol to one spacing past the last. Wrapping shifts a base
    /// by exactly this, so the column keeps its spacing.
    /// </summary>
    private Vector3 _distanceVector {
        get {
            return _rotatingEndPosition - _rotatingStartPosition;
        }
    }
    private Vector3 _directionVector {
        get {
            switch(Direction) {
                case RotateDirection.Up:
                    return Vector3.up;
                case RotateDirection.Down:
                    return Vector3.down;
                case RotateDirection.Left:
                    return Vector3.left;
                case RotateDirection.Right:
                    return Vector3.right;
                default:
                    return Vector3.zero;
            }
        }
    }
    /// <summary>
    /// Wrap line a symbol must reach to be recycled: one spacing past the last symbol for Down, and
    /// the first symbol's start position for Up.
    /// </summary>
    private Vector3 _OverThisPoint {
        get {
            switch(Direction) {
                case RotateDirection.Up:
                    return _rotatingStartPosition;
                case RotateDirection.Down:
                    return _rotatingEndPosition;
                default:
                    return Vector3.zero;
            }
        }
    }
    /// <summary>
    /// Results still waiting for a symbol to wrap. _symbolHasChanged keeps the symbols that took a
    /// result, in order, and its head is the symbol tracked for braking.
    /// </summary>
    Queue<Symbol.Infomation> _symbolChangeResult = new Queue<Symbol.Infomation>();
    Queue<Symbol> _symbolHasChanged = new Queue<Symbol>();
    /// <summary>
    /// Circular strip of faces used while spinning without results; node order is the order faces
    /// appear down the reel.
    /// </summary>
    LinkedList<Symbol.Infomation> _allSymbolInThisWheel = new LinkedList<Symbol.Infomation>();
    /// <summary> Setup all symbol information before wheel started.</summary>
    public void SetupAllSymbol(Symbol.Infomation[] infos) {
        if(infos.Length == 0) {
            return;
        }
        _allSymbolInThisWheel.Clear();
        _mappingToAllSymbol.Clear();
        for(int i = 0; i < infos.Length; i++) {
            _allSymbolInThisWheel.AddLast(infos[i]);
        }
        LinkedListNode<Symbol.Infomation> formerNode = _allSymbolInThisWheel.First;
        for(int i = 0; i < Symbols.Length; i++) {
            SymbolMapping mapping = new SymbolMapping(Symbols[i], formerNode);
            _mappingToAllSymbol.Add(mapping);
            formerNode = GetNextSymbolNode(formerNode);
        }
        for(int i = 0; i < _mappingToAllSymbol.Count; i++) {
            _mappingToAllSymbol[i].MapSymbol.ChangeSymbol(_mappingToAllSymbol[i].MapNode.Value);
        }
    }

    /// <summary>
    /// Builds the same strip and mapping as SetupAllSymbol but leaves the symbols' current faces
    /// unchanged.
    /// </summary>
    public void SetupFakeReelSymbol(Symbol.Infomation[] infos) {
        if (infos.Length == 0) {
            return;
        }
        _allSymbolInThisWheel.Clear();
        _mappingToAllSymbol.Clear();
        for (int i = 0; i < infos.Length; i++) {
            _allSymbolInThisWheel.AddLast(infos[i]);
        }
        LinkedListNode<Symbol.Infomation> formerNode = _allSymbolInThisWheel.First;
        for (int i = 0; i < Symbols.Length; i++) {
            SymbolMapping mapping = new SymbolMapping(Symbols[i], formerNode);
            _mappingToAllSymbol.Add(mapping);
            formerNode = GetNextSymbolNode(formerNode);
        }
    }

    /// <summary>To start wheel</summary>
    /// <param name="isFake">Is this fake spinning or not</param>
    /// <param name="targetSpeed">The speed of wheel.  'sqr/seconds'</param>
    /// <param name="pDirection">Direction to roll.</param>
    /// <param name="bRollback"></param>
    public void Spin(bool isFake, float targetSpeed, RotateDirection pDirection = RotateDirection.Down, bool bRollback = false) {
        // A real spin shows the real symbols and hides the fake animation. A fake spin shows the
        // animation and hides the real symbols through a coroutine instead of directly, as its
        // summary explains.
        if(isFake == false) {
            ChangeFakeShow(false);
            ChangeRealShow(true);
        }
        else {
            ChangeFakeShow(true);
            StartCoroutine(hideRealSymbol());
        }
        Direction = pDirection;
        TargetSpeed = targetSpeed;
        startSpin(bRollback);
    }
    
    /// <summary>
    /// Hide real symbol for fake sprining, fixed a bug that had fake spin stop if stoping real symbol show before wheel stoped. 
    /// </summary>
    System.Collections.IEnumerator hideRealSymbol(float waitingTime = 0) {
        yield return new WaitForSeconds(waitingTime);
        ChangeRealShow(false);
    }
    /// <summary>
    /// NextOne makes wrapped symbols draw from the strip. The backward kick is used only when the
    /// reel is at Stop, a rollback is requested and m_bWheelHaveStartRotate is set; otherwise the
    /// reel goes straight to Rotating.
    /// </summary>
    private void startSpin(bool bStartRotate=false) {
        _changeSymbolMethod = ChangeSymbolMethod.NextOne;
        if(_status == State.Stop && bStartRotate&& m_bWheelHaveStartRotate)
            _status = State.StartRotate;
        else
            _status = State.Rotating;
    }
    /// <summary>
    /// Stores the flag and both fake-spin hide delays, which ReadyToStop reads on entry, and then
    /// runs the coroutine Stop.
    /// </summary>
    public void StartWheelStopCorutine(Symbol.Infomation[] changeSymbolInfo, SlotGame.StopType type,float fDelayTime,float fFastStopDelayTime,bool isStopOnTime = false) {
        bIsStopOnTime = isStopOnTime;
        fFakeSpinDelayTime = fDelayTime;
        fFakeSpinDelayTime_FastStop = fFastStopDelayTime;
        StartCoroutine(Stop(changeSymbolInfo, type, fDelayTime));
    }
    
    /// <summary>
    /// Results are queued in the order that wrapping will consume them. Down keeps array order,
    /// while Up enqueues from the last element back to the first. m_iSymbolResultAry always keeps
    /// the original index order. The body finishes at yield break with no wait, so StartCoroutine
    /// applies everything at once.
    /// </summary>
    public System.Collections.IEnumerator Stop(Symbol.Infomation[] changeSymbolInfo, SlotGame.StopType type, float fDelayTime) {
        ChangeRealShow(true);
        bool bNeedShiny = false;
        if(type == SlotGame.StopType.Special) {
            bNeedShiny = true;
        }
        _symbolChangeResult.Clear();
        _symbolHasChanged.Clear();
        m_iSymbolResultAry = new int[changeSymbolInfo != null ? changeSymbolInfo.Length : 0];
        if(changeSymbolInfo != null) {
            _changeSymbolMethod = ChangeSymbolMethod.Result;
            switch(Direction) {
                case RotateDirection.Up:
                    for(int i = changeSymbolInfo.Length - 1; i >= 0; i--) {
                        m_iSymbolResultAry[i] = changeSymbolInfo[i].SpriteIndex;
                        _symbolChangeResult.Enqueue(changeSymbolInfo[i]);
                    }
                    // The special check takes precedence: when it is set, the shine check is not
                    // consulted, and bNeedShiny stays true only for a Special type.
                    if(OnSymbolSpecialCheckEvent != null) {
                        OnSymbolSpecialCheckEvent.Invoke(changeSymbolInfo, wheelNo);
                    }
                    else if(OnCheckNeedShinyEvent != null) {
                        bNeedShiny = OnCheckNeedShinyEvent.Invoke(changeSymbolInfo, wheelNo);
                    }
                    break;
                case RotateDirection.Down:
                    for(int i = 0; i < changeSymbolInfo.Length; i++) {
                        m_iSymbolResultAry[i] = changeSymbolInfo[i].SpriteIndex;
                        _symbolChangeResult.Enqueue(changeSymbolInfo[i]);
                    }
                    if(OnSymbolSpecialCheckEvent != null) {
                        OnSymbolSpecialCheckEvent.Invoke(changeSymbolInfo, wheelNo);
                    }
                    else if(OnCheckNeedShinyEvent != null) {
                        bNeedShiny = OnCheckNeedShinyEvent.Invoke(changeSymbolInfo, wheelNo);
                    }
                    break;
            }
        }
        else {
            // With no results, braking tracks Symbols[0] and the reel lands wherever the strip
            // happens to be.
            _changeSymbolMethod = ChangeSymbolMethod.NextOne;
            Debug.LogError(" !! ## Pride ## !! print wheel log: Stop no change Symbol info !! ## PPPPPPP ## !! ");
        }
        // UpdateStatus rejects ReadyToStop when the reel is already in Stop or Breaking, so a stop
        // sent to a stationary reel changes no motion.
        _status = State.ReadyToStop;
        if(bNeedShiny)
            _StopType = SlotGame.StopType.Special;
        else
            _StopType = SlotGame.StopType.Normal;

        SetStopShine(_StopType == SlotGame.StopType.Special ? true : false);
        yield break;
    }

    /// <summary>
    /// Queues results like the other overloads but calls neither callback and leaves _StopType and
    /// the shine flag at their previous values.
    /// </summary>
    public void Stop(Symbol.Infomation[] changeSymbolInfo) {
        ChangeRealShow(true);
        _symbolChangeResult.Clear();
        _symbolHasChanged.Clear();
        m_iSymbolResultAry = new int[changeSymbolInfo != null ? changeSymbolInfo.Length : 0];
        if(changeSymbolInfo != null) {
            _changeSymbolMethod = ChangeSymbolMethod.Result;
            switch(Direction) {
                case RotateDirection.Up:
                    for(int i = changeSymbolInfo.Length - 1; i >= 0; i--) {
                        m_iSymbolResultAry[i] = changeSymbolInfo[i].SpriteIndex;
                        _symbolChangeResult.Enqueue(changeSymbolInfo[i]);
                    }
                    break;
                case RotateDirection.Down:
                    for(int i = 0; i < changeSymbolInfo.Length; i++) {
                        m_iSymbolResultAry[i] = changeSymbolInfo[i].SpriteIndex;
                        _symbolChangeResult.Enqueue(changeSymbolInfo[i]);
                    }
                    break;
                default:
                    break;
            }
        }
        else {
            _changeSymbolMethod = ChangeSymbolMethod.NextOne;
        }
        _status = State.ReadyToStop;
    }

    public void Stop(Symbol.Infomation[] changeSymbolInfo, SlotGame.StopType type, bool shinyWhenBingo = false) {
        // The bingo flag keeps the caller's value. The callback result below only overwrites the
        // local parameter, which affects _StopType and the stop shine but not m_bShinyWhenBingo.
        m_bShinyWhenBingo = shinyWhenBingo;
        ChangeRealShow(true);
        _symbolChangeResult.Clear();
        _symbolHasChanged.Clear();
        m_iSymbolResultAry = new int[changeSymbolInfo != null ? changeSymbolInfo.Length : 0];
        if(changeSymbolInfo != null) {
            _changeSymbolMethod = ChangeSymbolMethod.Result;
            switch(Direction) {
                case RotateDirection.Up:
                    for(int i = changeSymbolInfo.Length - 1; i >= 0; i--) {
                        m_iSymbolResultAry[i] = changeSymbolInfo[i].SpriteIndex;
                        _symbolChangeResult.Enqueue(changeSymbolInfo[i]);
                    }
                    // Unlike the coroutine overload, both callbacks are invoked here, and the
                    // shine check's result replaces shinyWhenBingo.
                    if(OnSymbolSpecialCheckEvent != null) {
                        OnSymbolSpecialCheckEvent.Invoke(changeSymbolInfo, wheelNo);
                    }
                    if(OnCheckNeedShinyEvent != null) {
                        shinyWhenBingo = OnCheckNeedShinyEvent.Invoke(changeSymbolInfo, wheelNo);
                    }
                    break;
                case RotateDirection.Down:
                    for(int i = 0; i < changeSymbolInfo.Length; i++) {
                        m_iSymbolResultAry[i] = changeSymbolInfo[i].SpriteIndex;
                        _symbolChangeResult.Enqueue(changeSymbolInfo[i]);
                    }
                    if(OnSymbolSpecialCheckEvent != null) {
                        OnSymbolSpecialCheckEvent.Invoke(changeSymbolInfo, wheelNo);
                    }
                    if(OnCheckNeedShinyEvent != null) {
                        shinyWhenBingo = OnCheckNeedShinyEvent.Invoke(changeSymbolInfo, wheelNo);
                    }
                    break;
                default:
                    break;
            }
        }
        else {
            _changeSymbolMethod = ChangeSymbolMethod.NextOne;
            Debug.LogError(" !! ## Pride ## !! print wheel log: Stop no change Symbol info !! ## PPPPPPP ## !! ");
        }
        _status = State.ReadyToStop;
        if(shinyWhenBingo)
            _StopType = SlotGame.StopType.Special;
        else
            _StopType = SlotGame.StopType.Normal;

        SetStopShine(_StopType == SlotGame.StopType.Special ? true : false);
    }

    /// <summary>
    /// Brakes with whatever change method and queues are current. With NextOne it tracks
    /// Symbols[0].
    /// </summary>
    public void StopWithoutInfo() {
         _status = State.ReadyToStop;
    }

    /// <summary>
    /// On the next fixed step the Stop entry captures the current positions as bases, clears delta
    /// and speed, re-sorts rows and raises Event_WheelStopping.
    /// </summary>
    public void SetStopStatus() {
        _status = State.Stop;
    }

    /// <summary>
    /// Set the result symbol, used when reconnect to game in progress.
    /// (Change symbol on the reels, and doesn't change the STATUS.
    /// </summary>
    public void SetStopSymbol(Symbol.Infomation[] changeSymbolInfo) {
        _symbolChangeResult.Clear();
        _symbolHasChanged.Clear();
        m_iSymbolResultAry = new int[changeSymbolInfo != null ? changeSymbolInfo.Length : 0];
        if(changeSymbolInfo != null) {
            _changeSymbolMethod = ChangeSymbolMethod.Result;
            switch(Direction) {
                case RotateDirection.Up:
                    for(int i = changeSymbolInfo.Length - 1; i >= 0; i--) {
                        m_iSymbolResultAry[i] = changeSymbolInfo[i].SpriteIndex;
                        _symbolChangeResult.Enqueue(changeSymbolInfo[i]);
                    }
                    break;
                case RotateDirection.Down:
                    for(int i = 0; i < changeSymbolInfo.Length; i++) {
                        m_iSymbolResultAry[i] = changeSymbolInfo[i].SpriteIndex;
                        _symbolChangeResult.Enqueue(changeSymbolInfo[i]);
                    }
                    break;
                default:
                    break;
            }
        }
        else {
            _changeSymbolMethod = ChangeSymbolMethod.NextOne;
        }
    }

    #region Interface
    /// <summary>
    /// Bubble-sorts copies of the symbols by ascending local y. Afterwards m_iSymbolIndexAry[k] is
    /// the Symbols index of the k-th lowest symbol; the Symbols array itself is not reordered. For
    /// example, y values [200, -200, 0] give [1, 2, 0]. The index array is allocated once and then
    /// reused.
    /// </summary>
    void SortSymbol() {
        Symbol[] sortingSymbols = new Symbol[Symbols.Length];

        if(m_iSymbolIndexAry == null) {
            m_iSymbolIndexAry = new int[Symbols.Length];
        }

        try {
            for(int i = 0; i < Symbols.Length; i++) {
                sortingSymbols[i] = Symbols[i];
                m_iSymbolIndexAry[i] = i;
            }
            for(int i = 0; i < Symbols.Length; i++) {
                for(int j = 0;j < Symbols.Length - 1;j++) {
                    if(sortingSymbols[j].transform.localPosition.y > sortingSymbols[j + 1].transform.localPosition.y) {
                        Symbol[] TempSymbol = { sortingSymbols[j] };
                        sortingSymbols[j] = sortingSymbols[j + 1];
                        sortingSymbols[j + 1] = TempSymbol[0];

                        int index = m_iSymbolIndexAry[j];
                        m_iSymbolIndexAry[j] = m_iSymbolIndexAry[j + 1];
                        m_iSymbolIndexAry[j + 1] = index;
                    }
                }
                    
            }

            sortingSymbols = null;
        }
        catch(System.Exception e) {
            Debug.LogError("ChangeSymbolForSingle Error Message = " + (e.Message).ToString());
        }
    }


    /// <summary>
    /// iSymbolIndex counts rows from the lowest symbol. The rows are re-sorted first, so the
    /// current positions decide which Symbol changes. Indices at or past the symbol count are
    /// ignored.
    /// </summary>
    public void ChangeSymbolForSingle(Symbol.Infomation changeSymbolInfo, int iSymbolIndex) {
        SortSymbol();
        if(m_iSymbolIndexAry != null && m_iSymbolIndexAry.Length > iSymbolIndex) {
            Symbols[m_iSymbolIndexAry[iSymbolIndex]].ChangeSymbol(changeSymbolInfo);
            Symbols[m_iSymbolIndexAry[iSymbolIndex]].Show();
        }
    }

    /// <summary>
    /// Uses the last sort without re-sorting. It does nothing until InitialSymbols has sorted once.
    /// </summary>
    public void HideSymbolForSingle(int iSymbolIndex) {
        if(m_iSymbolIndexAry != null && m_iSymbolIndexAry.Length > iSymbolIndex) {
            Symbols[m_iSymbolIndexAry[iSymbolIndex]].SetActive(false);
        }
    }

    /// <summary>
    /// iFrameIndex is only range-checked (values above 14 are rejected). The row acted on is always
    /// the middle one, Symbols.Length / 2, so row 2 for 5 symbols, and it is skipped when that row
    /// is Empty.
    /// </summary>
    public void HideSymbolFromFrameID(int iFrameIndex) {
        if(iFrameIndex > 14) {
            Debug.LogError("Frame ID is Out Of Range");
            return;
        }
        int iMiddle = Symbols.Length / 2;
        Symbol.Types symboltype = GetSymbolTypeByID(iMiddle);
        if(symboltype != Symbol.Types.Empty) {
            HideSymbolForSingle(iMiddle);
        }
    }

    /// <summary>
    /// Counterpart of HideSymbolForSingle, using the same last sort.
    /// </summary>
    public void ShowSymbolForSingle(int iSymbolIndex) {
        if(m_iSymbolIndexAry != null && m_iSymbolIndexAry.Length > iSymbolIndex) {
            Symbols[m_iSymbolIndexAry[iSymbolIndex]].SetActive(true);
        }
    }

    public void ShowSymbolFromFrameID(int iFrameIndex) {
        if(iFrameIndex > 14) {
            Debug.LogError("Frame ID is Out Of Range");
            return;
        }
        int iMiddle = Symbols.Length / 2;
        Symbol.Types symboltype = GetSymbolTypeByID(iMiddle);
        if(symboltype != Symbol.Types.Empty) {
            ShowSymbolForSingle(iMiddle);
        }
    }

    /// <summary>
    /// Falls back to Normal when rows have not been sorted yet or the index is beyond the row
    /// count.
    /// </summary>
    public Symbol.Types GetSymbolTypeByID(int index) {
        Symbol.Types type = Symbol.Types.Normal;
        if(m_iSymbolIndexAry != null && m_iSymbolIndexAry.Length > index) {
            type = Symbols[m_iSymbolIndexAry[index]].Info.Type;
        }
        return type;
    }

    public void PlayAllSymbolsAnim() {
        foreach(Symbol symbol in Symbols) {
            symbol.PlayAnim();
        }
    }

    /// <summary>
    /// Indexes the Symbols array directly, not the sorted rows used by the other helpers.
    /// </summary>
    public void PlaySymbolsAnim(int index) {
        if(index >= Symbols.Length) {
            return;
        }
        Symbols[index].PlayAnim();
    }

    /// <summary>
    /// Only to be call in the Invoke from this script.
    /// </summary>
    private void HideFakeSpinAnim() {
        ChangeFakeShow(false);
    }
    #endregion

    /// <summary>
    /// Treats the strip as circular: the last node's next is the first. A node no longer in a list
    /// yields null.
    /// </summary>
    private LinkedListNode<Symbol.Infomation> GetNextSymbolNode(LinkedListNode<Symbol.Infomation> node) {
        LinkedListNode<Symbol.Infomation> nextNode = null;
        if(node.List == null) {
            return null;
        }
        if(node == node.List.Last) {
            nextNode = node.List.First;
        }
        else {
            nextNode = node.Next;
        }
        return nextNode;
    }

    /// <summary>
    /// Circular like GetNextSymbolNode: the first node's previous is the last.
    /// </summary>
    private LinkedListNode<Symbol.Infomation> GetPrevSymbolNode(LinkedListNode<Symbol.Infomation> node) {
        LinkedListNode<Symbol.Infomation> prevNode = null;
        if(node.List == null) {
            return null;
        }
        if(node == node.List.First) {
            prevNode = node.List.Last;
        }
        else {
            prevNode = node.Previous;
        }
        return prevNode;
    }

    /// <summary>
    /// Reads the editor layout and assumes evenly spaced symbols ordered along the spin axis. For y
    /// values 400, 200, 0, -200, -400, the start is 400 and the end is -400 plus one spacing of
    /// -200, giving -600. The reel length is then (0, -1000, 0).
    /// </summary>
    private void DefineStartAndEndPosition() {
        if(Symbols.Length < 2) {
            Debug.LogError("Symbols amount must greater than 2");
            return;
        }
        _rotatingStartPosition = Symbols[0].transform.localPosition;
        _rotatingEndPosition = Symbols[Symbols.Length - 1].transform.localPosition;
        Vector3 offset = _distanceVector.normalized * (_distanceVector.magnitude / (Symbols.Length - 1));
        _rotatingEndPosition += offset;
    }

    private void InitialSymbols() {
        // Base positions are taken from the layout, so the first spin starts from where the
        // symbols were placed.
        _symbolsBasePosition = new Vector3[Symbols.Length];
        m_WhiteSymbol = new GameObject[Symbols.Length];
        for(int i = 0; i < Symbols.Length; i++) {
            _symbolsBasePosition[i] = Symbols[i].transform.localPosition;
            // One white overlay is created for each inner index, and only when shine is
            // enabled at start. The shine loops index m_WhiteSymbol for every inner row, so only
            // the first and last slots stay null. Overlay i sits on the mirrored symbol Length-1-i,
            // the i-th from the bottom once the wheel stops.
            if(m_bShinyNow && i > 0 && i < Symbols.Length - 1) {
                m_WhiteSymbol[i] = Instantiate(Resources.Load("SymbolWhite")) as GameObject;
                if(m_WhiteSymbol[i] != null) {
                    m_WhiteSymbol[i].name = "ShinySymbol_" + i;
                    m_WhiteSymbol[i].transform.parent = this.gameObject.transform;
                    m_WhiteSymbol[i].transform.localPosition = Symbols[Symbols.Length - 1 - i].transform.localPosition + new Vector3(0, 0, -1.0f);
                    m_WhiteSymbol[i].transform.localScale = Symbols[Symbols.Length - 1 - i].transform.localScale;
                    m_WhiteSymbol[i].SetActiveRecursively(false);
                }
            }
        }
        // Sorting here lets the row-based helpers work before the first stop.
        SortSymbol();
    }

    /// <summary>
    /// Only breakingEnd is compared; target is not read in this overload. Reaching a point exactly
    /// counts as passing it.
    /// </summary>
    private bool IsGetOrOverThisPoint(Vector3 tracker, Vector3 target, Vector3 breakingEnd) {
        bool result = false;
        switch(Direction) {
            case RotateDirection.Up:
                if(tracker.y >= breakingEnd.y) {
                    result = true;
                }
                break;
            case RotateDirection.Down:
                if(tracker.y <= breakingEnd.y) {
                    result = true;
                }
                break;
            case RotateDirection.Left:
                if(tracker.x <= breakingEnd.x) {
                    result = true;
                }
                break;
            case RotateDirection.Right:
                if(tracker.x >= breakingEnd.x) {
                    result = true;
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Also returns target minus tracker in between. ReadyToStop stores it as _stopDeviation, the
    /// offset the braking tween adds. For a stop y of 0 and a tracker y of -35, every symbol is
    /// tweened up 35.
    /// </summary>
    private bool IsGetOrOverThisPoint(Vector3 tracker, Vector3 target, ref Vector3 between, Vector3 breakingEnd) {
        between = (target - tracker);
        return IsGetOrOverThisPoint(tracker, target, breakingEnd);
    }

    Vector3 _stopDeviation = Vector3.zero;
    /// <summary>
    /// Runs once per FixedUpdate, so movement uses the fixed timestep.
    /// </summary>
    private void UpdateStatus() {
        bool isStatusChange = false;
        if(_lastStatus != _status) {
            // A stop request that arrives while the reel is stationary or already braking is
            // dropped, and the state is forced back to Stop. The early return skips the rest of
            // this step.
            if(_lastStatus == State.Stop || _lastStatus == State.Breaking) {
                if(_status == State.ReadyToStop) {
                    Debug.LogError(">>>>>[wheel " + wheelNo + " status error] _lastStatus = " + _lastStatus + " | _status = " + _status);
                    _status = State.Stop;
                    return;
                }
            }
            isStatusChange = true;
            _lastStatus = _status;
            _statusTimer.Reset();
        }
        if(isStatusChange) {
            Debug.Log("Wheel[  " + wheelNo + "  ] isStatusChange(" + _status.ToString() + ")", Debug.PrintLevel.all);
        }
        switch(_status) {
            case State.Stop:
            // The stopped positions, including the tween end, become the new bases so the next
            // spin continues from them. None keeps any late wraps from changing faces.
            if(isStatusChange) {
                for(int i = 0; i < Symbols.Length; i++) {
                    _symbolsBasePosition[i] = Symbols[i].transform.localPosition;
                }
                _moveTotalDelta = Vector3.zero;
                NowSpeed = 0;
                _changeSymbolMethod = ChangeSymbolMethod.None;
                SortSymbol();
                if(Event_WheelStopping != null) {
                    Event_WheelStopping.Invoke(wheelNo);
                }
            }
            break;
        case State.StartRotate:
            // Forces Up, so the reel first moves backwards. Speed falls as 300 - 500t: 300 at the
            // start and 100 at 0.4 s, when the reel switches to Down and Rotating.
            if(isStatusChange) {
                _RollbackTime = Time.fixedTime;
                _statusTimer.Reset();
                Direction = RotateDirection.Up;
            }
            NowSpeed = 300 - 500 * (Time.fixedTime - _RollbackTime);
            RotateWheel(NowSpeed * Time.fixedDeltaTime);

            if(_statusTimer.IsAbove(0.4f)) {
                Direction = RotateDirection.Down;
                _status = State.Rotating;
            }
            break;
        case State.Rotating:
            // Speed jumps straight to TargetSpeed, and the step uses the average of the old and
            // new speed. From 0 to 1000 with a 0.02 s step, the first move is 10 units and each
            // later move is 20.
            float aNowSpeed = NowSpeed;
            NowSpeed = TargetSpeed;
            RotateWheel((aNowSpeed + NowSpeed) * 0.5f * Time.fixedDeltaTime);
            break;
        case State.ReadyToStop:
            // The delays come from StartWheelStopCorutine. Stops that come through the other
            // overloads reuse the last stored values, which default to 3 s and 2 s.
            if(isStatusChange) {
                if(bIsStopOnTime == true)
                    Invoke("HideFakeSpinAnim", fFakeSpinDelayTime_FastStop);
                else
                    Invoke("HideFakeSpinAnim", fFakeSpinDelayTime);
            }
            // With results, braking waits until every result has been placed and the first changed
            // symbol leads the others. Until then the reel keeps moving.
            if(_changeSymbolMethod == ChangeSymbolMethod.Result && (_symbolHasChanged.Count > 0 || _symbolChangeResult.Count > 0)) {
               
                if(CheckTheOrderOfSymbolsAreCurrect() == true && _symbolChangeResult.Count <= 0) {
                    // Peek throws on an empty queue. It is reached only after Count <= 0, which
                    // means at least one symbol was changed; an empty result array stops as
                    // without results.
                    Debug.Log("Wheel[  " + wheelNo + "  ] ReadyToStop: ChangeSymbolMethod.Result (Y:" + _symbolHasChanged.Peek().transform.localPosition + ") (Stop:" + _stopPosition + ")", Debug.PrintLevel.all);
                    if(IsGetOrOverThisPoint(_symbolHasChanged.Peek().transform.localPosition, _stopPosition, ref _stopDeviation, BreakingPosition)) {
                        PlaySoundWhenStop();
                        _status = State.Breaking;
                        Debug.Log("Wheel[  " + wheelNo + "  ] ReadyToStop: ChangeSymbolMethod.Result _status = State.Breaking;", Debug.PrintLevel.all);
                        break;
                    }
                }

            }
            else {
                // Without results, the reel brakes on Symbols[0] reaching BreakingPosition.
                Debug.Log("Wheel[  " + wheelNo + "  ] ReadyToStop: not Result (Y:" + Symbols[0].transform.localPosition + ") (Stop:" + _stopPosition + ")", Debug.PrintLevel.all);
                if(IsGetOrOverThisPoint(Symbols[0].transform.localPosition, _stopPosition, ref _stopDeviation, BreakingPosition)) {
                    PlaySoundWhenStop();
                    _status = State.Breaking;
                    Debug.Log("Wheel[  " + wheelNo + "  ] ReadyToStop: not Result _status = State.Breaking;", Debug.PrintLevel.all);
                    break;
                }
            }
            // Keeps the current speed. Inside FixedUpdate, Time.deltaTime returns the fixed step.
            RotateWheel(NowSpeed * Time.deltaTime);
            break;
        case State.Breaking:
            if(isStatusChange) {
                // An existing TweenPosition is reused. Every symbol moves by the same
                // _stopDeviation, so the column keeps its spacing while it settles with
                // EaseOutBack.
                for(int i = 0; i < Symbols.Length; i++) {
                    TweenPosition tweenPosition = Symbols[i].gameObject.GetComponent<TweenPosition>();
                    if(tweenPosition == null) {
                        tweenPosition = Symbols[i].gameObject.AddComponent<TweenPosition>();
                    }
                    tweenPosition.from = Symbols[i].transform.localPosition;
                    tweenPosition.to = Symbols[i].transform.localPosition + _stopDeviation;
                    tweenPosition.style = UITweener.Style.Once;
                    tweenPosition.ignoreTimeScale = false;
                    tweenPosition.method = UITweener.Method.EaseOutBack;
                    tweenPosition.delay = 0;
                    tweenPosition.duration = BreakingNeedTime;
                    tweenPosition.Reset();
                    tweenPosition.Play(true);
                    _statusTimer.Reset();
                }
                // This is called once for the wheel, so the stop events and shine effects fire
                // once in the frame.
                CallWhenWheelStop();
                
            }
            // Waits one extra frame past the tween length, so Stop captures the final tweened
            // positions as bases.
            if(_statusTimer.IsAbove(BreakingNeedTime + Time.deltaTime, true)) {
                SetStopStatus();
                
            }
            break;
        }
    }

    /// <summary>
    /// Only records the flag. CallWhenWheelStop reads it when braking starts to decide whether the
    /// stop shine plays.
    /// </summary>
    public void SetStopShine(bool bEnable = true) {
        if(m_bShinyNow != bEnable)
            m_bShinyNow = bEnable;
    }

    /// <summary>
    /// Skips the lowest and highest rows, so 5 symbols report rows 1 to 3. The stop shine clears
    /// m_bShinyWhenBingo, so the bingo shine below runs only when m_bShinyNow is false; when the
    /// stop shine sees the bingo flag, it lights every inner row itself.
    /// </summary>
    public void CallWhenWheelStop() {
        if(Event_PlaySymbolStop != null) {
            SortSymbol();
            for(int i = 0; i < m_iSymbolIndexAry.Length; i++) {
                if(i <= 0 || i >= m_iSymbolIndexAry.Length - 1) {
                    continue;
                }
                Symbol symbol = Symbols[m_iSymbolIndexAry[i]];
                Event_PlaySymbolStop(wheelNo, (int)symbol.Info.Type);
            }
        }
        if(m_bShinyNow) {
            SortSymbol();
            ShineSymbolsWhenStop();
        }
        if(m_bShinyWhenBingo) {
            SortSymbol();
            ShineSymbolsWhenBingo();
        }
    }

    private void PlaySoundWhenStop() {
        if(m_AudioController == null) {
            return;
        }
        // Unless the stop is Special, a sound plays only for the last wheel of each group of
        // wheelRows. With wheelRows 3, that is wheels 2, 5 and 8.
        if((wheelNo + 1) % GameData.Instance.wheelRows != 0 && _StopType != SlotGame.StopType.Special)
            return;

        switch(_StopType) {
            case SlotGame.StopType.Normal:
                m_AudioController.PlayNormalStopSound(wheelNo);
                break;
            case SlotGame.StopType.FreeGame:
                m_AudioController.PlayFreeStopSound(wheelNo);
                break;
            case SlotGame.StopType.Special:
                m_AudioController.PlaySpecialStopSound(wheelNo);
                break;
            default:
                break;
        }
    }

    public float NowSpeed = 0f;
    /// <summary>
    /// A wrap is tested against each symbol's position from the previous step, before the new one
    /// is written. With the example layout turning Down, a symbol at -600 has its base raised by
    /// 1000, takes a new face, and reappears near the top.
    /// </summary>
    private void RotateWheel(float moveDelta) {
        _moveTotalDelta += _directionVector * (moveDelta);
        for(int i = 0; i < Symbols.Length; i++) {
            if(IsGetOrOverThisPoint(Symbols[i].transform.localPosition, _OverThisPoint, _OverThisPoint)) {
                if(Direction == RotateDirection.Down)
                    _symbolsBasePosition[i] -= _distanceVector;
                else if(Direction == RotateDirection.Up) {
                    _symbolsBasePosition[i] += _distanceVector;
                }
                switch(_changeSymbolMethod) {
                    case ChangeSymbolMethod.NextOne:
                        TryToChangeSymbolByMapping(Symbols[i]);
                        break;
                    case ChangeSymbolMethod.Result:
                        TryToChangeSymbolByResult(Symbols[i]);
                        break;
                }
                
            }
            Vector3 pos = _symbolsBasePosition[i] + _moveTotalDelta;
            Symbols[i].transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Turns a symbol face-on when its y lies within symbolBase's vertical extent, which is half of
    /// symbolBase's y scale either side of its centre. Otherwise it turns the symbol 90 degrees
    /// about y so it is edge-on.
    /// </summary>
    private void GetVisibleSymbol(GameObject Symbol, GameObject symbolBase) {
        float UpperSymbol = symbolBase.transform.localPosition.y + (symbolBase.transform.localScale.y / 2);
        float LowerSymbol = symbolBase.transform.localPosition.y - (symbolBase.transform.localScale.y / 2);

        if(Symbol.transform.localPosition.y < UpperSymbol && Symbol.transform.localPosition.y > LowerSymbol) {
            Symbol.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else {
            Symbol.transform.localRotation = Quaternion.Euler(0, 90, 0);
        }
    }
    

    /// <summary>
    /// True when the head of the changed queue is furthest along the direction; an empty or
    /// single-entry queue is true. Turning Down, a head at -100 with others at 100 and 300 passes,
    /// while another symbol at -150 fails.
    /// </summary>
    private bool CheckTheOrderOfSymbolsAreCurrect() {
        Symbol[] symbolToCheck = _symbolHasChanged.ToArray();
        for(int i = 0; i < symbolToCheck.Length; i++) {
            if(i == 0) {
                continue;
            }
            switch(Direction) {
                case RotateDirection.Up:
                    if(symbolToCheck[i].transform.localPosition.y > symbolToCheck[0].transform.localPosition.y) {
                        return false;
                    }
                    break;
                case RotateDirection.Down:
                    if(symbolToCheck[i].transform.localPosition.y < symbolToCheck[0].transform.localPosition.y) {
                        return false;
                    }
                    break;
                case RotateDirection.Left:
                    if(symbolToCheck[i].transform.localPosition.x < symbolToCheck[0].transform.localPosition.x) {
                        return false;
                    }
                    break;
                case RotateDirection.Right:
                    if(symbolToCheck[i].transform.localPosition.x > symbolToCheck[0].transform.localPosition.x) {
                        return false;
                    }
                    break;
            }

        }
        return true;
    }

    private bool TryToBreakAtThisPosition(Symbol firstSymbol, Vector3 target) {
        bool orderCurrect = CheckTheOrderOfSymbolsAreCurrect();
        if(orderCurrect == false) {
            return false;
        }
        _stopDeviation = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Each symbol takes at most one result per stop. Once the queue is empty, or when a symbol
    /// that already has a result wraps again, its face is left unchanged.
    /// </summary>
    private bool TryToChangeSymbolByResult(Symbol symbol) {
        bool hasChanged = false;
        if(_symbolHasChanged.Contains(symbol) == false && _symbolChangeResult.Count > 0) {
            Symbol.Infomation info = _symbolChangeResult.Dequeue();
            symbol.ChangeSymbol(info);
            _symbolHasChanged.Enqueue(symbol);
            hasChanged = true;
        }
        return hasChanged;
    }

    /// <summary>
    /// Finds the symbol furthest back against the direction (the highest one when turning Down).
    /// The wrapped symbol is still at its old position, so it is not picked. It then takes the
    /// strip entry before that symbol's node, so faces keep reading in strip order. If the top
    /// symbol shows entry C, the recycled one shows B.
    /// </summary>
    private bool TryToChangeSymbolByMapping(Symbol symbol) {
        Symbol nextSymbol = symbol;
        switch(Direction) {
            case RotateDirection.Up:
                for(int i = 0; i < Symbols.Length; i++) {
                    if(Symbols[i].transform.localPosition.y < nextSymbol.transform.localPosition.y) {
                        nextSymbol = Symbols[i];
                    }
                }
                break;
            case RotateDirection.Down:
                for(int i = 0; i < Symbols.Length; i++) {
                    if(Symbols[i].transform.localPosition.y > nextSymbol.transform.localPosition.y) {
                        nextSymbol = Symbols[i];
                    }
                }
                break;
            case RotateDirection.Left:
                for(int i = 0; i < Symbols.Length; i++) {
                    if(Symbols[i].transform.localPosition.x > nextSymbol.transform.localPosition.x) {
                        nextSymbol = Symbols[i];
                    }
                }
                break;
            case RotateDirection.Right:
                for(int i = 0; i < Symbols.Length; i++) {
                    if(Symbols[i].transform.localPosition.x < nextSymbol.transform.localPosition.x) {
                        nextSymbol = Symbols[i];
                    }
                }
                break;
        }
        SymbolMapping mapping = null;
        for(int i = 0; i < _mappingToAllSymbol.Count; i++) {
            if(_mappingToAllSymbol[i].MapSymbol == symbol) {
                mapping = _mappingToAllSymbol[i];
                break;
            }
        }
        SymbolMapping lastNextMapping = null;
        for(int i = 0; i < _mappingToAllSymbol.Count; i++) {
            if(_mappingToAllSymbol[i].MapSymbol == nextSymbol) {
                lastNextMapping = _mappingToAllSymbol[i];
                break;
            }
        }
        if(mapping == null || lastNextMapping == null) {
            return false;
        }

        LinkedListNode<Symbol.Infomation> nextNode = GetPrevSymbolNode(lastNextMapping.MapNode);
        mapping.MapNode = nextNode;
        symbol.ChangeSymbol(nextNode.Value);
        return true;
    }

    /// <summary>
    /// Inner row i uses overlay i, shown when the row is Bonus or the bingo flag is set, and hidden
    /// otherwise. The alpha tween (0.7 to 0 over 0.3 s, ignoring time scale) is configured only
    /// when first added; later calls just reset and replay it.
    /// </summary>
    private void ShineSymbolsWhenStop() {
        for(int i = 0; i < m_iSymbolIndexAry.Length; i++) {
            Symbol tSymbol = Symbols[m_iSymbolIndexAry[i]];
            if(i <= 0 || i >= m_iSymbolIndexAry.Length - 1) {
                continue;
            }
            if(tSymbol.Info.Type == Symbol.Types.Bonus || m_bShinyWhenBingo) {
                m_WhiteSymbol[i].SetActiveRecursively(true);
                m_WhiteSymbol[i].transform.localScale = tSymbol.transform.localScale;
                TweenAlpha tAlpha = m_WhiteSymbol[i].GetComponent<TweenAlpha>();
                if(tAlpha == null) {
                    tAlpha = m_WhiteSymbol[i].AddComponent<TweenAlpha>();
                    tAlpha.ignoreTimeScale = true;
                    tAlpha.style = UITweener.Style.Once;
                    tAlpha.method = UITweener.Method.EaseInOutBack;
                    tAlpha.from = 0.7f;
                    tAlpha.to = 0f;
                    tAlpha.duration = 0.3f;
                }
                if(Mathf.Abs(BreakingPosition.y) > 600) {
                    tAlpha.delay = 0.18f;
                }
                else {
                    tAlpha.delay = 0.18f;
                }
                tAlpha.Reset();
                tAlpha.Play(true);
            }
            else {
                m_WhiteSymbol[i].SetActiveRecursively(false);
            }
        }
        m_bShinyWhenBingo = false;
    }

    /// <summary>
    /// Lights every inner row and raises Event_PlaySymbolBingo once per row, which is three times
    /// for 5 symbols.
    /// </summary>
    private void ShineSymbolsWhenBingo() {
        for(int i = 0; i < m_iSymbolIndexAry.Length; i++) {
            Symbol tSymbol = Symbols[m_iSymbolIndexAry[i]];
            if(i <= 0 || i >= m_iSymbolIndexAry.Length - 1) {
                continue;
            }
            if(m_bShinyWhenBingo) {
                m_WhiteSymbol[i].SetActiveRecursively(true);
                m_WhiteSymbol[i].transform.localScale = tSymbol.transform.localScale;
                TweenAlpha tAlpha = m_WhiteSymbol[i].GetComponent<TweenAlpha>();
                if(tAlpha == null) {
                    tAlpha = m_WhiteSymbol[i].AddComponent<TweenAlpha>();
                    tAlpha.ignoreTimeScale = true;
                    tAlpha.style = UITweener.Style.Once;
                    tAlpha.method = UITweener.Method.EaseInOutBack;
                    tAlpha.from = 0.7f;
                    tAlpha.to = 0f;
                    tAlpha.duration = 0.3f;
                }
                if(Mathf.Abs(BreakingPosition.y) > 600) {
                    tAlpha.delay = 0.18f;
                }
                else {
                    tAlpha.delay = 0.18f;
                }
                tAlpha.Reset();
                tAlpha.Play(true);
                if(Event_PlaySymbolBingo != null) {
                    Event_PlaySymbolBingo(wheelNo);
                }
            }
            else {
                m_WhiteSymbol[i].SetActive(false);
            }
        }
        m_bShinyWhenBingo = false;
    }

    #region Fake Spin
    /// <summary>
    ///   Fake spin delay after recieved the result.
    ///   If wheel stop was too fast, fake reel stops before real reel can show up.I changed this to Fix the fast wheel.
    /// </summary>
    private float fFakeSpinDelayTime_FastStop = 2.0f;
    private float fFakeSpinDelayTime = 3.0f;
    
    /// <summary>
    /// Selects the shorter, fast-stop delay when ReadyToStop schedules hiding the fake animation.
    /// </summary>
    private bool bIsStopOnTime = false;
    #endregion

    /// <summary>
    /// Set by the three-argument Stop and cleared after either shine pass runs.
    /// </summary>
    bool m_bShinyWhenBingo = false;
    /// <summary>
    /// How wrapped symbols change face. Spin sets NextOne, stops with results set Result, and
    /// entering Stop sets None.
    /// </summary>
    ChangeSymbolMethod _changeSymbolMethod = ChangeSymbolMethod.NextOne;

    int[] m_iSymbolIndexAry;//有大小排序过的圖片number
    int[] m_iSymbolResultAry;//後端回傳原始結果, convertToResultIndex()
    GameObject[] m_WhiteSymbol;
    #region Check Result
    /// <summary>
    /// Compares row k, counted from the lowest symbol, with result k. Turning Down, result 0 went
    /// to the first symbol to wrap, which ends lowest. Nulling the row array afterwards makes the
    /// next SortSymbol allocate a fresh one.
    /// </summary>
    private void CheckSymbolWithResult() {
        for(int i = 0; i < m_iSymbolIndexAry.Length; i++) {
            Symbol tSymbol = Symbols[m_iSymbolIndexAry[i]];

            if(m_iSymbolResultAry[i] != tSymbol.Info.SpriteIndex) {
                Debug.LogError("======Wheeeeeeeel Symbol Stop Errorrrrrrrrrrrrrrrrrrrrrrr=======");
            }
        }
        m_iSymbolIndexAry = null;
    }
    /// <summary>return wheel original result.
    /// </summary>
    public int[] GetWheelNowResult() {
        // Re-sorts, then returns each row bottom-up, converted by GameData into a result index.
        SortSymbol();
        int[] returnSymbolAry = new int[m_iSymbolIndexAry.Length];
        for(int i = 0; i < m_iSymbolIndexAry.Length; i++) {
            returnSymbolAry[i] = GameData.Instance.convertToResultIndex(Symbols[m_iSymbolIndexAry[i]].Info.SpriteIndex);
        }
        return returnSymbolAry;
    }
    #endregion
    /// <summary>
    /// Also disables the animation component, so the hidden animation does not keep running.
    /// </summary>
    private void ChangeFakeShow(bool IsShow) {
        TigerCtrl.ShowGameObject(FakeSymbolAnim.gameObject, IsShow, 6000);
        FakeSymbolAnim.enabled = IsShow;
    }

    public void ChangeRealShow(bool IsShow) {
        TigerCtrl.ShowGameObject(RealSymbol, IsShow, 6000);
    }

    #region MonoBehaviour
    /// <summary>
    /// The wrap extent must be read from the layout before any movement changes symbol positions.
    /// </summary>
    void Awake() {
        DefineStartAndEndPosition();
    }

    // Use this for initialization
    void Start() {
        ChangeFakeShow(false);
        FakeSymbolAnim.gameObject.SetActive(true);
        if(Symbols.Length >= 2) {
            InitialSymbols();
            _statusTimer.Reset();
        }
    }

    // Update is called once per frame
    void Update() {
        // Only reports a too-small reel; all motion runs in FixedUpdate.
        if(Symbols.Length < 2) {
            Debug.LogError("Symbols amount must greater than 2");
            return;
        }
    }

    /// <summary>
    /// Steps the state machine at the fixed timestep, which matches the fixedDeltaTime used for
    /// speed and movement.
    /// </summary>
    void FixedUpdate() {
        UpdateStatus();
    }

    void OnDestroy() {

    }
    #endregion
}
