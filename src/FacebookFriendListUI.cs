/*
 * Runs a Facebook invite screen. It asks the game server for the names already invited, the invite
 * counts and the reward tiers, and asks the Facebook Graph API for invitable friends; once both
 * replies are in, it builds one row per friend not yet invited. Network and SDK handlers only
 * store data and raise boolean flags. Update polls those flags each frame and does the UI work:
 * building rows, animating the progress bar, applying reward button states and syncing the loading
 * circle. A confirmed invite or an expired countdown clears the grid and starts the whole fetch
 * cycle again.
 */
using UnityEngine;
using Prime31;
using System.Collections;
using System.Collections.Generic;
using System;

public class FacebookFriendListUI : CommonGridListView<FacebookListItem, FacebookFriendListUI.FacebookListData>
{
    /// <summary>
    /// Payload for one row, built per invitable friend in addFBFriendItem and handed to
    /// AppendFacebookListItem.
    /// </summary>
    public class FacebookListData
    {
        public string   m_sFriendName;      // facebook 暱稱
        public string   m_sFriendIcon;      // facebook 大頭貼網路位置
        public string   m_sFriendFBID;      // facebook ID

        public bool     m_bIsInstalled;     // 表示該 Facebook 好友有裝我們的遊戲
        /// <summary>
        /// Rows built in addFBFriendItem leave this false, so OnToInvite takes the Facebook invite
        /// branch for them.
        /// </summary>
        public bool     m_bHasPlayerData;   // 我們的遊戲是否有此 Facebook 使用者的帳號資料

        public FacebookListData()
        {
            m_sFriendName       = string.Empty;
            m_sFriendIcon       = string.Empty;
            m_sFriendFBID       = string.Empty;

            m_bIsInstalled      = false;
            m_bHasPlayerData    = false;
        }

        /// <summary>
        /// Field-by-field copy; because strings are immutable, changing the copy's fields never
        /// affects orgData. Passing null throws a NullReferenceException.
        /// </summary>
        public static FacebookListData MakeCopyOf(FacebookListData orgData)
        {
            FacebookListData newData = new FacebookListData()
            {
                m_sFriendName       = orgData.m_sFriendName,
                m_sFriendIcon       = orgData.m_sFriendIcon,
                m_sFriendFBID       = orgData.m_sFriendFBID,

                m_bIsInstalled      = orgData.m_bIsInstalled,
                m_bHasPlayerData    = orgData.m_bHasPlayerData
            };

            return newData;
        }
    }

    private static FacebookFriendListUI _instance = null;
    
    public static FacebookFriendListUI Instance
    {
        get
        {
            // The first access searches the scene and caches the result; OnDestroy clears the
            // cache, so a later access searches again.
            if (_instance == null)
            {
                // Find it
                _instance = FindObjectOfType(typeof(FacebookFriendListUI)) as FacebookFriendListUI;
            }
            return _instance;
        }
    }

    // Background.
    public GameObject m_FacebookButton;
    public GameObject m_MainUIPanel;

    // Network module.
    private NetworkConnt m_pNetwork = NetworkConnt.Instance;

    private PlayerData userData = PlayerData.Instance;

    /// <summary>
    /// Assigned in Start; Update checks it for null, but OnToInvite uses it directly.
    /// </summary>
    private LobbyHost m_lobbyHost;

    /// <summary>
    /// m_bIsDoAction is raised by ReceiveCodeEventFun and consumed in Update; m_bIsLoadingShow is
    /// the wanted loading-circle state, which Update pushes to LobbyHost whenever they differ.
    /// </summary>
    private bool m_bIsDoAction, m_bAddSuccess, m_bIsLoadingShow;

    /// <summary>
    /// m_bIsFirstBuild stays true until Update has built rows from both server and Facebook
    /// replies; DestroyGridItems sets it again to force a rebuild.
    /// </summary>
    private bool m_bIsFirstBuild, m_bIsAskFBFriend, m_bReLoginSuccess;

    private string m_sNoPlayerDataFriendListStr;

    /// <summary>
    /// Row whose friend request is pending; Update deletes it once ReceiveCodeEventFun answers,
    /// whatever the result code.
    /// </summary>
    private FacebookListItem m_iDealItem;
    /// <summary>
    /// Every row created by InitData, kept so OnSelectAllBtnClick can set NowSelect on all of them.
    /// </summary>
    private List<FacebookListItem> m_inviteListItem = new List<FacebookListItem>();

    /// <summary>
    /// Selected names and Facebook IDs. Invite sends the IDs to Facebook and, on success, the names
    /// to the server. Removal is by value, so each list drops its own first match.
    /// </summary>
    private List<string> m_inviteNameList = new List<string>();
    private List<string> m_inviteFBIDList = new List<string>();

    /// <summary>
    /// Row counter for alternating backgrounds. DestroyGridItems does not reset it, so the
    /// alternation carries across rebuilds.
    /// </summary>
    int count = 0;
    public GameObject m_SelectAllTick;
    public UILabelPlus m_SelectNumLabel;
    public UILabelPlus m_InvitedNumLabel;
    public UILabelPlus m_CountDownTimeLabel;
	public UILabelPlus m_EarnCoinNumLabel;
	
