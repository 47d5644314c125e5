/*
 * Runs a board of fabric-covered cards that hide point values or ghosts. The Score list holds the
 * values, either drawn at random or taken from a fixed row, and then shuffled. Reset copies them
 * into each card's Score, scaled by Main's bonus bet. OpenAll reveals every card's content and
 * starts a reveal sequence that Update drives: each unopened fabric fades to half alpha, and its
 * tween calls OpenNextFabric back before the next fabric begins.
 */
using UnityEngine;
using System.Collections.Generic;

public class Canvas : MonoBehaviour {
    /// <summary>
    /// 0 draws random values; any other value picks one of the fixed rows.
    /// </summary>
    public int GenerateMode = 1;
    public List<int> Score;

    /// <summary>
    /// Index of the fabric the reveal sequence is on, or -1 when no sequence is running.
    /// </summary>
    private int _nOpenFabric = -1;
    /// <summary>
    /// Sum of reveal tween durations added by OpenAll; nothing in this class clears it.
    /// </summary>
    private float _totalTime;
    public float TotalTime {
        get { return _totalTime; }
    }

    public List<GameObject> _AllCanvasObj;
    /// <summary>
    /// True while waiting for the current fabric's half-fade to finish and call OpenNextFabric.
    /// </summary>
    private bool _bGoNextFab;

    void Awake() {
        //判斷表格內有無Canvas物件,沒有則自動生成
        if(_AllCanvasObj.Count <= 0){
            //每個布料加入vector紀錄
            for (int i = 1; i <= 100; ++i) {
                Transform canvasTrans = transform.Find("Canvas" + i.ToString());
                // Children must be named Canvas1, Canvas2 and so on with no gaps; the scan stops
                // at the first missing name, so Canvas1, Canvas2, Canvas4 gives two entries.
                if(!canvasTrans) break;
                GameObject canvasObj = canvasTrans.gameObject;
                if(!canvasObj) break;
                _AllCanvasObj.Add(canvasObj);
            }
        }
    }

    void Update() {
        if (_nOpenFabric < 0) return;
        // Past the last fabric the sequence ends and the index returns to -1.
        if (_nOpenFabric >= _AllCanvasObj.Count) {
            _nOpenFabric = -1;
            return;
        }
        if (_bGoNextFab) return;

        Fabric fab = _AllCanvasObj[_nOpenFabric].GetComponentInChildren<Fabric>();
        // Handles one fabric per frame: an unopened one starts its half-fade and the loop waits,
        // while an opened one is stepped over.
        if(!fab.GetComponent<Fabric>().IsOpen) {
            fab.FabricTransparent();
            // Only positive points get the dimmed point display.
            if(fab._Score.Point > 0) {
                fab._Score.ShowDrakPoint();
            }
            _bGoNextFab = true;
        } else {
            ++_nOpenFabric;
        }
    }

    public void OpenNextFabric() {
        // Marking it open makes the next Update step past it.
        _AllCanvasObj[_nOpenFabric].GetComponentInChildren<Fabric>().FabricOpen();
        _bGoNextFab = false;
    }

    public void SetScore(int nIndex, int nPoint) {
        Debug.Log("Canvas.SetScore =========== Index is : " + nIndex.ToString());
        Debug.Log("Canvas.SetScore =========== Point is : " + nPoint.ToString());
        // Indices outside the Score list and fabrics already opened are left as they are; the
        // point goes to the card's Score component, not into the list.
        if( nIndex < 0 || nIndex >= Score.Count) return;
        Debug.Log(_AllCanvasObj[nIndex].GetComponentInChildren<Fabric>().IsOpen);
        if(_AllCanvasObj[nIndex].GetComponentInChildren<Fabric>().IsOpen) return;
        _AllCanvasObj[nIndex].GetComponentInChildren<Score>().Point = nPoint;
    }

    //爆牌亂數不夠亂
    public void GenerateScore() {
        GenerateScore(GenerateMode);
    }

