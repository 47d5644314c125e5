/*
 * Owns the list of select items. At Start it spreads a shuffled set of points across them and
 * numbers each item with its list index. SetSelectItem and ReconnectItem apply point arrays to the
 * items. OpenAll disables every collider and starts a reveal that Update walks item by item:
 * opened items are skipped, and each closed one is darkened and waits until its tween calls back
 * OpenNextObj, which marks it open so the walk continues.
 */
using UnityEngine;
using System.Collections.Generic;

public class HalloWin_BG_SelectManager : MonoBehaviour {

    /// <summary>
    /// A zero entry in a reconnect array means the item was not opened.
    /// </summary>
    const int con_nNotOpenID = 0;

    public List<HalloWin_BG_SelectItem> _AllSelectItems = new List<HalloWin_BG_SelectItem>();

    /// <summary>
    /// True while the current item's darken tween is playing; it pauses the walk.
    /// </summary>
    bool  m_bGoNextObj = false;
    /// <summary>
    /// Index of the item being revealed, or -1 when no reveal is running.
    /// </summary>
    int m_nOpenAll = -1;

    float m_fTotalTime;

    public float TotalTime { get { return m_fTotalTime; } }

	// Use this for initialization
	void Start () {
        GeneratePoint();
        SetIndex();
    }
	
	// Update is called once per frame
	void Update () {
        if(m_nOpenAll < 0)
        {
            return;
        }

        if(m_nOpenAll >= _AllSelectItems.Count)
        {
            m_nOpenAll = -1;
            return;
        }

        if(m_bGoNextObj)
        {
            return;
        }

        if (_AllSelectItems[m_nOpenAll].IsOpen)
        {
            m_nOpenAll++;
        }
        else
        {
            _AllSelectItems[m_nOpenAll].DarkenDisplay();
            m_bGoNextObj = true;
        }
	}

    public void SetSelectItem(int nIndex, int nPoint)
    {
        if (nIndex < 0 || nIndex >= _AllSelectItems.Count)
            return;

        // An item that is already open keeps its point.
        if (_AllSelectItems[nIndex].IsOpen)
        {
            return;
        }

        _AllSelectItems[nIndex].SetPoint(nPoint);
    }


    public void SetSelectItem(int[] nAllItem)
    {
        for(int i = 0; i < _AllSelectItems.Count && i < nAllItem.Length; i++)
        {
            SetSelectItem(i, nAllItem[i]);
        }
    }

    public void ReconnectItem(int[] nAllItem)
    { 
        for(int i = 0; i < _AllSelectItems.Count && i < nAllItem.Length; i++)
        {
            if(nAllItem[i] != con_nNotOpenID)
            {
                _AllSelectItems[i].RecoverPoint(nAllItem[i]);
            }
        }
    }

    public void OpenAll()
    {
        for (int i = 0; i < _AllSelectItems.Count; i++)
        {
            _AllSelectItems[i].gameObject.GetComponent<Collider>().enabled = false;
            if (!_AllSelectItems[i].IsOpen)
            {
                // Adds one for each item still closed, which is one for each item the walk will
                // darken.
                m_fTotalTime++;
            }
        }
        m_nOpenAll = 0;
    }

    public void OpenNextObj()
    {
        // Marking the item open lets the next Update step past it.
        _AllSelectItems[m_nOpenAll].Open();
        m_bGoNextObj    = false;
    }

    public void Open(int nIndex)
    {
        float fTouchEffectTime = _AllSelectItems[nIndex].TouchEffectTime;
        _AllSelectItems[nIndex].Open();
        _AllSelectItems[nIndex].TouchEffect(fTouchEffectTime, 1);
    }

    public void     EnableTouch(bool bEnable)
    {
        foreach(HalloWin_BG_SelectItem all in _AllSelectItems)
        {
            all.GetComponent<Collider>().enabled = bEnable;
        }
    }

    public void     DisableGoldPumpkin()
    {
        for (int i = 0; i < _AllSelectItems.Count; i++)
        {
            _AllSelectItems[i]._SpecialProp.DisableLoopEffect();
        }
    }

    void SetIndex()
    {
        for(int i = 0; i < _AllSelectItems.Count; i++)
        {
            _AllSelectItems[i].IndexID = i;
        }
    }

    void GeneratePoint()
    {
        // Fifteen points: five frogs at -1, nine pumpkins at 1 and one special prop at 10000; the
        // item list must not be longer than this array.
        int[]   allPoint = new int[]
        {
            -1, -1, -1, -1, -1, 
            1, 1, 1, 1, 1, 1, 1, 1, 1, 
            10000
        };

        for (int i = 0; i < _AllSelectItems.Count; i++)
        {
            _AllSelectItems[i].Point = allPoint[i];
        }

        // Swaps each item's point with the point at a random index, which may be the item itself.
        for(int i = 0; i < _AllSelectItems.Count; i++)
        {
            int nRandomIndex = Random.Range(0, _AllSelectItems.Count);

            int nTmp = _AllSelectItems[i].Point;
            _AllSelectItems[i].Point = _AllSelectItems[nRandomIndex].Point;
            _AllSelectItems[nRandomIndex].Point = nTmp;
        }
    }


}