	public UIFilledSprite m_ProgressBar;
	public UIButtonEffect m_InviteButton;
	public UIButton[] m_RewardButtons;

    public GameObject[] m_RewardCoinFly;
    public GameObject[] m_RewardStamps;
    public UILabelPlus[] m_rewardNumLabels;
	public UILabelPlus[] m_inviteNumLabels;
	public UILabel m_FBRewardLabel;

    // If create one FacebookListItem this index + 1.
    int m_ListItemNumber = 0;

    // Show the max number Item for one time.
    int con_iOnceShowItemNum = 50;
    /// <summary>
    /// Decremented by one per FixedUpdate tick gated by m_CountTimer; reaching zero triggers
    /// DestroyGridItems.
    /// </summary>
    private int m_iCountDownTime;
	private bool m_bIsReceiveInviteEvent = false;
	private bool m_bIsReceiveAlreadyInviteEvent = false;
	private bool m_bIsReceiveGetRewardEvent = false;
	private bool m_bIsReceiveGetFriends = false;
	private bool m_bIsReceiveFBInviteCmd = false;
	private bool m_bIsReceiveFBInviteFail = false;
	
	/// <summary>
	/// Display names from the server's already-invited reply. AppendFacebookListItem filters by
	/// name, not by ID, and needs this array to be non-null.
	/// </summary>
	private string[] m_sAlreadyInvitedAry;
	
	/// <summary>
	/// The server's "state" integers are cast straight to this enum: 0 disabled, 1 can take, 2
	/// taken.
	/// </summary>
	private enum RewardBtnState
	{
		DISABLE = 0,
		CANTAKE,
		TAKEN
	}

	/// <summary>
	/// One slot per reward tier. The handlers index by the position in reward_list, so that list
	/// must hold at most three entries and no more than the label arrays.
	/// </summary>
	private RewardBtnState[] m_rewardBtnStates = new RewardBtnState[3];
	/// <summary>
	/// State last applied by UpdateRewardBtnState. It starts as DISABLE, so a tier already TAKEN at
	/// load shows its stamp without the coin animation.
	/// </summary>
	private RewardBtnState[] m_lastRewardBtnState = new RewardBtnState[3];
	/// <summary>
	/// Invite count from the last already-invited reply; used as the start point of the progress
	/// animation after an invite.
	/// </summary>
	private int m_iLastInvitedNum = 0;
	private int m_iLastRewardBtnPush = -1;
	
	private int m_iCurInvitedNum;
	private int m_iMaxInvitedNum;
	
	private Timer m_CountTimer = new Timer();

     /// <summary>
     /// Reply to sendAddFriendByFBID. Both branches raise m_bIsDoAction, so the pending row is
     /// deleted on success and on failure alike; only m_bAddSuccess records which it was.
     /// </summary>
     private void ReceiveCodeEventFun(NetworkConnt.ReceiveCodeArgs args, NetworkConnt.ReceiveDataArgs DataArgs)
     {
        Debug.Log("FacebookFriendListUI Lobby.ReceiveCodeEventFun " + args.m_iCode, Debug.PrintLevel.all);

       if (args.m_iCode == 0)
       {
          m_bIsDoAction = true;
          m_bAddSuccess = true;

	    	Debug.Log("args.m_iCode: " + args.m_iCode + ", args.m_sDescribe: " + args.m_sDescribe, Debug.PrintLevel.all);
       }
       else
       {
          m_bIsDoAction = true;
          m_bAddSuccess = false;

	    	Debug.Log("args.m_iCode: " + args.m_iCode + ", args.m_sDescribe: " + args.m_sDescribe, Debug.PrintLevel.all);
       }
       m_bIsLoadingShow = false;
       Debug.Log("FacebookFriendListUI Lobby.ReceiveCodeEventFun - end", Debug.PrintLevel.all);
    }

	/// <summary>
	/// Reply to sendFACEBOOK_INVITE_NAME. On a nonzero code no field or flag changes.
	/// </summary>
	private void ReceiveFBInviteNameEventFun(object sender, EventArgs e)
	{
		NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;

		Debug.Log("FacebookFriendListUI ReceiveFBInviteNameEventFun " + args.m_iCode, Debug.PrintLevel.all);

		if (args.m_iCode == 0)
		{
			// Example: after_already_send_amount 7 with a max of 20 shows "7 / 20".
			m_iCurInvitedNum = Convert.ToInt32(args.m_Data["after_already_send_amount"]);
			m_InvitedNumLabel.text = m_iCurInvitedNum.ToString() + " / " + m_iMaxInvitedNum.ToString();
			
			IList rewardList = (IList)args.m_Data["after_reward_list"];
			
			int i = 0, sum = 0;
			// Each entry holds count, coin and state for one tier. The coins of all tiers are
			// summed, so 1000, 3000 and 5000 show "9,000" under the N0 format of the current
			// culture.
			foreach (IDictionary rewardCountData in rewardList)
			{
				m_inviteNumLabels[i].text = string.Format(MultLang.GetText(Txt.FB_FRIEND_INVITED), System.Convert.ToString(rewardCountData["count"]));
				m_rewardNumLabels[i].text = string.Format("{0:N0}", (System.Convert.ToInt32(rewardCountData["coin"])));
				// A value outside 0 to 2 gives an enum value that UpdateRewardBtnState's switch
				// skips, though it is still recorded as the last state.
				m_rewardBtnStates[i] = (RewardBtnState)System.Convert.ToInt16(rewardCountData["state"]);
				
				sum += (System.Convert.ToInt32(rewardCountData["coin"]));
				i++;
			}			
			
			m_EarnCoinNumLabel.text = sum.ToString("N0");

			// Update reacts by animating the bar from m_iLastInvitedNum to the new count and
			// rebuilding the list.
			m_bIsReceiveInviteEvent = true;
		}
	}

