/*
 * Holds the G18 bonus fight's screen objects and drives their state and NGUI tweens for the
 * fight's logic. Start gives each heroine button and attack button a sender carrying its index,
 * and presses come back as PlayerBtnClick or AttackBtnClick with that index. All other methods
 * take an index into the arrays set in the scene and act on that object without checking the
 * range. The round counter and the per-line bet are kept here between calls, so SetRoundNumber and
 * SetResultPerLineBet must run before ChangeRoundNumber and SetResultScore.
 */
using UnityEngine;

/// <summary>
/// G18 bonus: what the fight shows: the heroine buttons and the attack buttons (their presses raise PlayerBtnClick
/// and AttackBtnClick), each attack button's hidden kinds, the scores, the ranking, the round number, the dark
/// screens, the start and result tables and the cut scenes.
/// </summary>
public class Heroines_BG_UIManager : MonoBehaviour
{
    public delegate void PlayerSelectBtnClickEventHandler(object sender, Heroines_BG_SelectBtnClickArgs args);
    public delegate void AttackBtnClickEventHandler(object sender, Heroines_BG_SelectBtnClickArgs args);

    public event PlayerSelectBtnClickEventHandler PlayerBtnClick;
    public event AttackBtnClickEventHandler AttackBtnClick;

    public GameObject[] m_playerBtns = new GameObject[0];
    public UISprite[] m_playerBtnLights = new UISprite[0];
    public Vector3[] m_playerBtnGamePos = new Vector3[0];
    public GameObject[] m_atkBtns = new GameObject[0];
    /// <summary>Each attack button's kinds, four a button (Heroines_BG_AttackBtnSettingType order).</summary>
    public UISprite[] m_atkTypeIcons = new UISprite[0];
    public UILabel[] m_gameViewScores = new UILabel[0];
    public UILabel[] m_inforScores = new UILabel[0];
    public GameObject[] m_rankUIs = new GameObject[0];
    public UISprite[] m_darkScreens = new UISprite[0];
    public UILabel m_inforName;
    public UILabel m_roundNumber;
    public GameObject m_window;
    public GameObject m_enterTable;
    public GameObject m_resultTable;
    public UILabel m_resultScore;
    public UILabel m_resultRule;
    public GameObject m_startCut;
    public GameObject m_endCut;
    public string[] m_playerNames = { "PINK", "GREEN", "YELLOW", "PURPLE" };

    private int m_round;
    private int m_roundCount;
    private float m_perLineBet;

    public int PlayerCount
    {
        get { return m_playerBtns.Length; }
    }

    public int AttackBtnCount
    {
        get { return m_atkBtns.Length; }
    }

    void Start()
    {
        for (int i = 0; i < m_playerBtns.Length; i++)
            UIButtonEventSender.AddTo(m_playerBtns[i], OnPlayerBtn).ID = i;
        for (int i = 0; i < m_atkBtns.Length; i++)
            UIButtonEventSender.AddTo(m_atkBtns[i], OnAtkBtn).ID = i;
    }

    private void OnPlayerBtn(object sender, System.EventArgs e)
    {
        // The index reported is the ID set in Start, so it matches the positions in m_playerBtns.
        PlayerBtnClick(this, new Heroines_BG_SelectBtnClickArgs(((UIButtonEventSender.OnTriggerArgs)e).ID));
    }

    private void OnAtkBtn(object sender, System.EventArgs e)
    {
        AttackBtnClick(this, new Heroines_BG_SelectBtnClickArgs(((UIButtonEventSender.OnTriggerArgs)e).ID));
    }

    #region Heroine buttons
    public void SetPlayerSelectButtonActive(int index, bool active)
    {
        m_playerBtns[index].SetActive(active);
    }

    public void SetPlayerSelectButtonPos(Heroines_BG_SelectBtnTweenType type, int index, float time)
    {
        // MOVE_OUT moves the button from its stored game position to 1000 units below it. Any
        // other type moves it back to the stored position.
        Vector3 pos = m_playerBtnGamePos[index];
        if (type == Heroines_BG_SelectBtnTweenType.MOVE_OUT_GAME_VIEW)
            pos.y -= 1000f;
        TweenPosition.Begin(m_playerBtns[index], time, pos);
    }

    public void SetPlayerSelectBtnClickLight(int index, UITweener.Style style, float from, float to, float duration)
    {
        // Setting from after Begin lets the tween start at a chosen alpha instead of the current
        // one.
        TweenAlpha twa = TweenAlpha.Begin(m_playerBtnLights[index].gameObject, duration, to);
        twa.from = from;
        twa.style = style;
    }

    public void SetPlayerBtnColorOnly(int index, Color color)
    {
        m_playerBtns[index].GetComponent<UISprite>().color = color;
    }
    #endregion

    #region Attack buttons
    public void SetAttackBtnActive(int index, bool active)
    {
        m_atkBtns[index].SetActive(active);
    }

    public void SetAttackBtnAlpha(int index, float from, float to, float time, bool enable)
    {
        TweenAlpha twa = TweenAlpha.Begin(m_atkBtns[index], time, to);
        twa.from = from;
        twa.enabled = enable;
    }

    /// <summary>A button waiting for a press breathes (loop); otherwise it keeps its size.</summary>
    public void SetAttackBtnScale(int index, float speed, bool loop)
    {
        // A waiting button scales toward 1.1 and back again with PingPong. Otherwise it tweens to
        // 1 once.
        TweenScale tws = TweenScale.Begin(m_atkBtns[index], speed, loop ? new Vector3(1.1f, 1.1f, 1f) : Vector3.one);
        tws.style = loop ? UITweener.Style.PingPong : UITweener.Style.Once;
    }

