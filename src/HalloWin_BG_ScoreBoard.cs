/*
 * Holds the ladder of win amounts shown in labels and the index of the current rung, which a
 * ScoreTag marker moves along. When HostSend is null at Start, a built-in table fills the labels;
 * otherwise Start leaves them for SetScoreLabels. SetPoint jumps to a rung, AddPoint steps one
 * rung up, and GetTotalWin reads the amount at the current rung.
 */
using UnityEngine;
using System.Collections.Generic;

public class HalloWin_BG_ScoreBoard : MonoBehaviour {

    /// <summary>
    /// Vertical spacing between rungs; rung n sits n × 35 units above rung 0.
    /// </summary>
    const float con_fUpDistance = 35.0f;

    public List<UILabel> _AllScoreObj;
    public HalloWin_BG_ScoreTag _WinTag;
    public UIFont _NormalFont;
    public UIFont _LightFont;

    int m_nTagIndex = 0;

    List<int> m_nScores = new List<int>();

	// Use this for initialization
	void Start () {
        if (HalloWin_BG_BonusGameCore.HostSend == null)
        {
            GenerateScore();
            SetScoreLabels(m_nScores);
            SetLabelColor(m_nTagIndex);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetScoreLabels(int[] nScore)
    {
        // Both overloads copy the input into a new list, and labels past the input length are
        // hidden.
        m_nScores = new List<int>(nScore);
        for(int i = 0; i < _AllScoreObj.Count; i++)
        {
            if(i < nScore.Length)
            {
                _AllScoreObj[i].text = nScore[i].ToString();
                _AllScoreObj[i].gameObject.SetActive(true);
            }
            else
            {
                _AllScoreObj[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetScoreLabels(List<int> nScore)
    {
        m_nScores = new List<int>(nScore);
        for (int i = 0; i < _AllScoreObj.Count; i++)
        {
            if (i < nScore.Count)
            {
                _AllScoreObj[i].text = nScore[i].ToString();
                _AllScoreObj[i].gameObject.SetActive(true);
            }
            else
            {
                _AllScoreObj[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetPoint(int nWinPoint)
    {
        // Example: nWinPoint 3 places the tag 105 units up and records 3 completed moves.
        float fPosition = nWinPoint * con_fUpDistance;
        _WinTag.SetTagPosition(fPosition);
        _WinTag.SetMovedCount(nWinPoint);

        m_nTagIndex = nWinPoint;
    }

    public void AddPoint()
    {
        m_nTagIndex++;
        _WinTag.MoveUp(con_fUpDistance);
    }

    public int GetTotalWin()
    {
        // The tag index must stay below the number of stored scores.
        return m_nScores[m_nTagIndex];
    }

    public void SetLabelColor(int index)
    {
        // Highlights the given rung with the light font and returns the rung below it to the
        // normal font; rung 0 has nothing below it.
        _AllScoreObj[index].font = _LightFont;
        if (index == 0)
            return;
        _AllScoreObj[index - 1].font = _NormalFont;
    }

    void GenerateScore()
    {
        int[] allScores =  
        {
            40 , 
            80 ,
            120, 
            200,
            280,
            400,
            600,
            1000,
            2000,
            4000,
            10000,
        };

        // Takes at most as many amounts as there are labels, so with 8 labels only 40 through 1000
        // are used.
        for(int i = 0; i < _AllScoreObj.Count; i++)
        {
            if(i < allScores.Length)
                m_nScores.Add(allScores[i]);
        }
    }
}