	/// <summary>
	/// Reply to sendGET_FACEBOOK_ALREADY_INVITOR_NAME, which Start and DestroyGridItems send. It
	/// loads the countdown, the counts, the invited names and the reward tiers.
	/// </summary>
	private void ReceiveFBAlreadyInviteNameEventFun(object sender, EventArgs e)
	{
		IList strList = null;
		IList rewardList = null;
		
		NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
		
		Debug.Log("FacebookFriendListUI ReceiveFBAlreadyInviteNameEventFun " + args.m_iCode, Debug.PrintLevel.all);
		
		if (args.m_iCode == 0)
		{
			m_iCountDownTime = Convert.ToInt32(args.m_Data["countdown_time"]);
			m_CountDownTimeLabel.text = BaseFunc.getTimeString_day(m_iCountDownTime);
			
			m_iCurInvitedNum = Convert.ToInt32(args.m_Data["already_send_amount"]);
			// Saved as the baseline that the next invite's progress animation starts from.
			m_iLastInvitedNum = m_iCurInvitedNum;
			m_iMaxInvitedNum = Convert.ToInt32(args.m_Data["max_send_amount"]);
			m_InvitedNumLabel.text = m_iCurInvitedNum.ToString() + " / " + m_iMaxInvitedNum.ToString();
			
			strList = ((IList)args.m_Data["facebook_name"]);
			m_sAlreadyInvitedAry = new string[strList.Count];
			
			int i = 0;
			foreach (string strData in strList)
			{
				m_sAlreadyInvitedAry[i] = strData;
				i++;
			}
			
			rewardList = ((IList)args.m_Data["reward_list"]);
			i = 0;
            int sum = 0;
			foreach (IDictionary rewardCountData in rewardList)
			{
                m_inviteNumLabels[i].text = string.Format(MultLang.GetText(Txt.FB_FRIEND_INVITED), System.Convert.ToString(rewardCountData["count"]));
				m_rewardNumLabels[i].text = string.Format("{0:N0}", (System.Convert.ToInt32(rewardCountData["coin"])));
				m_rewardBtnStates[i] = (RewardBtnState)System.Convert.ToInt16(rewardCountData["state"]);

                sum += (System.Convert.ToInt32(rewardCountData["coin"]));
				i++;
			}
            m_EarnCoinNumLabel.text = sum.ToString("N0");

			// Update builds rows only when this and m_bIsReceiveGetFriends are both true.
			m_bIsReceiveAlreadyInviteEvent = true;
		}
	}

	/// <summary>
	/// Reply to sendGET_INVITE_REWARD. It credits get_amount to the player's money and reloads the
	/// tiers; Update then applies the new states, and a tier moving from CANTAKE to TAKEN plays the
	/// coin animation.
	/// </summary>
	private void ReceiveFBGetRewardEventFun(object sender, EventArgs e)
	{
		IList rewardList = null;
		
		NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
		
		Debug.Log("FacebookFriendListUI ReceiveFBGetRewardEventFun " + args.m_iCode, Debug.PrintLevel.all);
		
		if (args.m_iCode == 0)
		{
			userData.m_dMoneyNum += Convert.ToInt64(args.m_Data["get_amount"]);

			rewardList = ((IList)args.m_Data["reward_list"]);

			int i = 0;
            int sum = 0;
			foreach (IDictionary rewardCountData in rewardList)
			{
				m_inviteNumLabels[i].text = string.Format(MultLang.GetText(Txt.FB_FRIEND_INVITED), System.Convert.ToString(rewardCountData["count"]));
				m_rewardNumLabels[i].text = string.Format("{0:N0}", (System.Convert.ToInt32(rewardCountData["coin"])));
				m_rewardBtnStates[i] = (RewardBtnState)System.Convert.ToInt16(rewardCountData["state"]);

                sum += (System.Convert.ToInt32(rewardCountData["coin"]));
				i++;
			}
            m_EarnCoinNumLabel.text = sum.ToString("N0");

			m_bIsReceiveGetRewardEvent = true;
		}
	}
	
    /// <summary>
    /// Raises the same flags as the success path of OnGetFBSendInviteCallback.
    /// </summary>
    private void ReceiveFBSendInviteCompleteFun(string url)
    {
        Debug.LogError("[ReceiveFBSendInviteCmd] url = " + url);

        m_bIsReceiveFBInviteCmd = true;
        m_bIsReceiveFBInviteFail = false;
    }

