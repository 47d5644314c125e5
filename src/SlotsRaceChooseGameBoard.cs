/*
 * Drives a slots-race panel: for races whose status is not 0, 1 or 4 it animates a prize-pool
 * number, sets the contest-level icon and countdown, and shows a machine list built from game IDs.
 * Set(SlotsRaceData) refreshes the header and clears the list unless one is showing, while
 * Set(int[]) builds the list and sets up the menu the first time. Hiding, directly or after the
 * slide tween, runs DoMoveUpTweenComplete, which clears the list, menu instance, timer and both
 * flags so the next list rebuilds from scratch. Picking a different machine that may be entered
 * loads the main scene one second later.
 */
using UnityEngine;
using DG.Tweening;

public class SlotsRaceChooseGameBoard : SlotsRaceTipBoard
{
    [SerializeField]
    private GameObject m_GamesGroup;

    [SerializeField]
    private MachineStartMenu m_GameMenu;

    [SerializeField]
    private GameObject m_Loading;

    [SerializeField]
    private GameObject m_GarbageMenuParent;

    [SerializeField]
    private SlotsRaceTimeLeft m_TimeLeft;

    private double m_PrizePool;
    /// <summary>
    /// True once Set(int[]) has built a list and false after cleanup, so a header refresh does not
    /// wipe a list that is on screen.
    /// </summary>
    private bool m_IsShowingList;
    /// <summary>
    /// Guards the one-time SetInstance and SetPatchFileEvent; cleanup clears it, so the next list
    /// sets the menu up again.
    /// </summary>
    private bool m_IsInitList;

    private void Start()
    {
        m_IsShowingList = false;
        m_IsInitList = false;
        m_GamesGroup.SetActive(false);
        // Handlers are removed in OnDestroy, so they never outlive this board.
        m_GameMenu.DecideMachineEvent += HandleDecideMachineEvent;
        m_TimeLeft.Event_TimeLeftZero += OnTimeLeftIsZero;
    }

    private void OnDestroy()
    {
        m_GameMenu.DecideMachineEvent -= HandleDecideMachineEvent;
        m_TimeLeft.Event_TimeLeftZero -= OnTimeLeftIsZero;
    }

    public override void Set(SlotsRaceData Data)
    {
        // Statuses 1 or below and 4 hide at once with no animation, which also clears the list and
        // timer.
        if (Data.m_iStatus <= 1 || Data.m_iStatus == 4)
        {
            Hide(false);
            return;
        }

        int PlayerContestLv = Data.m_iPlayerContestLevel;
        double PrizePool = 0;

        // The pool comes from the first pre-start entry, indexed by the player's contest level;
        // with no list it stays 0.
        if (Data.m_PreStartDataList != null)
        {
            PrizePool = Data.m_PreStartDataList[0].m_PreStartPrizeAry[PlayerContestLv];
        }

        NumberAnimation NumberTween = m_TitleLabel.GetComponent<NumberAnimation>();
        // When the shown target is above the new pool, or 0 as after cleanup, the counter restarts
        // at 60%: a pool of 1000 jumps to 600 and then animates up to 1000.
        if (NumberTween.targetNumber > PrizePool
			|| NumberTween.targetNumber == 0)
        {
            NumberTween.currentNumber = (PrizePool*0.6f);
            NumberTween.targetNumber = NumberTween.currentNumber;
        }
        // The tween length is the update frequency plus 0.5.
        NumberTween.SetTargetNumberAnimationEx(PrizePool, (Data.m_iUpdateFrequency+0.5f), false);
        // 設定Icon
        string iconSpriteName = ChangeContestLevelStyleSprite( PlayerContestLv, m_IconSprite.spriteName);
        m_IconSprite.spriteName = iconSpriteName;

        m_TimeLeft.SetTime(Data.m_iLeftTime);
        // Status 3 shows a reset timer under the expected-start label, while status 2 starts the
        // countdown under the sign-up label.
        if (Data.m_iStatus == 3)
        {
            m_TimeLeft.Reset();
            m_TimeLeft.SetLabelText(MultLang.GetText(MultLangSet._Lobby, 773)); // 預計開始時間
        }
        else if (Data.m_iStatus == 2)
        {
            m_TimeLeft.IsTimerStart = true;
            m_TimeLeft.SetLabelText(MultLang.GetText(MultLangSet._Lobby, 764)); // 報名時間
            m_TimeLeft.ChangeLimitTime();
        }

        if (!m_IsShowingList)
        {
            m_GameMenu.m_MachineMenuBuilder.ResetMenuPosition();
            m_GameMenu.m_MachineMenuBuilder.ClearMachineMenu(false);
        }
    }

