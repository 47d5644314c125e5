/*
 * Shows a reward panel that lists leaders, a title sprite, a message area and a reward icon with
 * an amount, slides it in with a position tween, and slides it out when collect is pressed. Either
 * ShowAwardPanel overload first runs Init and Reset, fills the view from a RankAwardData or a
 * RewardMsg, starts the music, then tweens the panel in. The win amount is kept between calls:
 * SetAmountAndBalance or SetDefaultMessage writes it, and OnCollectBtnClick subtracts it from the
 * shown balance. Closing tweens the panel back, raises Event_CloseRankAward and, when the tween
 * ends, deactivates the whole object.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class RankAwardCtrl : MonoBehaviour
{
    public class RankAwardData
    {
        /// <summary>
        /// Read without a null check by ShowAwardPanel and the finalizer, so it must stay non-null;
        /// its count must not exceed m_RankItemAry.Length.
        /// </summary>
        public List<RankLeaderInfo> m_LeaderList = null;
        public Txt m_CollectButtonLangIndex = Txt.Empty;// 收集獎金按鈕(用索引值對應字串)

        public double m_WinAmount = 0;
        public double m_Balance = 0;

        // 中間文字區, 作三選一，三種詳細顯示方式不可並存.
        public GameObject m_MessageObject = null;
        public MessageTextData[] m_MessageTextAry = null;
        public List<RewardInfo> m_RewardContent = null;

        public AudioClip m_AudioClip = null;

        // 目前依照需求, 在中間有一段文字説明. 當此物件名稱設定，讀 Multi_Language_Packet 取圖.
        public string m_RankTitleSpriteName = string.Empty;     // 當中有一個Title圖「恭喜您，獲得XXX」

        public RankAwardData()
        {
            m_LeaderList = new List<RankLeaderInfo>();
            m_RewardContent = null;
            m_MessageTextAry = null;
        }

        ~RankAwardData()
        {
            m_LeaderList.Clear();
            m_LeaderList = null;
            if (m_RewardContent != null)
                m_RewardContent.Clear();
            m_RewardContent = null;
            m_MessageTextAry = null;
        }
    }

    public class MessageTextData
    {
        public string m_Text; // 顯示文字
        public Vector3 m_Position;  // 顯示位置
        public Vector3 m_Scale;

        public MessageTextData(string Text)
        {
            m_Text = Text;
            // The sentinel x tells SetDefaultMessage to keep the label's own position and scale;
            // the two-argument Vector3 leaves z at zero.
            m_Position = new Vector3(DefaultValue, 0f);
            m_Scale = new Vector3(DefaultValue, 0f);
        }

        public MessageTextData(string Text, Vector3 Pos, Vector3 Scale)
        {
            m_Text = Text;
            m_Position = Pos;
            m_Scale = Scale;
        }

        /// <summary>
        /// Sentinel -999999; a position or scale is applied only when its x is greater, e.g. x = 0
        /// passes because 0 &gt; -999999.
        /// </summary>
        public float DefaultValue { get { return -999999; } }
    }

    public System.Action Event_CloseRankAward = null;

    // rank title picture (ex.恭喜您，您已获得：VIP入会提升金额体验，提升金币10000000金币)
    public UISprite m_RankTitleSprite;

    // 獎勵顯示
    public RankAwardItem[] m_RankItemAry;

    // Main
    public GameObject m_MainAwardUI;

    // 中文訊息
    [SerializeField]
    [Header("Message Object")]
    private GameObject m_MessageRoot;   // 一般遊戲活動需秀字用，父物件
    [SerializeField]
    private GameObject m_MessageDefault;    // 非遊戲內活動需顯示文字時使用，共四行
    [SerializeField]
    private GameObject _RewardGroup;
    [SerializeField]
    private UILabel[] m_DetailLabelAry; // 預設文字的四行道具

    // 收取按鈕文字
    public UILabelPlus m_CollectLabel;
	
	// tween panel use here
    [Header("Tween Object")]
    public Vector3 m_TweenPosStart;
    public Vector3 m_TweenPosEnd;

    public float m_TweenDuration = 1.5f;
    /// <summary>
    /// Fetched from m_MainAwardUI in Init; when that object has none, both tweens are skipped and
    /// the panel just appears.
    /// </summary>
    private TweenPosition m_TweenPosPanel = null;
	
    private double m_dWinAmount = 0;
	private double m_dBalance = 0;
	
    public AudioSource m_Audio = null;

    void Start()
    {
        Init();
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Called from Start and again at the top of each ShowAwardPanel, so a panel shown before Start
    /// has run still has its tween and audio source; once both are set, repeat calls do nothing.
    /// </summary>
    private void Init()
    {
        if (m_TweenPosPanel == null)
        {
            m_TweenPosPanel = m_MainAwardUI.GetComponent<TweenPosition>();
        }

        if (m_Audio == null)
        {
            // Creates a child object holding a new AudioSource when none is assigned.
            m_Audio = NGUITools.AddChild<AudioSource>(gameObject);
            m_Audio.gameObject.name = "AudioSource";
        }
    }

    private void PlayResultMusic()
    {
        if (GameManager.Instance.m_bIsSoundOn)
        {
            m_Audio.Play();
        }
        else
        {
            m_Audio.Stop();
        }
    }


    public void SetAwardTitle(string SpriteName, int LangIndex = 0)
    {
        m_RankTitleSprite.spriteName = SpriteName;

        // Only a positive index overrides the first picture ID of the child SetPicMultLang and
        // reloads it; ShowAwardPanel passes the default 0, so there only the sprite name changes.
        if (LangIndex > 0)
        {
            SetPicMultLang setPic = GetComponentInChildren<SetPicMultLang>();
            if (setPic.m_PicIDList.Count > 0)
            {
                setPic.m_PicIDList[0] = LangIndex;
                setPic.Init();
            }
        }
    }

    // 只用於遊戲變等小遊戲活動，使用自定義物件，參考服務端確認
    public void SetAwardMessage(GameObject MessageObject)
    {
        m_MessageRoot.SetActive(true);
        // The object becomes a child of m_MessageRoot, so Reset on the next show destroys it and
        // callers should not reuse it.
        MessageObject.transform.parent = m_MessageRoot.transform;
        MessageObject.transform.localPosition = new Vector3(0, 0);
        MessageObject.transform.localScale = new Vector3(1, 1, 1);
        MessageObject.SetActive(true);

        if (m_MessageDefault != null)
            m_MessageDefault.SetActive(false);
    }

    // 如文字內容固定只顯示一至多行文字時
    public void SetDefaultMessage(MessageTextData[] ContentAry, List<RewardInfo> RewardContent)
    {
        if (m_MessageDefault == null)
        {
            Debug.LogError("[RankAwardCtrl] Message Default Object is NULL.");
            return;
        }

        int count = ContentAry.Length;
        for (int i = 0, iMax = m_DetailLabelAry.Length; i < iMax; ++i)
        {
            UILabel temp = m_DetailLabelAry[i];
            // Labels past the supplied lines are blanked, and lines past the label count are
            // dropped; e.g. 1 line and 4 labels fills the first label and clears three.
            if (i >= count)
            {
                temp.text = string.Empty;
                continue;
            }

            MessageTextData ContentData = ContentAry[i];
            temp.text = ContentData.m_Text;

            if (ContentData.m_Position.x > ContentData.DefaultValue)
                temp.transform.localPosition = ContentData.m_Position;
            if (ContentData.m_Scale.x > ContentData.DefaultValue)
                temp.transform.localScale = ContentData.m_Scale;
        }

        // 獎勵道具
        _RewardGroup.gameObject.SetActive(true);
        UISprite rewardSprite = _RewardGroup.GetComponentInChildren<UISprite>();
        UILabel rewardLabel = _RewardGroup.GetComponentInChildren<UILabel>();

        if (RewardContent != null && RewardContent.Count > 0)
        {
            double WinMoney = 0;

            // Each positive entry overwrites the icon and label, so the last one wins the display,
            // while only money entries add to the total. Example: money 500 then ticket 2 shows
            // the card icon and "2" but sets m_dWinAmount to 500.
            foreach (RewardInfo temp in RewardContent)
            {
                if (temp.m_dRewardValue > 0)
                {
                    if (temp.m_RewardType == RewardType.GET_MONEY)
                    {
                        rewardSprite.spriteName = "GUI_MONEY_003";
                        WinMoney += temp.m_dRewardValue;
                    }
                    else if (temp.m_RewardType == RewardType.GET_TICKET)
                    {
                        rewardSprite.spriteName = "GUI_CARD_003";
                    }

                    rewardLabel.text = temp.m_dRewardValue.ToString("N0");
                }
            }
            // Replaces any amount set by SetAmountAndBalance, even with 0 when only tickets or
            // non-positive values were given.
            m_dWinAmount = WinMoney;
        }
        else
        {
            // 如果沒有獎勵內容, 如果有獎勵分數, 就顯示為金幣
            if (m_dWinAmount > 0)
            {
                // Falls back to the amount stored earlier; the RewardMsg path never calls
                // SetAmountAndBalance, so there this is whatever an earlier panel left.
                rewardSprite.spriteName = "GUI_MONEY_003";
                rewardLabel.text = m_dWinAmount.ToString("N0");;
            }
            else//都沒有則隱藏獎勵區
            {
                _RewardGroup.gameObject.SetActive(false);
            }
        }
    }

    public void SetAmountAndBalance(double dAmount, double dBalance)
    {
        m_dWinAmount = dAmount;
        m_dBalance = dBalance;
        PlayerData.Instance.m_dMoneyNum = m_dBalance;
    }

    public void SetCollectButtonTitle(Txt CheckTxt)
    {
        MultLang.SetLabel(m_CollectLabel, CheckTxt);
    }

    //
    // API
    public void ShowAwardPanel(RankAwardData Data)
    {
        Init();

        // Reset runs before any content is set, removing the previous message objects and hiding
        // all rows and the main UI.
        Reset();

        // Must run before the message branch, because SetDefaultMessage's fallback reads the
        // amount stored here.
        SetAmountAndBalance(Data.m_WinAmount, Data.m_Balance);
        SetCollectButtonTitle(Data.m_CollectButtonLangIndex);

        // 修改標題圖示
        if (Data.m_RankTitleSpriteName.Length > 0)
        {
            SetAwardTitle(Data.m_RankTitleSpriteName);
        }
        // 判斷如何秀獎勵訊息
        if (Data.m_MessageObject != null)
        {
            SetAwardMessage(Data.m_MessageObject);
        }

        else if (Data.m_MessageTextAry != null && Data.m_MessageTextAry.Length > 0)
        {
            SetDefaultMessage(Data.m_MessageTextAry, Data.m_RewardContent);
        }
        else
        {
            // 應該都要有中間訊息，目前都預設

            m_MessageRoot.SetActive(false);
            if (m_MessageDefault != null)
                m_MessageDefault.SetActive(false);
        }

        m_Audio.clip = Data.m_AudioClip;
        PlayResultMusic();

        int RankCount = Data.m_LeaderList.Count;
        // Each leader fills row i, so m_RankItemAry must have at least as many rows as leaders;
        // rows past the count stay hidden from Reset.
        for (int i = 0, iMax = RankCount; i < iMax; ++i)
        {
            m_RankItemAry[i].gameObject.SetActive(true);
            m_RankItemAry[i].SetName(Data.m_LeaderList[i].sName);
            m_RankItemAry[i].SetFlag(Data.m_LeaderList[i].sCountry);
            m_RankItemAry[i].m_UserHead.SetUserPic(Data.m_LeaderList[i].sFBID, true, true);
        }

        TweenPanel();
        m_MainAwardUI.SetActive(true);
        if (LobbyHostAgent.Instance != null)
            LobbyHostAgent.Instance.SetIsSomethingShowInFront(true);
    }

    public void ShowAwardPanel(RewardMsg Data)
    {
        Init();

        Reset();

        m_CollectLabel.text = Data.m_sOKBtnText;

        // 預設顯活動訊息
        if (m_MessageDefault != null)
            m_MessageDefault.SetActive(true);
        m_MessageRoot.SetActive(false);

        // A single line built with the one-argument constructor, so the label keeps its own
        // position and scale.
        MessageTextData[] MessageArray = { new MessageTextData(Data.m_sContent) };

        SetDefaultMessage(MessageArray, Data.m_RewardContent);


        // No clip is assigned in this path, so whichever clip the source already holds is played.
        PlayResultMusic();

        m_MainAwardUI.SetActive(true);

        for (int i = 0, iMax = Data.m_LeaderContent.Count; i < iMax; ++i)
        {
            m_RankItemAry[i].gameObject.SetActive(true);
            m_RankItemAry[i].SetName(Data.m_LeaderContent[i].sName);
            m_RankItemAry[i].SetFlag(Data.m_LeaderContent[i].sCountry);
            m_RankItemAry[i].m_UserHead.SetUserPic(Data.m_LeaderContent[i].sFBID, true, true);
        }

        TweenPanel();

        if (LobbyHostAgent.Instance != null)
            LobbyHostAgent.Instance.SetIsSomethingShowInFront(true);
    }
	
	private void TweenPanel()
	{
        // 秀出 Panel
        if (m_TweenPosPanel != null)
        {
            m_TweenPosPanel.Reset();
            m_TweenPosPanel.from = m_TweenPosStart;
            m_TweenPosPanel.to = m_TweenPosEnd;
            m_TweenPosPanel.duration = m_TweenDuration;
            // A null receiver sends no finish message on slide-in; only the slide-out in
            // OnCollectBtnClick sets this object as the receiver.
            m_TweenPosPanel.eventReceiver = null;
            m_TweenPosPanel.Play(true);
        }
	}
	
	private void Reset()
	{
        m_MainAwardUI.SetActive(false);

        if (m_MessageRoot.transform.childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so removing children while iterating
            // the transform does not disturb the loop.
            foreach (Transform TempChild in m_MessageRoot.transform)
            {
                Destroy(TempChild.gameObject);
            }
        }

        for (int i = 0; i < m_RankItemAry.Length; ++i)
        {
            m_RankItemAry[i].Reset();
        }
	}
	
	//
	// 按鈕
    //
    public void OnCollectBtnClick()
    {
        if (m_TweenPosPanel != null)
        {
            m_TweenPosPanel.Reset();
            m_TweenPosPanel.from = m_TweenPosEnd;
            m_TweenPosPanel.to = m_TweenPosStart;
            m_TweenPosPanel.duration = m_TweenDuration;
            // This object receives the tween's finish message, which lets OnTweenAwardFinish
            // deactivate it after the slide-out.
            m_TweenPosPanel.eventReceiver = gameObject;
            m_TweenPosPanel.Play(true);
        }

		{
			// 收取獎金(餘額)住在這裡, 
			// 為了秀動畫收取, 故暫時在剛開始扣，等動畫結束再加回來.
			BarManager.Instance.SetMoneyNum(PlayerData.Instance.m_dMoneyNum - m_dWinAmount);
			BarManager.Instance.UpdateMoneyNumbers(true);
		}
		
		if (m_MessageRoot.transform.childCount > 0)
        {
			// Deactivated first because Destroy is deferred to the end of the frame; only the
			// first message child is removed here.
			m_MessageRoot.transform.GetChild(0).gameObject.SetActive(false);
            Destroy(m_MessageRoot.transform.GetChild(0).gameObject);
        }

		if (LobbyHostAgent.Instance != null)
			LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);

        if (Event_CloseRankAward != null)
        {
            Event_CloseRankAward();
        }

        SystemMessageControl.SystemMsgHide(true);   //結算畫面隱藏系統訊息
	}
	
	// 動畫完成
    private void OnTweenAwardFinish()
	{
        gameObject.SetActive(false);
    }
}