    /// <summary>
    /// Counts as a failed send: Update hides the loading circle and sends nothing to the server.
    /// </summary>
    private void ReceiveFBSendInviteFailFun(P31Error error)
    {
        Debug.LogError("[ReceiveFBSendInviteCmd]: failed " + error);

        m_bIsReceiveFBInviteCmd = true;
        m_bIsReceiveFBInviteFail = true;
    }

    /// <summary>
    /// Result of SocialFriend's invite dialog. A cancelled dialog is treated as a failure, so the
    /// names are not reported to the server.
    /// </summary>
    private void OnGetFBSendInviteCallback(bool _isCancelled)
    {
        if (!_isCancelled)
        {
            m_bIsReceiveFBInviteCmd = true;
            m_bIsReceiveFBInviteFail = false;
        }
        else
        {
            m_bIsReceiveFBInviteCmd = true;
            m_bIsReceiveFBInviteFail = true;
        }
    }

	/// <summary>
	/// Maps a tier state onto its stamp and button. A CANTAKE tier requests its reward at once, so
	/// every CANTAKE tier applied in one loop sends its own request.
	/// </summary>
	private void UpdateRewardBtnState(int _index, RewardBtnState _state)
	{
		switch (_state)
		{
		case RewardBtnState.DISABLE:
			m_RewardStamps[_index].SetActive(false);
			BaseFunc.SetButtonEnble(m_RewardButtons[_index], false, 0.15f);
			m_RewardButtons[_index].isEnabled = false;
			break;
		case RewardBtnState.CANTAKE:
			m_RewardStamps[_index].SetActive(false);
			BaseFunc.SetButtonEnble(m_RewardButtons[_index], true, 0.15f);
			m_RewardButtons[_index].isEnabled = true;
            // 自動領取獎勵
            AutoTakeReward(_index);
			break;
		case RewardBtnState.TAKEN:
			// Only the transition from CANTAKE to TAKEN animates coins; a tier loaded as TAKEN
			// does not.
			if (m_lastRewardBtnState[_index] == RewardBtnState.CANTAKE)
			{
                StartCoroutine(UpdateMoneyWithAnim(_index));
			}
			BaseFunc.SetButtonEnble(m_RewardButtons[_index], true, 0.15f);
			m_RewardStamps[_index].SetActive(true);
			m_RewardButtons[_index].isEnabled = false;
			break;
		}

		// Recording the state here is what makes the transition check above work on the next call.
		m_lastRewardBtnState[_index] = _state;
	}

    // 自動領取獎勵
    private void AutoTakeReward(int index)
    {
        m_iLastRewardBtnPush = index;
        m_bIsReceiveGetRewardEvent = false;
        m_bIsLoadingShow = true;

        NetworkConnt.Instance.sendGET_INVITE_REWARD(index);
    }
	
	/// <summary>
	/// Linear fill over 0.8 seconds. Example: from 0.25 to 0.5 the rate is 0.3125 per second, so at
	/// 0.4 seconds the fill is 0.375.
	/// </summary>
	private IEnumerator UpdateProgressBar(float fStart, float fEnd)
	{
		float fTotalDiff = 0.8f; 
		float fPerDiff = 0;
		float fTime = 0;
		
		Timer timerForDiff = new Timer();
		timerForDiff.Reset();
		
		fPerDiff = (fEnd - fStart)/fTotalDiff;
		while ( fTime <= fTotalDiff)
		{
			fTime = timerForDiff.GetTime();
			m_ProgressBar.fillAmount = fStart + fTime * fPerDiff;
			yield return null;
		}
	}
	
	/// <summary>
	/// Counts down one unit with a floor of zero. At zero DestroyGridItems refetches, and the
	/// server reply sets a new countdown; FixedUpdate stops calling this while the value is zero.
	/// </summary>
	private void UpdateCountDownTime()
	{	
		if (m_iCountDownTime - 1 < 0)
		{
			m_iCountDownTime = 0;
		}
		else
		{
			m_iCountDownTime--;
		}
		
		if ( m_iCountDownTime > 0 )
		{
			m_CountDownTimeLabel.text = BaseFunc.getTimeString_day( m_iCountDownTime );
		}
		else if (m_iCountDownTime <= 0)
		{
			DestroyGridItems();
		}
	}
	
	/// <summary>
	/// Does nothing when not logged in to Facebook, leaving m_bIsReceiveGetFriends as it was.
	/// Otherwise it clears the flag and asks the Graph API for id, name and picture of up to 1000
	/// invitable friends.
	/// </summary>
	public void getFBInvitableFriends()
	{
        if (!userData.m_bIsFBLogin)
            return;

		m_bIsReceiveGetFriends = false;
		
	 	Debug.Log("Facebook getFriendsFB", Debug.PrintLevel.all);

		// StopCoroutine by name stops only coroutines started with that string on this behaviour.
		StopCoroutine("DownloadFriendPic");
		
		Dictionary<string, string> _args = new Dictionary<string, string> ();
		_args.Add ("fields", "id,name,picture");
		_args.Add ("limit", "1000");

		Facebook.Unity.FB.API ("me/invitable_friends", Facebook.Unity.HttpMethod.GET , GetInvitableFriendsCallback, _args);
	}
	