    public void SetAttackBtnClickAnim(int index, bool play)
    {
        // Sets the scale directly with no tween: 0.9 while pressed, 1 after.
        m_atkBtns[index].transform.localScale = play ? new Vector3(0.9f, 0.9f, 1f) : Vector3.one;
    }

    public void SetAttackBtnColor(int index, Heroines_BG_AttackBtnSettingType type, Color color)
    {
        m_atkBtns[index].GetComponent<UISprite>().color = color;
        TypeIcon(index, type).color = color;
    }

    public void SetAttackTypeIconActive(int index, Heroines_BG_AttackBtnSettingType type, bool active)
    {
        TypeIcon(index, type).enabled = active;
    }

    public void SetAttackTypeIconColorAll(Heroines_BG_AttackBtnSettingType type, Color color)
    {
        foreach (UISprite icon in m_atkTypeIcons)
            icon.color = color;
    }

    private UISprite TypeIcon(int index, Heroines_BG_AttackBtnSettingType type)
    {
        // Four kind icons per button, so for example button 2, kind 1 gives icon 2 × 4 + 1 = 9.
        return m_atkTypeIcons[index * 4 + (int)type];
    }
    #endregion

    #region Scores and rounds
    public void SetGameViewScoreActive(int index, bool active)
    {
        m_gameViewScores[index].enabled = active;
    }

    public void SetGameViewScore(int index, int score)
    {
        m_gameViewScores[index].text = score.ToString();
    }

    public void SetInforScore(int index, float score)
    {
        // N0 gives grouped digits with no decimals, for example 12345.6 shows as "12,346".
        m_inforScores[index].text = score.ToString("N0");
    }

    public void SetInforName(int index)
    {
        m_inforName.text = m_playerNames[index];
    }

    public void SetRoundNumber(int round, int roundCount)
    {
        m_round = round;
        m_roundCount = roundCount;
        m_roundNumber.enabled = true;
        // For example, round 3 of 5 reads "3/5".
        m_roundNumber.text = m_round + "/" + m_roundCount;
    }

    public void ChangeRoundNumber()
    {
        // Uses the round count stored by the last SetRoundNumber.
        SetRoundNumber(m_round + 1, m_roundCount);
    }

    public void DisappearRoundNumber()
    {
        m_roundNumber.enabled = false;
    }

    public void SetRankUIAllClose(int index)
    {
        m_rankUIs[index].SetActive(false);
    }

    /// <summary>Shows the heroine's mark at its place in the ranking.</summary>
    public void PlayRankUIMove(int playerIndex, int rank)
    {
        m_rankUIs[playerIndex].SetActive(true);
        // Each rank goes 100 units lower: rank 0 sits at y 0 and rank 2 at y −200, tweened over
        // 0.5 s.
        TweenPosition.Begin(m_rankUIs[playerIndex], 0.5f, new Vector3(0f, -100f * rank, 0f));
    }
    #endregion

    #region Tables, screens, cuts
    public void SetWindowActive(bool active)
    {
        m_window.SetActive(active);
    }

    public void SetEnterTableActive(bool active)
    {
        m_enterTable.SetActive(active);
    }

    public void SetEnterTableFadeMode(bool isIn, float time)
    {
        Fade(m_enterTable, isIn, time);
    }

    public void SetResultTableActive(bool active)
    {
        m_resultTable.SetActive(active);
    }

    public void SetResultTableFadeMode(bool isIn, float time)
    {
        Fade(m_resultTable, isIn, time);
    }

    public void SetDarkScreenActive(Heroines_BG_DarkScreenType type, bool active)
    {
        // The type's int value is the index into m_darkScreens.
        m_darkScreens[(int)type].enabled = active;
    }

    public void SetDarkScreen(Heroines_BG_DarkScreenType type, float from, float to, float time)
    {
        TweenAlpha twa = TweenAlpha.Begin(m_darkScreens[(int)type].gameObject, time, to);
        twa.from = from;
    }

    public void SetStartCutObjActive(bool active)
    {
        m_startCut.SetActive(active);
    }

    public void SetEndCutObjActive(bool active)
    {
        m_endCut.SetActive(active);
    }

    public void PlayStartCut()
    {
        m_startCut.GetComponent<Cutscenes>().PlayCut();
    }

    public void PlayEndCut()
    {
        m_endCut.GetComponent<Cutscenes>().PlayCut();
    }

    private void Fade(GameObject table, bool isIn, float time)
    {
        if (isIn)
            table.SetActive(true);
        TweenAlpha twa = TweenAlpha.Begin(table, time, isIn ? 1f : 0f);
        twa.from = isIn ? 0f : 1f;
    }
    #endregion

    #region Result
    public void SetResultPerLineBet(float perLineBet)
    {
        m_perLineBet = perLineBet;
    }

    /// <summary>
    /// The heroine's score times the rank's multiplier times the per-line bet; returns that win.
    /// </summary>
    public float SetResultScore(int totalWin, int allWinN)
    {
        // Example: a score of 120, multiplier 3 and per-line bet 0.5 give 120 × 3 × 0.5 = 180. The
        // result reads "$180" and the rule reads "120 X 3 X $0.5 = $180", because "#,0.##" drops
        // trailing zeros from the bet.
        float fWin = totalWin * allWinN * m_perLineBet;
        m_resultScore.text = "$" + fWin.ToString("N0");
        m_resultRule.text = totalWin + " X " + allWinN + " X $" + m_perLineBet.ToString("#,0.##") + " = $" + fWin.ToString("N0");
        return fWin;
    }
    #endregion
}
