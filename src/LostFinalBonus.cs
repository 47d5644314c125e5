/*
 * Runs the final chest-picking bonus, where each chest gets a value and a treasure type: 0 for the
 * largest value, 4 for the smallest, 2 otherwise. Offline, Start generates the values locally and
 * hands each chest its pair. Online, LostMain passes server values through SetTouchChest(int[],
 * int), which replaces the list. A pick stores the chest index, and GetTouchChest jumps the
 * UITimeLine to that chest's opening sequence. OnBonusEnd then credits the chosen value to
 * LostMain, returns it to PLAY and deactivates this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class LostFinalBonus : MonoBehaviour {

    public List<LostChest> _TreasureChests;		// all treasure chests for get bonus

    private UITimeLine _TimeLine;               // UITimeLine 

    private List<int> _lBonus = new List<int>();	// all generated bonus list
    private List<int> _lTreasure = new List<int>();	// treasure type of each chest
    /// <summary>
    /// -1 means no chest picked yet; GetTouchChest does nothing in that case.
    /// </summary>
    private int _nSelectChest = -1;							// touched chest index

    private void Awake()
    {
    }

    #region ---- << Initial Method >> ----
    // Use this for initialization
    void Start()
    {
        // GenerateTreasure reads _lBonus, so it must run after GenerateBonus; both only append, so
        // Start relies on the lists starting empty.
        GenerateBonus();
        GenerateTreasure();
        int i = 0;
        // Entry i of each list belongs to chest i in _TreasureChests order.
        foreach (LostChest chest in _TreasureChests) {
            chest.SetChestBonus(_lBonus[i], _lTreasure[i]);
            ++i;
        }

        _TimeLine = gameObject.GetComponent<UITimeLine>();
    }

    #endregion

    #region ---- << Response Method >> ----
    public void GetTouchChest()
    {
        if (_nSelectChest == -1) return;

        // Each chest index has its own start frame in the timeline; any index other than 0 to 2
        // plays nothing.
        switch (_nSelectChest) {
            case 0:
                _TimeLine.GotoAndPlayFrame(10);
                break;
            case 1:
                _TimeLine.GotoAndPlayFrame(230);
                break;
            case 2:
                _TimeLine.GotoAndPlayFrame(450);
                break;
        }  
    }

    /// <summary>
    /// Offline pick: also turns off every chest collider so a second touch cannot change the
    /// choice.
    /// </summary>
    public void SetTouchChest(int nChestID)
    {
        _nSelectChest = nChestID;
        DisableTouch();
    }

    /// <summary>
    /// Chest[i] is the server value for chest i, typed as in GenerateTreasure; for example
    /// {300,1000,500} gives types 4, 0 and 2. This overload leaves chest colliders unchanged.
    /// </summary>
    public void SetTouchChest(int[] Chest, int nChestID) {
        int i = 0;
        int nType = 0;
        _lBonus = new List<int>(Chest);
        foreach (LostChest chest in _TreasureChests) {
            // The max test comes first, so when all values are equal, every chest gets type 0.
            if (Mathf.Max(Chest) == Chest[i]) nType = 0;
            else if (Mathf.Min(Chest) == Chest[i]) nType = 4;
            else nType = 2;
            chest.SetChestBonus(Chest[i], nType);
            ++i;
        }
        
        _nSelectChest = nChestID;
    }

    public void DisableTouch() {
        int i = 0;
        foreach (LostChest chest in _TreasureChests) {
            chest.gameObject.GetComponent<Collider>().enabled = false;
            ++i;
        }
    }

    public void OpenChestSE()
    {
        AudioManager.Instance.PlaySound(10);
    }
    #endregion

    #region ---- << Event Method >> ----

    public void OnBonusEnd()
    {
        // _nSelectChest indexes _lBonus (local or server values), so a chest must have been chosen
        // (not -1) before this runs.
        LostMain.Instance.AddBonusWin(_lBonus[_nSelectChest]);
        LostMain.Instance.SwitchState(LostMain.GameState.PLAY);
        gameObject.SetActiveRecursively(false);
    }
    #endregion

    #region ---- << Data Method >> ----
    /// <summary>
    /// Random.Range(0, 3) returns 0, 1 or 2, picking one row of the table; the first Count entries
    /// of that row are used. The table has three columns, so the chest list is expected to hold at
    /// most three.
    /// </summary>
    public void GenerateBonus()
    {
        int[,] Bonus ={	{200,400,600}, 
						{400,800,1000},
						{200,500,300}};

        // ramdomly select sequence of bonus 
        int nSeq = Random.Range(0, 3);
        for (int i = 0; i < _TreasureChests.Count; ++i) {
            _lBonus.Add(Bonus[nSeq, i]);
        }

        // randomly sort of bonus list
        for (int i = 0; i < _lBonus.Count; ++i) {
            // Each position swaps with a random position, possibly itself; for example, row 2 can
            // end up as 500,300,200.
            int nSwap = Random.Range(0, _lBonus.Count);
            int nTmp = _lBonus[i];
            _lBonus[i] = _lBonus[nSwap];
            _lBonus[nSwap] = nTmp; 
        }      
    }

    public void GenerateTreasure()
    {
        // find min and max value from bonus
        int[] arrBonus = new int[_lBonus.Count];
        int i = 0;
        foreach (int nBonus in _lBonus) {
            arrBonus[i] = nBonus;
            ++i;
        }
        // judge if chest holds the max(0)/min(4)/other(2) bonus
        for (i = 0; i < _TreasureChests.Count; ++i) {
            if (Mathf.Max(arrBonus) == _lBonus[i]) {
                _lTreasure.Add(0);
            }
            else if (Mathf.Min(arrBonus) == _lBonus[i]){
                _lTreasure.Add(4);
            }
            else {
                _lTreasure.Add(2);				// boom treasure
            }
        }
    }
    #endregion

}
