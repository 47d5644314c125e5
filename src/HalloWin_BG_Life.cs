/*
 * Tracks remaining lives and shows them as icons. SetLifeMax must run before SetLife, because
 * SetLife refuses to work while the maximum is still -1; InitLife calls them in that order. The
 * number of enabled icons equals the maximum minus the remaining lives, filled from index 0
 * upward.
 */
using UnityEngine;
using System.Collections.Generic;

public class HalloWin_BG_Life : MonoBehaviour {

    public List<GameObject> _AllLifeObj;
    public List<UISprite> _AllLifeIcon;

    int m_nRemainLife;
    int m_nMaxLife = -1;

    public int RemainLife { get { return m_nRemainLife; } }

	// Use this for initialization
	void Start () {
	    
	}

    public void     InitLife(int nLife, int nMax)
    {
        SetLifeMax(nMax);

        SetLife(nLife);
    }

    public void     SetLifeMax(int nMax)
    {
        m_nMaxLife  = nMax;
        // nMax must not exceed the sizes of the object and icon lists; objects beyond nMax are
        // left as they are.
        for(int i = 0; i < nMax; i++)
        {
            _AllLifeObj[i].SetActive(true);
        }
        SetLifePosition(nMax);
    }

    public void    SetLife(int nLife)
    {
        if(m_nMaxLife < 0)
        {
            Debug.LogError("Please You need to set the maximum value of life !!!");
            return;
        }

        m_nRemainLife   = nLife;

        Debug.Log("s_Life : " + m_nRemainLife, Debug.PrintLevel.all);

        // Example: with max 3 and 2 lives left, icon 0 is enabled (3 > 2) and icons 1 and 2 are
        // not.
        for (int i = 0; i < m_nMaxLife; i++)
        {
            _AllLifeIcon[i].enabled = m_nMaxLife - i > m_nRemainLife;
        }
    }

    public void     DecLife()
    {
        // At zero lives it returns early, which keeps the index below between 0 and max-1; with
        // max 3 and 2 left it enables icon 1, then drops to 1 life.
        if(RemainLife <= 0)
        {
            return;
        }

        _AllLifeIcon[m_nMaxLife - m_nRemainLife].enabled = true;
        m_nRemainLife--;
    }

    void    SetLifePosition(int nMax)
    {
        // Only maxima of 2, 3 and 4 have layouts; any other value keeps the existing positions.
        // Each layout spreads the icons symmetrically around x = 0, from right to left.
        int nUpDistance = -2;
        switch(nMax)
        {
            case 2:
                _AllLifeObj[0].transform.localPosition  = new Vector3(22.0f, 0.0f, nUpDistance);
                _AllLifeObj[1].transform.localPosition  = new Vector3(-22.0f, 0.0f, nUpDistance);
                break;
            case 3:
                _AllLifeObj[0].transform.localPosition  = new Vector3(42.0f, 0.0f, nUpDistance);
                _AllLifeObj[1].transform.localPosition  = new Vector3(0.0f, 0.0f, nUpDistance);
                _AllLifeObj[2].transform.localPosition  = new Vector3(-42.0f, 0.0f, nUpDistance);
                break;
            case 4:
                _AllLifeObj[0].transform.localPosition  = new Vector3(64.0f, 0.0f, nUpDistance);
                _AllLifeObj[1].transform.localPosition  = new Vector3(22.0f, 0.0f, nUpDistance);
                _AllLifeObj[2].transform.localPosition  = new Vector3(-22.0f, 0.0f, nUpDistance);
                _AllLifeObj[3].transform.localPosition  = new Vector3(-64.0f, 0.0f, nUpDistance);
                break;
        }
    }
}
