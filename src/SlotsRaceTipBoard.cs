using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A board of the slots race notice (contest info, machine choice, winners): set from the race
/// data, the race's machines or the winner list, shown and hidden with a slide.
/// </summary>
public class SlotsRaceTipBoard : MonoBehaviour
{
    public UILabel m_TitleLabel;
    public UISprite m_IconSprite;

    /// <summary>Raised by the board's buttons with the button's index (its place in m_Buttons).</summary>
    public Action<SlotsRaceTipBoard, int> Event_ClickButton;
    /// <summary>Raised when the player closes the board.</summary>
    public Action<SlotsRaceTipBoard> Event_Close;

    public bool IsShown
    {
        get { return gameObject.activeSelf; }
    }

    /// <summary>The board's lines: the race's machines or its winners, one a line.</summary>
    public UILabel m_ContentLabel;

    /// <summary>
    /// The race: its prize pool (before the start, the pool of the player's contest level) and the
    /// player's contest level icon.
    /// </summary>
    public virtual void Set(SlotsRaceData Data)
    {
        double PrizePool = Data.m_dPrizePool;
        if (PrizePool < 0 && Data.m_PreStartDataList != null && Data.m_PreStartDataList.Count > 0)
        {
            double[] Prizes = Data.m_PreStartDataList[0].m_PreStartPrizeAry;
            PrizePool = Prizes[Mathf.Clamp(Data.m_iPlayerContestLevel, 0, Prizes.Length - 1)];
        }
        m_TitleLabel.text = Math.Max(0, PrizePool).ToString("N0");
        m_IconSprite.spriteName = ChangeContestLevelStyleSprite(Data.m_iPlayerContestLevel, m_IconSprite.spriteName);
    }

    /// <summary>The race's machines (game ids), by their names in the lobby's list.</summary>
    public virtual void Set(int[] ListData)
    {
        string[] Names = new string[ListData.Length];
        for (int i = 0; i < ListData.Length; i++)
        {
            int GameID = ListData[i];
            GameInfo Info = GameData.Instance.m_GamesInfoList.Find(obj => obj.m_iGameID == GameID);
            Names[i] = !string.IsNullOrEmpty(Info.m_strGameNm) ? Info.m_strGameNm : GameConfig.Instance.ConvertIndexToMGsceneName(GameID - 1);
        }
        m_ContentLabel.text = string.Join("\n", Names);
    }

    /// <summary>The last race's winners (data.winner_list): rank, name and prize, one a line.</summary>
    public virtual void Set(JSON Data)
    {
        System.Text.StringBuilder Lines = new System.Text.StringBuilder();
        foreach (JSON Winner in Data.ToArray<JSON>("winner_list"))
        {
            Lines.AppendLine(Winner.ToInt("rank") + ". " + Winner.ToString("nickname") + "  " + Winner.ToDouble("coin_prize").ToString("N0"));
        }
        m_ContentLabel.text = Lines.ToString().TrimEnd();
    }

    public virtual void Show(bool IsAnimation = false)
    {
        gameObject.SetActive(true);
        if (IsAnimation)
        {
            DoMoveUpDownTween(500, 0, 0.5f, 0, Ease.OutCubic);
        }
    }

    /// <summary>
    /// Without the slide the board is off at once.
    /// </summary>
    public virtual void Hide(bool IsAnimation = false)
    {
        if (IsAnimation)
        {
            DoMoveUpDownTween(0, 500, 0.5f, 0, Ease.InCubic);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Slides the board away (unless it is off already) and tells the notice.
    /// </summary>
    public virtual void OnClickClose()
    {
        if (IsShown)
        {
            Hide(true);
        }
        if (Event_Close != null)
        {
            Event_Close(this);
        }
    }

    /// <summary>The board's buttons; a press sends the button, and the event its place here.</summary>
    public GameObject[] m_Buttons;

    public void OnClickButton(GameObject Button)
    {
        Event_ClickButton(this, Array.IndexOf(m_Buttons, Button));
    }

    /// <summary>
    /// The board has slid up, out of sight.
    /// </summary>
    protected virtual void DoMoveUpTweenComplete()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The board has slid down into place.
    /// </summary>
    protected virtual void DoMoveDownTweenComplete()
    {
    }

    /// <summary>
    /// Slides the board's local height from From to To; sliding up ends in DoMoveUpTweenComplete,
    /// down in DoMoveDownTweenComplete.
    /// </summary>
    protected void DoMoveUpDownTween(float From, float To, float Duration, float Delay, Ease EaseType)
    {
        Vector3 _Pos = transform.localPosition;
        transform.localPosition = new Vector3(_Pos.x, From, _Pos.z);
        TweenCallback _OnComplete = To > From ? new TweenCallback(DoMoveUpTweenComplete) : new TweenCallback(DoMoveDownTweenComplete);
        transform.DOLocalMoveY(To, Duration).SetDelay(Delay).SetEase(EaseType).OnComplete(_OnComplete);
    }

    /// <summary>
    /// The sprite of the player's contest level: the name's level number (its trailing digits)
    /// becomes the level counted from 1.
    /// </summary>
    protected string ChangeContestLevelStyleSprite(int Level, string SpriteName)
    {
        return SpriteName.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9') + (Level + 1);
    }
}