    public override void Set(int[] ListData)
    {
        m_Loading.SetActive(false);

        int MaxCount = ListData.Length;
        System.Collections.Generic.List<GameInfo> LoadGameList = GameData.Instance.m_GamesInfoList;
        System.Collections.Generic.List<GameInfo> MachineIndexList = new System.Collections.Generic.List<GameInfo>();
        for (int i = 0; i < MaxCount; i++)
        {
            // Each ID is matched against the loaded game info; IDs with no match are dropped and
            // the rest keep their order.
            int _Index = ListData[i];
            GameInfo temp = LoadGameList.Find(obj => obj.m_iGameID == _Index);
            if (temp != null)
                MachineIndexList.Add(temp);
        }

        if (!m_IsInitList)
        {
            m_GamesGroup.SetActive(true);
            m_GameMenu.SetInstance();
            m_GameMenu.SetPatchFileEvent();
            m_IsInitList = true;
        }

        // The player's level and VIP level go to the builder along with the matched games.
        m_GameMenu.m_MachineMenuBuilder.BuildMachineMenu(MachineIndexList, PlayerData.Instance.m_iLvNum, PlayerData.Instance.m_iVIPLv, false);
        m_GameMenu.m_MachineMenuBuilder.ResetMenuPosition();
        m_GameMenu.m_MachineMenuBuilder.OnCenterPosition();
        m_IsShowingList = true;
    }

    public override void Show(bool IsAnimation = false)
    {
        base.Show(false);

        if (IsAnimation)
        {
            // Slides from 500 down to 0 over half a second.
            DoMoveUpDownTween(500, 0, 0.5f, 0, Ease.InCubic);
        }
    }

    public override void Hide(bool IsAnimation = false)
    {
        if (IsAnimation)
        {
            DoMoveUpDownTween(0, 500, 0.5f, 0, Ease.InCubic);
        }
        else
        {
            // The non-animated path runs the cleanup directly instead of waiting for a tween.
            DoMoveUpTweenComplete();
        }
    }

    protected override void DoMoveUpTweenComplete()
    {
        m_GameMenu.m_MachineMenuBuilder.ResetMenuPosition();
        m_GameMenu.m_MachineMenuBuilder.ClearMachineMenu(false);

        NumberAnimation NumberTween = m_TitleLabel.GetComponent<NumberAnimation>();
        // A target of 0 makes the next Set(SlotsRaceData) start the counter from 60% of the pool.
        NumberTween.targetNumber = 0;

        m_IsShowingList = false;
        base.Hide(false);
        m_GameMenu.ClearPatchFileEvent();
        m_GameMenu.ResetInstance();

        m_TimeLeft.Reset();
        m_TimeLeft.IsTimerStart = false;
        m_IsInitList = false;
    }

    protected override void DoMoveDownTweenComplete()
    {
        m_GameMenu.m_MachineMenuBuilder.OnRePositionScrollView();
    }

    private void OnTimeLeftIsZero()
    {
        // When the countdown hits zero the board slides away with animation.
        Hide(true);
    }

	public override void OnClickClose()
	{
		Hide (false);

		base.OnClickClose ();
	}

    private void HandleDecideMachineEvent(object sender, System.EventArgs e)
    {
        MachineStartMenu.DecideMachineArgs temp = e as MachineStartMenu.DecideMachineArgs;

        Debug.Log("Now MachineNO = " + GameData.Instance.sceneData.MachineNO + " | Noe Push ID = " + temp.ID, Debug.PrintLevel.all);
        // Choosing the machine already in use closes the board and clears the starting flag
        // without reloading.
        if (GameData.Instance.sceneData.MachineNO == temp.ID)
        {
            // 關閉(因為還在梭哈介面)
            Hide(false);
            m_GameMenu.m_bIsStartGaming = false;
            return;
        }
        // The new machine number is stored before the entry check and stays stored even when that
        // check fails.
        GameData.Instance.sceneData.MachineNO = temp.ID;
        // 檢查開啟條件是否成立
        if (!(GameData.Instance.IsCanEnterGame()))
        {
            Debug.Log("No Open", Debug.PrintLevel.all);
            return;
        }
        Debug.Log("Machine " + GameData.Instance.sceneData.MachineNO + " Open!", Debug.PrintLevel.all);

        if (GameData.Instance.IsCanNetworkInGame() == false)
        {
            Debug.Log("GameManager.Instance.m_bIsNetworkMode = false;", Debug.PrintLevel.all);
            GameManager.m_bIsNetworkMode = false;
        }

        // DOTween waits one second, ignoring time scale because of the true argument, before
        // loading the scene.
        DOVirtual.DelayedCall(1f, GameManager.Instance.LoadPassSceneForLobbyToMain, true);
    }
}
