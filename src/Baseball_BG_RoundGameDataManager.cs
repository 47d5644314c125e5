using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// G16 bonus: the round's five direction buttons and what a hit in each direction gives. A press on a button chooses
/// this round's direction; the round's data (SetButtonData) then says its result and score.
/// </summary>
public class Baseball_BG_RoundGameDataManager : MonoBehaviour
{
    public List<GameObject> m_directionBtnList = new List<GameObject>();

    private Baseball_BG_ResultType[] m_resultTypes = new Baseball_BG_ResultType[5];
    private int[] m_scores = new int[5];
    private Baseball_BG_FlyDirection m_direction = Baseball_BG_FlyDirection.CENTER;

    public Baseball_BG_FlyDirection ThisRoundDirection
    {
        get { return m_direction; }
    }

    public Baseball_BG_ResultType ThisRoundResultType
    {
        get { return m_resultTypes[(int)m_direction]; }
    }

    public int ThisRoundScore
    {
        get { return m_scores[(int)m_direction]; }
    }

    void Start()
    {
        for (int i = 0; i < m_directionBtnList.Count; i++)
            UIButtonEventSender.AddTo(m_directionBtnList[i], OnDirectionClick).ID = i;
        BaseballBonusGame.Instance.StateChanged += OnStateChanged;
    }


    private void OnDirectionClick(object sender, System.EventArgs e)
    {
        if (BaseballBonusGame.Instance.BonusGameNowState != BaseballBonusGame.GameState.HITTER_VS_PITCHER_BUTTON_WAIT_SELECT)
            return;
        m_direction = (Baseball_BG_FlyDirection)((UIButtonEventSender.OnTriggerArgs)e).ID;
        BaseballBonusGame.Instance.FlyDirection_Button_Click();
    }

    /// <summary>The buttons come back for each new round.</summary>
    private void OnStateChanged(object sender, Baseball_BG_StateChangeArgs args)
    {
        if (args.NowState != BaseballBonusGame.GameState.HITTER_VS_PITCHER_BUTTON_WAIT_SELECT)
            return;
        foreach (GameObject btn in m_directionBtnList)
        {
            btn.SetActive(true);
            TweenAlpha.Begin(btn, 0f, 1f);
        }
    }

    public void SetButtonData(Baseball_BG_FlyDirection direction, Baseball_BG_ResultType resultType, int score)
    {
        m_resultTypes[(int)direction] = resultType;
        m_scores[(int)direction] = score;
    }

    /// <summary>The chosen button stays a moment, the others fade out at once.</summary>
    public void PlayTweenBtnFadeOut(int index, float duration)
    {
        for (int i = 0; i < m_directionBtnList.Count; i++)
            TweenAlpha.Begin(m_directionBtnList[i], i == index ? duration : 0f, 0f);
    }
}