	/// <summary>
	/// The flag is raised before parsing, so a parse error still counts as a reply; whatever was
	/// added before the exception stays in the list.
	/// </summary>
	private void GetInvitableFriendsCallback(Facebook.Unity.IResult result)
	{
		Debug.Log("GetInvitableFriendsCallback", Debug.PrintLevel.all);

		m_bIsReceiveGetFriends = true;
		userData.m_InvFBFriendsList.Clear();
				
		try
        {
			JSON jsnobj = new JSON() { serialized = result.RawResult };
			JSON[] _DataArray = jsnobj.ToArray<JSON>("data");
			
			for(int i = 0; i<_DataArray.Length; i++)
			{
				SocialData user = new SocialData();
				user.m_sSocialID = _DataArray[i].ToString("id");
				user.m_sName = _DataArray[i].ToString("name");
				JSON picture = _DataArray[i].ToJSON("picture");
				// The picture URL sits under picture.data.url in each returned entry.
				JSON picture_data = picture.ToJSON ("data");
				user.m_sFBPicURL = picture_data.ToString("url");

				Debug.Log("GetInvitableFriendsCallback: [id]: " + user.m_sSocialID + ", [name]: " + user.m_sName + ", [picURL]: " + user.m_sFBPicURL, Debug.PrintLevel.all);
				userData.m_InvFBFriendsList.Add(user);
			}
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        // Shuffling combined with the 50-row cap shows a different subset of a large friend list
        // on each build.
        if (userData.m_InvFBFriendsList.Count > 0)
            ShuffleList(userData.m_InvFBFriendsList);

		Debug.Log("GetInvitableFriendsCallback -end", Debug.PrintLevel.all);
	}

    /// <summary>
    /// In-place Fisher-Yates shuffle. Example with 3 items: at n=2 it swaps slot 2 with a random
    /// slot 0 to 2, then at n=1 it swaps slot 1 with slot 0 or 1.
    /// </summary>
    private void ShuffleList<T>(System.Collections.Generic.List<T> inputList)
    {
        System.Random r = new System.Random();

        int n = inputList.Count;
        while (n > 1)
        {
            n--;
            int k = r.Next(n + 1);

            T tempValue = inputList[k];
            inputList[k] = inputList[n];
            inputList[n] = tempValue;
        }
    }

    // 玩家於 Friend 頁面點選邀請按鈕
    public void OnToInvite(FacebookListItem listItem)
    {
        MainGameAudioManager.Instance.PlayDoUISound(true);

        m_iDealItem = listItem;

        FacebookListData facebookListData = listItem.m_Data;

        Debug.Log("To invite " + facebookListData.m_sFriendName, Debug.PrintLevel.all);

        if (facebookListData.m_bHasPlayerData)
        {
            m_pNetwork.sendAddFriendByFBID(facebookListData.m_sFriendFBID);

            m_bIsLoadingShow = true;

            // The circle is shown directly and m_bIsLoadingShow matches it, so Update does not
            // toggle it back.
            m_lobbyHost.ShowLoadingCircle(true, 70);
        }
        else
        {
            SocialFriend.Instance.inviteFriend(facebookListData.m_sFriendFBID, m_sNoPlayerDataFriendListStr);
        }
    }

    /// <summary>
    /// Grid hook: it takes the row component from the new object, alternates its background with
    /// count % 2, and records it for select-all. It returns null when the object has no
    /// FacebookListItem.
    /// </summary>
    protected override FacebookListItem InitData(GameObject newObj, FacebookListData data)
    {
        FacebookListItem newFacebookListItem = newObj.GetComponent<FacebookListItem>();

        if (newFacebookListItem != null)
        {
            newFacebookListItem.m_LabSpriteChange.ChangeSprite(count % 2);
            newFacebookListItem.Init(data, count);
            m_inviteListItem.Add(newFacebookListItem);
            count++;

            // Resets the scroll position after each added row.
            InitDragPanel();

            return newFacebookListItem;
        }
        else
        {
            return null;
        }
    }

    public void DeleteItem(FacebookListItem item)
    {
        RemoveListItem(item);
    }

    // 創建 FacebookListItem 給外界使用
    public FacebookListItem AppendFacebookListItem(FacebookListData data)
    {
        // prohibited over the max but add
        if (m_ListItemNumber >= con_iOnceShowItemNum)
            return null;

        for (int i = 0; i < m_sAlreadyInvitedAry.Length; ++i)
        {
            if (m_sAlreadyInvitedAry[i] == data.m_sFriendName)
            {
                return null;
            }
        }

        // Each accepted friend enters the selection lists as soon as its row is created.
        m_inviteNameList.Add(data.m_sFriendName);
        m_inviteFBIDList.Add(data.m_sFriendFBID);

        // The pre-increment gives rows 1-based numbers.
        return AppendListItem(data, ++m_ListItemNumber);
    }

    /// <summary>
    /// Removes the first match in each list independently; the loop only builds a log of the
    /// remaining names.
    /// </summary>
    public void RemoveInviteNameList(string removeStr, string fbID)
    {
        m_inviteNameList.Remove(removeStr);
        m_inviteFBIDList.Remove(fbID);

        string test = string.Empty;
        for (int i = 0; i < m_inviteNameList.Count; i++)
        {
            test += " " + m_inviteNameList[i];
        }
        Debug.LogError(test);
    }

    /// <summary>
    /// No duplicate check is made, so adding the same friend twice sends it twice.
    /// </summary>
    public void AddInviteNameList(string addStr, string fbID)
    {
        m_inviteNameList.Add(addStr);
        m_inviteFBIDList.Add(fbID);

        string test = string.Empty;
        for (int i = 0; i < m_inviteNameList.Count; i++)
        {
            test += " " + m_inviteNameList[i];
        }
        Debug.LogError(test);
    }

    public void ActiveSelectAllTick(bool active)
    {
        m_SelectAllTick.SetActive(active);
    }

    void Awake()
    {
        m_ListItemNumber = 0;
    }

    // Test
    void test()
    {
        // Create items.
        for (int i = 0; i < 100; i++)
        {
            // Test AppendFacebookListItem()
            AppendFacebookListItem(new FacebookListData()
            {
                m_sFriendName = "Zombie " + i.ToString(),
            });

        }
    }

    /// <summary>
    /// Update sees this flag and reloads the lobby scene.
    /// </summary>
    void ReceiveLogin(object sender, System.EventArgs e)
    {
        Debug.Log("ToolPanelUI ReceiveLogin", Debug.PrintLevel.all);
        m_bReLoginSuccess = true;
    }

    /// <summary>
    /// Hides the invite button, then sends both fetches. The first build stays pending, with
    /// loading shown, until Update sees both replies.
    /// </summary>
    void Start()
    {
        // Set show number.
        SetShowItemNum(con_iOnceShowItemNum);

        // 預先隱藏按鈕
        m_InviteButton.SetButtonEnble(false, 0.15f);

        NetworkConnt.Instance.sendGET_FACEBOOK_ALREADY_INVITOR_NAME();
        getFBInvitableFriends();
        
        m_bIsFirstBuild = true;

        m_bIsLoadingShow = true;

        m_lobbyHost = LobbyHost.Instance;
        
        SetMaskPanel();
	
	    LobbyFriendUIMgr.bReActionFinish = true;
        
        if (m_FBRewardLabel != null)
        {
            m_FBRewardLabel.text = ArgsCtrl.Instance.m_dFBReward.ToString("N0");
        }
    }

    private void SetMaskPanel()
    {
        if (m_MaskPanel == null)
        {
            Debug.LogError("Mask Panel is Null");
            return;
        }

        // NGUI clip range as centre x, centre y, width and height: 930 by 630 at y -80 on pad
        // scale, 930 by 570 at y -40 otherwise.
        if (BaseFunc.IsPadScale)
        {
            m_MaskPanel.clipRange = new Vector4(1, -80.0f, 930.0f, 630.0f);
        }
        else
        {
            m_MaskPanel.clipRange = new Vector4(1, -40.0f, 930.0f, 570.0f);
        }
    }
	
	void FixedUpdate()
	{
		// Ticks only while time remains, so an expired countdown triggers one rebuild until the
		// server sends a new value.
		if (m_iCountDownTime > 0 && m_CountTimer.IsAbove(1.001f, true))
		{
			UpdateCountDownTime();
		}
	}

    // Update is called once per frame
    void Update()
    {
        if (m_SelectNumLabel != null)
        {
            // The label text doubles as the last shown count, so the button is toggled only when
            // the selection size changes.
            if (m_SelectNumLabel.text != m_inviteNameList.Count.ToString())
            {
                if (m_inviteNameList.Count <= 0 && m_InviteButton != null)
                {
                    m_InviteButton.SetButtonEnble(false, 0.15f);
                }
                else if (m_inviteNameList.Count > 0 && m_InviteButton != null)
                {
                    m_InviteButton.SetButtonEnble(true, 0.15f);
                }

                m_SelectNumLabel.text = m_inviteNameList.Count.ToString();
            }
        }

        // The circle is pushed only on a mismatch, so callers simply set m_bIsLoadingShow.
        if (m_lobbyHost != null && m_bIsLoadingShow != m_lobbyHost.getIsLoadingCircleShow())
        {
            Debug.Log("m_bIsLoadingShow: " + m_bIsLoadingShow, Debug.PrintLevel.all);
            m_lobbyHost.ShowLoadingCircle(m_bIsLoadingShow, 70);
        }

        if (m_bReLoginSuccess)
        {
            m_bReLoginSuccess = false;

            //直接進遊戲
            GameManager.Instance.LoadPassSceneToLobby();
        }

        if (m_bIsFirstBuild)
        {
            // When not logged in, the first build ends at once, and the list stays empty until a
            // login reloads the lobby.
            if (userData.m_bIsFBLogin)
            {
                SetFacebookButton(false);

                if (m_bIsReceiveAlreadyInviteEvent && m_bIsReceiveGetFriends)
                {
                    Debug.Log("IsReceiveAlreadyInviteEvent", Debug.PrintLevel.all);
                    addFBFriendItem();
                    m_bIsAskFBFriend = false;

                    if (m_DragPanel != null)
                    {
                        m_DragPanel.ResetPosition();
                    }

                    for (int i = 0; i < m_rewardBtnStates.Length; i++)
                    {
                        UpdateRewardBtnState(i, m_rewardBtnStates[i]);
                    }
					
			        // If m_iMaxInvitedNum is 0, the float division gives NaN or infinity rather
			        // than throwing.
			        StartCoroutine(UpdateProgressBar(0, (float)m_iCurInvitedNum / (float)m_iMaxInvitedNum));
			
                    m_bIsReceiveAlreadyInviteEvent = false;
                    m_bIsFirstBuild = false;
                    m_bIsLoadingShow = false;
                }
            }
            else
            {
                m_bIsFirstBuild = false;
                m_bIsLoadingShow = false;
            }
        }
		
		// A failed or cancelled send only clears loading. A successful send reports the selected
		// names to the server, whose reply arrives in ReceiveFBInviteNameEventFun.
		if (m_bIsReceiveFBInviteCmd)
		{
			m_bIsReceiveFBInviteCmd = false;
			
            // fail or not
            if (m_bIsReceiveFBInviteFail)
            {
                m_bIsLoadingShow = false;
                m_bIsReceiveFBInviteFail = false;
            }
            else
            {
                // 成功發送訊息後，才取 server 獎勵
                NetworkConnt.Instance.sendFACEBOOK_INVITE_NAME(m_inviteNameList);
            }
		}
		
		if (m_bIsReceiveInviteEvent)
		{
			// Animates from the count before the invite to the new count, then rebuilds the list
			// so the invited names drop out.
			StartCoroutine( UpdateProgressBar((float)m_iLastInvitedNum/(float)m_iMaxInvitedNum, (float)m_iCurInvitedNum/(float)m_iMaxInvitedNum) );
            DestroyGridItems();

			m_bIsReceiveInviteEvent = false;
		}

		// Reapplies every tier, which plays the coin animation for a tier turned TAKEN and
		// requests any tier that is still CANTAKE.
		if (m_bIsReceiveGetRewardEvent)
		{
			for (int i = 0; i < m_rewardBtnStates.Length; i++)
			{
				UpdateRewardBtnState(i, m_rewardBtnStates[i]);
			}
			
			m_bIsReceiveGetRewardEvent = false;
			m_bIsLoadingShow = false;
		}

        if (m_bIsDoAction)
        {
            m_bIsDoAction = false;
            DeleteItem(m_iDealItem);
            m_bIsLoadingShow = false;
        }
    }

    IEnumerator UpdateMoneyWithAnim(int index)
    {
        if (index >= 0)
        {
            // Turning the object off and then on restarts its effect even if it was already
            // active.
            m_RewardCoinFly[index].SetActiveRecursively(false);
            m_RewardCoinFly[index].SetActiveRecursively(true);
        }

        // The money bar is refreshed two seconds later, after the coins have flown.
        yield return new WaitForSeconds(2.0f);

        if (BarManager.Instance != null)
        {
            BarManager.Instance.UpdateMoneyNumbers(true);
        }
    }

    /// <summary>
    /// Springs the scroll view back to its origin, removes every row and clears the selection, then
    /// refetches. m_bIsFirstBuild makes Update rebuild once both replies arrive.
    /// </summary>
    private void DestroyGridItems()
    {
        m_bIsLoadingShow = true;

        m_ItemPlace.GetComponentInParent<UIScrollView>().gameObject.GetComponent<SpringPanel>().strength = 1000;
        m_ItemPlace.GetComponentInParent<UIScrollView>().gameObject.GetComponent<SpringPanel>().target = Vector3.zero;
        m_ItemPlace.GetComponentInParent<UIScrollView>().gameObject.GetComponent<SpringPanel>().enabled = true;

        RemoveAllListItems();

        // Runs while the old rows still exist, so select-all turns its tick on and marks those
        // rows selected before they are cleared.
        if (!m_SelectAllTick.activeSelf)
        {
            OnSelectAllBtnClick();
        }
        m_inviteNameList.Clear();
        m_inviteFBIDList.Clear();
        m_inviteListItem.Clear();
        m_ListItemNumber = 0;

        m_bIsReceiveAlreadyInviteEvent = false;
        m_bIsFirstBuild = true;

        NetworkConnt.Instance.sendGET_FACEBOOK_ALREADY_INVITOR_NAME();
        getFBInvitableFriends();
    }

    private void InitDragPanel()
    {
        m_ItemPlace.transform.parent.transform.localPosition = Vector3.zero;

        if (m_ItemPlace.GetComponentInParent<UIScrollView>())
        {
            m_ItemPlace.GetComponentInParent<UIScrollView>().ResetPosition();
        }
    }

    /// <summary>
    /// Rebuilds rows from the shuffled invitable friends; AppendFacebookListItem applies the cap
    /// and the already-invited filter.
    /// </summary>
    private void addFBFriendItem()
    {
        Debug.Log("addFBFriendItem()", Debug.PrintLevel.all);
            
        m_sNoPlayerDataFriendListStr = string.Empty;

        foreach (SocialData user in userData.m_InvFBFriendsList)
        {
            Debug.Log("add FacebookListItem " + user.m_sName + ", " + user.m_sSocialID, Debug.PrintLevel.all);
            FacebookListData temp = new FacebookListData();
            temp.m_sFriendName = user.m_sName;
            temp.m_sFriendIcon = user.m_sFBPicURL;
            temp.m_sFriendFBID = user.m_sSocialID;

            AppendFacebookListItem(temp);
        }
    }

    private void OnFacebookButtonClick()
    {
        MainGameAudioManager.Instance.PlayDoUISound(true);

        // A successful login raises ReceiveLogin, and Update then reloads the lobby.
        m_bIsLoadingShow = true;

        if (SocialFriend.Instance != null)
            SocialFriend.Instance.LoginFB(false);

    }

    /// <summary>
    /// The Facebook login button and the main panel are shown one at a time.
    /// </summary>
    private void SetFacebookButton(bool active)
    {
        if (m_FacebookButton != null)
            m_FacebookButton.SetActiveRecursively(active);
        if (m_MainUIPanel != null)
            m_MainUIPanel.SetActive(!active);
    }

    /// <summary>
    /// Toggles the tick and sets NowSelect on every recorded row to match.
    /// </summary>
    private void OnSelectAllBtnClick()
    {
        if (m_SelectAllTick.activeSelf)
        {
            for (int i = 0; i < m_inviteListItem.Count; i++)
            {
                m_inviteListItem[i].NowSelect = false;
            }
            m_SelectAllTick.SetActive(false);
        }
        else
        {
            for (int i = 0; i < m_inviteListItem.Count; i++)
            {
                m_inviteListItem[i].NowSelect = true;
            }
            m_SelectAllTick.SetActive(true);
        }
    }

    /// <summary>
    /// Sends every selected Facebook ID; the dialog result comes back through
    /// OnGetFBSendInviteCallback.
    /// </summary>
    private void OnInviteBtnClick()
    {
        MainGameAudioManager.Instance.PlayDoUISound(true);
        m_bIsReceiveInviteEvent = false;
		m_bIsReceiveFBInviteCmd = false;
        m_bIsLoadingShow = true;
        SocialFriend.Instance.inviteFriend(m_inviteFBIDList);
    }

    ///////// For button scripts /////////
	
    private void OnRewardBtn1Click()
    {
        // Tier indices 0, 1 and 2 follow the button order; the reply is handled in
        // ReceiveFBGetRewardEventFun.
        m_iLastRewardBtnPush = 0;
        m_bIsReceiveGetRewardEvent = false;
        m_bIsLoadingShow = true;

        NetworkConnt.Instance.sendGET_INVITE_REWARD(0);
    }
	
    private void OnRewardBtn2Click()
    {
        m_iLastRewardBtnPush = 1;
        m_bIsReceiveGetRewardEvent = false;
        m_bIsLoadingShow = true;

        NetworkConnt.Instance.sendGET_INVITE_REWARD(1);
    }
    
    private void OnRewardBtn3Click()
    {
        m_iLastRewardBtnPush = 2;
        m_bIsReceiveGetRewardEvent = false;
        m_bIsLoadingShow = true;

        NetworkConnt.Instance.sendGET_INVITE_REWARD(2);
    }
    /////////////////////////////////////////

    void OnDestroy()
    {
        // Removes the rows and clears the static instance only when it points at this object.
        RemoveAllListItems();
        m_ManagedItemsList = null;

        if (_instance == this)
        {
            _instance = null;
        }
    }

    void OnEnable()
    {
        // Handlers are attached here and detached in OnDisable, so replies arriving while the
        // screen is disabled are not seen.
        NetworkConnt.Instance.ReceiveInviteFriendCodeEvent += new NetworkConnt.ConnectEventHandler(ReceiveCodeEventFun);
        NetworkConnt.Instance.ReceiveLoginEvent += new System.EventHandler(this.ReceiveLogin);
		NetworkConnt.Instance.ReceiveFBInvitedName += new System.EventHandler(this.ReceiveFBInviteNameEventFun);
		NetworkConnt.Instance.ReceiveFBAlreadyInvitedName += new System.EventHandler(this.ReceiveFBAlreadyInviteNameEventFun);
		NetworkConnt.Instance.ReceiveFBInviteReward += new System.EventHandler(this.ReceiveFBGetRewardEventFun);
        SocialFriend.Instance.OnGetFacebookSendInviteCallBack += OnGetFBSendInviteCallback;
    }

    void OnDisable()
    {
        NetworkConnt.Instance.ReceiveInviteFriendCodeEvent -= new NetworkConnt.ConnectEventHandler(ReceiveCodeEventFun);
        NetworkConnt.Instance.ReceiveLoginEvent -= new System.EventHandler(this.ReceiveLogin);
		NetworkConnt.Instance.ReceiveFBInvitedName -= new System.EventHandler(this.ReceiveFBInviteNameEventFun);
		NetworkConnt.Instance.ReceiveFBAlreadyInvitedName -= new System.EventHandler(this.ReceiveFBAlreadyInviteNameEventFun);
		NetworkConnt.Instance.ReceiveFBInviteReward -= new System.EventHandler(this.ReceiveFBGetRewardEventFun);
        SocialFriend.Instance.OnGetFacebookSendInviteCallBack -= OnGetFBSendInviteCallback;
    }
}