    public void GenerateScore(int nMode) {
        if (nMode == 0) {
            //1~10分皆可出現
            for (int i = 0; i < Score.Count; ++i) {
                // Integer Random.Range excludes its upper bound, so values run from 1 to 99.
                Score[i] = Random.Range(1, 100);
            }
            //兩張小於30分
            if(Score.Count > 1) Score[0] = Score[1] = -1;

        } else {
            //1~10分只會出現這三種排列之一
            int[,] nRandomNumber = {
                {5, 10, 15, 15, 30, 45, 75, -1, -1, -1},
                {15, 15, 30, 45, 60, 75, -1, -1, -1, -1},
                {15, 45, 60, 75, 90, -1, -1, -1, -1, -1}};
            // Row 0, 1 or 2; the rows hold three, four and five -1 ghost entries among their ten
            // values.
            int nRandIndex = Random.Range(0, 3);
            for (int i = 0; i < Score.Count; ++i) {
                // Needs Score.Count to be at most 10, the row length.
                Score[i] = nRandomNumber[nRandIndex, i];
            }
        }

        //洗牌
        for (int i = 0; i < Score.Count; ++i) {
            // Each position swaps with any position, itself included.
            int newIndex = Random.Range(0, Score.Count);
            int number = Score[i];
            Score[i] = Score[newIndex];
            Score[newIndex] = number;
        }
    }

    public void Reset(bool bGenScore = false) {
        if(bGenScore) GenerateScore();
        int nIndex = 0;

        foreach (GameObject go in _AllCanvasObj) {
            Score scoSet = go.GetComponentInChildren<Score>();
            // Points are scaled and truncated, e.g. 15 with BonusBet 2.5 gives 37; cards beyond
            // the Score list get 0.
            scoSet.Point = (nIndex < Score.Count) ? (int)(Score[nIndex] * Main.Instance.BonusBet) : 0; 
            scoSet.HidePoint();
            nIndex++;
        }

        nIndex = 0;
        foreach (GameObject go in _AllCanvasObj) {
            Ghost gho = go.GetComponentInChildren<Ghost>();
            gho.HideGhost();
        }
    }

    public void EnableTouch(bool bEnable) {
        foreach (GameObject go in _AllCanvasObj) {
            go.GetComponentInChildren<Fabric>().GetComponent<Collider>().enabled = bEnable;
        }
    }

    public void OpenAll() {
        foreach (GameObject go in _AllCanvasObj) {
            Fabric fab = go.GetComponentInChildren<Fabric>();
            fab.GetComponent<Collider>().enabled = false;
            Score sco = fab._Score;
            // Negative points show the ghost sprite instead of a number; zero and above hide the
            // ghost.
            if( sco.Point < 0) {
                sco.HidePoint();
                go.GetComponentInChildren<Ghost>().GetComponent<UISprite>().enabled = true;
            } else {
                //已經點過布料,就不動作
                if (!fab.IsOpen) {
                    sco.HidePoint();
                }
                go.GetComponentInChildren<Ghost>().GetComponent<UISprite>().enabled = false;
            }
            // Only fabrics not yet opened add to the total, since only they run the half-fade in
            // Update.
            if(!fab.IsOpen) {
                _totalTime += fab.GetComponent<TweenAlpha>().duration;
                Debug.Log(fab.GetComponent<TweenAlpha>().duration);
            }

        }
        Debug.Log(_totalTime);
        // Starting at 0 hands control to the reveal sequence in Update.
        _nOpenFabric = 0;
    }

    public void Reconnect(int[] nAllPoint) {
        for(int i = 0; i < _AllCanvasObj.Count && i < nAllPoint.Length; i++) {
            // Zero entries are skipped, so those cards stay closed; the others show their result
            // at once and are marked open.
            if(nAllPoint[i] != 0) {
                _AllCanvasObj[i].GetComponentInChildren<Fabric>()._Score.Point = nAllPoint[i];
                _AllCanvasObj[i].GetComponentInChildren<Fabric>().SetFabri();
            }
        }
    }

    public void SetResult(int index, int point) {
        // Unlike SetScore, this writes the point even when the fabric is already open.
        _AllCanvasObj[index].GetComponentInChildren<Fabric>()._Score.Point = point;
    }
}
