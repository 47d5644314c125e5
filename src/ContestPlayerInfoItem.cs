/// <summary>
/// 這是此物件的項目
/// </summary>

using UnityEngine;

/// <summary>
/// One row of a player's contest history; pressing it opens that contest's top list.
/// </summary>
public class ContestPlayerInfoItem : MonoBehaviour
{
   
    /// <summary>
    /// 挑戰聯賽物件
    /// </summary>
    public ContestControl m_ContestControl;
    /// <summary>
    /// 取回此聯賽的詳細內容
    /// </summary>
    public string m_ContestSn;
    /// <summary>
    /// 此日挑戰聯賽文字
    /// </summary>
    public UILabel m_contest_idLabel;
    /// <summary>
    /// 此日挑戰聯賽分數
    /// </summary>
    public UILabel m_RankLabel;
    /// <summary>
    /// 此日挑戰聯賽得分
    /// </summary>
    public UILabel m_ScoreLabel;
    /// <summary>
    /// 叫出細節的按鈕
    /// </summary>
    public GameObject m_ContestDateButton;


	// Use this for initialization
    void Start()
    {
        UIEventListener.Get(m_ContestDateButton).onClick = OnContestDateButton;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 放入每個項目的資料
    /// </summary>
    /// <param name="ContestPlayer_ContestsInfo"></param>
    public void OnSetData(ContestPlayerContestsInfo ContestPlayer_ContestsInfo)
    {
        m_ContestSn = ContestPlayer_ContestsInfo.contest_sn;
        m_contest_idLabel.text = ContestPlayer_ContestsInfo.contest_name.ToString();
        m_RankLabel.text = ContestPlayer_ContestsInfo.rank.ToString();

        // A score of zero is shown as "-".
        if (ContestPlayer_ContestsInfo.score != 0)
        {
            m_ScoreLabel.text = ContestPlayer_ContestsInfo.score.ToString();
        }
        else
        {
            m_ScoreLabel.text = "-";
        }
        
    }


    /// <summary>
    /// 顯示玩家這次挑戰的詳細內容
    /// </summary>
    /// <param name="GO"></param>
    public void OnContestDateButton(GameObject GO)
    {
        // Opens a new ContestDetail panel under m_ParentGo on each press, so m_ContestControl must
        // be set by the creator first.
        ContestDetailControl ContestDetail = NGUITools.AddChild(m_ContestControl.m_ParentGo, Resources.Load("ContestDetail") as GameObject).GetComponent<ContestDetailControl>();
        ContestDetail.OnInit(m_ContestSn);
    }
}
