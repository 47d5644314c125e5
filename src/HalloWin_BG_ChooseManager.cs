/*
 * Runs the door choice. Start shuffles the life counts 2, 3 and 4 across the doors, and each count
 * also picks that door's character. After Open, the chosen door flashes; 5 seconds later the other
 * doors are darkened and opened, and 3 seconds after that IsEnd turns true, which the bonus core
 * polls. Until a door is opened, a random spider drops every 10 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
public class HalloWin_BG_ChooseManager : MonoBehaviour
{
    bool m_bIsEnd = false;
    public bool IsEnd
    {
        get
        {
            return m_bIsEnd;
        }
    }
    int m_nOpenCount = 0;
    List<int> m_nLifes = new List<int>();
    public List<HalloWin_BG_ChooseItem> _Items = new List<HalloWin_BG_ChooseItem>();
    public List<HalloWin_BG_Spider> _Spiders = new List<HalloWin_BG_Spider>();

    bool m_bOpened = false;
    bool m_bOpenAll = false;
    
    bool m_bSpiderMove = true;
    float m_fDelayTime = -1f;
    float m_fLastTime = 0f;

    float m_fSpiderMoveTime = 10f;
    float m_fSpiderLastTIme = 0f;

	// Use this for initialization
	void Start ()
    {
        GenerateLife();
	}
	
	// Update is called once per frame
	void Update ()
    {
	    // One timer serves both steps: its first expiry reveals the other doors, and its second
	    // sets IsEnd.
	    if(m_fDelayTime > 0f && Time.time - m_fLastTime > m_fDelayTime)
        {
            m_fDelayTime = -1f;
            if(m_bOpened && !m_bOpenAll)
            {
                OpenAll();
            }
            else
            {
                m_bIsEnd = true;
            }
        }

        if(m_bSpiderMove && m_fSpiderMoveTime > 0f && Time.time - m_fSpiderLastTIme > m_fSpiderMoveTime)
        {
            int nSpiderIndex = Random.Range(0, _Spiders.Count);
            _Spiders[nSpiderIndex].MoveDown();
            m_fSpiderLastTIme = Time.time;
        }
	
	}

    public void Open(int nSelectID)
    {
        // Restarts the chosen door's flash with a 2 second timer.
        _Items[nSelectID].SelectEffect(0.5f, 2);
        m_fLastTime = Time.time;
        m_fDelayTime = 5f;
        DisableSpider();
        m_bOpened = true;
    }

    public void OpenAll()
    {
        for (int i = 0; i < _Items.Count; i++)
        {
            if (_Items[i].IsOpen == false)
            {
                _Items[i].Darken();
                _Items[i].OpenDoor();
            }
        }

        m_fLastTime = Time.time;
        m_fDelayTime = 3f;
        m_bOpenAll = true;
    }

    public void DisableAllChooseItem()
    {
        for(int i = 0; i < _Items.Count; i++)
        {
            _Items[i].GetComponent<Collider>().enabled = false;
        }
    }

    /// <summary>
    /// Host-supplied counts replace the shuffled ones, so the array needs an entry for every item.
    /// </summary>
    public void SetLifes(int[] nLifes)
    {
        for (int i = 0; i < _Items.Count; i++)
        {
            _Items[i].SetLifes(nLifes[i]);
            _Items[i].SetCharacter(nLifes[i]);
        }
    }

    void DisableSpider()
    {
        for(int i = 0; i < _Spiders.Count; i++)
        {
            if(_Spiders[i].IsMoveDown)
            {
                _Spiders[i].MoveUp();
            }
        }
        // Stops the spider drop timer in Update for the rest of the choice.
        m_bSpiderMove = false;
    }

    public void OnItemOpened()
    {
        m_nOpenCount++;
    }

    void GenerateLife()
    {
        // Only three counts exist, so _Items may hold at most three entries.
        int[] nLifes = new int[3] {2, 3, 4};
        for (int i = 0; i < _Items.Count; i++)
        {
            m_nLifes.Add(nLifes[i]);
        }

        for (int i = 0; i < _Items.Count; i++)
        {
            // Swaps each position with a random one. Random.Range with ints excludes its upper
            // bound, so every valid index can be picked.
            int nRand = Random.Range(0, _Items.Count);
            int nTemp = m_nLifes[i];
            m_nLifes[i] = m_nLifes[nRand];
            m_nLifes[nRand] = nTemp;
        }

        for (int i = 0; i < m_nLifes.Count; i++)
        {
            _Items[i].SetLifes(m_nLifes[i]);
            _Items[i].SetCharacter(m_nLifes[i]);
        }

    }
}
