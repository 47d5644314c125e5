/*
 * Shows the rewards from a purchase and animates the VIP point counter and bar. A caller hands
 * over the server payload through SetUpData. Init reads that payload on the first Update and fills
 * in the reward rows and the VIP labels. It then starts a bar fill whose end calls
 * FinishNormalVpAdd by name. After a level-up, SetNextLevelVpAdd shows a level-up message, updates
 * the labels and runs a second fill. Either path ends in ObtainFinished, which enables the Close
 * and OK buttons that Start disabled. Close credits the top bar, raises VpOptianFinished and may
 * open a pending rotary wheel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VpObtainedMsg : MonoBehaviour
{
    /// <summary>
    /// Raised from Close, with this object as sender and null event args.
    /// </summary>
    public static event System.EventHandler VpOptianFinished;

    public GameObject m_CoinSign;
	public GameObject m_GemSign;
	public GameObject m_PKTicketSign;
	
    public UILabel m_LabelCoins;
	public UILabel m_LabelTickets;
	public UILabel m_LabelPKTickets;
    public UILabel m_LabelGetVpPoints;
    public UILabel m_LabelCountVp;
    public UILabel m_LabelVpInfo;

    public NumberAnimation m_VpCountAni;

    public VIPInfoMono m_PreVPInfo;
    public VIPInfoMono m_NextVPInfo;

    public UISprite m_SpVpPointBar;

    public GameObject m_CloseBtn;
    public GameObject m_OkBtn;
    
	/// <summary>
	/// Payload that Init reads on the first Update, so SetUpData has to fill it before that frame.
	/// </summary>
	public IDictionary m_DataDic;
    public VIPInfo m_vipInfo;
    public bool Test = false;
    
    #region private

    private bool m_bVipUp;
    private double m_dAddCoin;
    private int m_iAddTicket;
	private int m_iAddPKTicket;
    /// <summary>
    /// The maximum for the current level; a value of -1 is replaced by the level minimum wherever
    /// the bar range is computed.
    /// </summary>
    private double m_dthisLvVipMaxPoint;
    private double m_dthisLvVipMiniPoint;
    private double m_dUserBeforeVp;
    private int m_iUserNowVipType;
    private double m_dUserNowVp;
    
    private bool m_bInit = false;

    #endregion
    
    /// <summary>
    /// The Close and OK buttons stay disabled until ObtainFinished runs, which happens when the bar
    /// animation ends or when no panel can be found for the level-up message.
    /// </summary>
    void Start()
    {
        m_bInit = false;

        if (Test)
		{
            SetUpData(CreateTestData());
            m_bInit = true;
        }

        BaseFunc.SetButtonEnble(m_CloseBtn.GetComponent<UIButton>(), false, 0.15f);
        BaseFunc.SetButtonEnble(m_OkBtn.GetComponent<UIButton>(), false, 0.15f);

    }

	IDictionary CreateTestData()
	{
		return new Dictionary <string,object> { 
            { "coin", 100 }, 
			{ "ticket", 100 }, 
			{ "user_ori_vip_type", 1 }, 
			{ "user_ori_vip_point", 100 }, 
			{ "pre_vip_type_point", 0 }, 
			{ "user_current_vip_type", 3 }, 
			{ "user_current_vip_point", 500 }, 
			{ "nextlevel_vip_type", 2 }, 
			{ "nextlevel_vip_type_point", 500 }, 
			{ "nextlevel2_vip_type", 3 }, 
			{ "nextlevel2_vip_type_point", 1000 }
		};
	}// end of CreateTestData()

    private void ParseVipData(IDictionary dataDic)
    {
        m_DataDic = new Dictionary<string, object>();
        m_DataDic.Add("extra_coin", dataDic["extra_coin"]);
        m_DataDic.Add("extra_ticket", dataDic["extra_ticket"]);
        m_DataDic.Add("extra_pkticket", dataDic["extra_pkticket"]);

        m_DataDic.Add("vip_levelup", dataDic.Contains("vip_levelup"));

        IDictionary userStatusDic = dataDic["newest_user_status"] as IDictionary;
        IDictionary userVipDic = userStatusDic["vip"] as IDictionary;
        m_DataDic.Add("user_vip_type", userVipDic["vip_type"]);
        m_DataDic.Add("user_vip_point", userVipDic["vip_point"]);

        IDictionary vipDic = dataDic["vip"] as IDictionary;
        IDictionary vpInfoDic = vipDic["vp_info"] as IDictionary;
        m_DataDic.Add("this_level_min_vip_point", vpInfoDic["this_level_min_vip_point"]);
        m_DataDic.Add("last_level_min_vip_point", vpInfoDic["last_level_min_vip_point"]);
        m_DataDic.Add("this_level_max_vip_point", vpInfoDic["this_level_max_vip_point"]);
        m_DataDic.Add("vip_point_before", vpInfoDic["vip_point_before"]);
    }

    /// <summary>
    /// Only stores the references; Init reads the values later, on the first Update.
    /// </summary>
    public void SetUpData(IDictionary dataDic, VIPInfo vipInfo = null)
    {
        m_DataDic = dataDic;
        m_vipInfo = vipInfo;
    }

    /// <summary>
    /// Reads extra_coin, extra_ticket, extra_pkticket, vip and newest_user_status from the payload.
    /// The two nested dictionaries are cast with as, so if either is missing the next read
    /// dereferences null.
    /// </summary>
    private void Init(IDictionary dataDic)
    {
        #region extra
        m_dAddCoin = System.Convert.ToDouble(dataDic["extra_coin"]);
        m_iAddTicket = System.Convert.ToInt32(dataDic["extra_ticket"]);
		m_iAddPKTicket = System.Convert.ToInt32(dataDic["extra_pkticket"]);
        
        if (m_dAddCoin == 0)
		{
			m_CoinSign.transform.parent.gameObject.SetActive( false );
		}
		else
		{
            // The N0 format prints group separators and no decimals in the current culture, so
            // 12345 prints as 12,345.
            m_LabelCoins.text = m_dAddCoin.ToString("N0");
			
			// reset position, only coin
			if (m_iAddTicket == 0)
			{
				Vector3 vecOri = m_CoinSign.transform.parent.localPosition;
				Vector3 vecGem = m_GemSign.transform.parent.localPosition;
				
				// When only coins are given, the coin row moves to the vertical midpoint between
				// its own row and the hidden gem row; for example, coin y 20 and gem y -20 give y
				// 0.
				m_CoinSign.transform.parent.localPosition = new Vector3(vecOri.x, (vecOri.y + vecGem.y) / 2, vecOri.z);
			}
		}

        if (m_iAddTicket == 0)
		{
			m_GemSign.transform.parent.gameObject.SetActive( false );
		}
		else
		{
            m_LabelTickets.text = m_iAddTicket.ToString("N0");
			
			// reset position, only ticket
			if (m_dAddCoin == 0)
			{
				Vector3 vecOri = m_GemSign.transform.parent.localPosition;
				Vector3 vecCoil = m_CoinSign.transform.parent.localPosition;
				
				// When only tickets are given, the gem row moves the same way, to the midpoint
				// between its row and the hidden coin row.
				m_GemSign.transform.parent.localPosition = new Vector3(vecOri.x, (vecOri.y + vecCoil.y) / 2, vecOri.z);
			}
		}
	
		if (m_iAddPKTicket == 0)
		{
			m_PKTicketSign.transform.parent.gameObject.SetActive( false );
		}
		else
		{
			m_LabelPKTickets.text = m_iAddPKTicket.ToString("N0");
		}
		
        #endregion

        // A level-up is decided by whether the key exists, not by the value stored under it.
        m_bVipUp = dataDic.Contains("vip_levelup");

        IDictionary vipDic = dataDic["vip"] as IDictionary;
        IDictionary vpInfoDic = vipDic["vp_info"] as IDictionary;

        // newest_user_status
        IDictionary userStatusDic = dataDic["newest_user_status"] as IDictionary;
        IDictionary userVipDic = userStatusDic["vip"] as IDictionary;

        #region Vp Info

        m_iUserNowVipType = System.Convert.ToInt16(userVipDic["vip_type"]);
		// Also writes the new VIP type into PlayerData.
		PlayerData.Instance.m_iVIPType = m_iUserNowVipType;

        m_dUserNowVp = System.Convert.ToDouble(userVipDic["vip_point"]);
        m_dUserBeforeVp = System.Convert.ToDouble(vipDic["vip_point_before"]);
        VIPInfo preVip = new VIPInfo(); 
        // After a level-up, the left label shows the previous type, one below the current one.
        preVip.m_iVIPLv = m_bVipUp ? m_iUserNowVipType - 1 : m_iUserNowVipType;
        m_PreVPInfo.SetVIPDataLabel(preVip);

        VIPInfo nextVip = new VIPInfo(); 

        if (!m_bVipUp)
        {
            // At type 8 the type is not incremented, so both labels show 8.
            if (m_iUserNowVipType == 8)
            {
                nextVip.m_iVIPLv = m_iUserNowVipType;
            }
            else
            {
                nextVip.m_iVIPLv = m_iUserNowVipType + 1;
            }
        }
        else
        { nextVip.m_iVIPLv = m_bVipUp ? m_iUserNowVipType : m_iUserNowVipType + 1; }
        m_NextVPInfo.SetVIPDataLabel(nextVip);

        // Points gained are the current points minus the before points; for example, 450 - 300
        // shows 150 VP.
        double dAddVp = m_dUserNowVp - m_dUserBeforeVp;
        m_LabelGetVpPoints.text = MultLang.GetText(MultLangSet._Lobby, 51) + "  " + dAddVp.ToString() + " VP";

        m_dthisLvVipMaxPoint = System.Convert.ToDouble(vpInfoDic["this_level_max_vip_point"]);
        m_dthisLvVipMiniPoint = System.Convert.ToDouble(vpInfoDic["this_level_min_vip_point"]);

        double dLastLvMinVp = System.Convert.ToDouble(vpInfoDic["last_level_min_vip_point"]);

        double MiniVip = m_bVipUp ? m_dthisLvVipMiniPoint : m_dUserNowVp;
        // Without a level-up the bar runs up to this level's maximum; after a level-up it runs up
        // to this level's minimum, and a maximum of -1 falls back to that minimum.
        float barMaxValue = (float)(m_bVipUp ? m_dthisLvVipMiniPoint : m_dthisLvVipMaxPoint);
        float oriRate = (float)m_dUserBeforeVp;
        if (barMaxValue == -1)
            barMaxValue = (float)m_dthisLvVipMiniPoint;
        // Without a level-up, before 300, now 450 and maximum 1000 fill the bar from 0.3 to 0.45;
        // after a level-up with minimum 500, before 300 and now 700 give 0.6 to 1.4.
        float barOriRate = oriRate / barMaxValue;

        float nowVpValue = (float)m_dUserNowVp;
        float barNowRate = nowVpValue / barMaxValue;

        //if vip updown , the barmaxvalue won't get -1 like vip 8.
        bool overThisLvMaxValue = m_dUserNowVp > barMaxValue;

        m_VpCountAni.SetCurrentNumberNow(m_dUserBeforeVp);

        if (m_bVipUp)
		{
            // After a level-up the counter stops at the bar maximum when the points exceed it, so
            // 700 against 500 stops at 500; the second stage then counts the full amount.
            m_VpCountAni.SetTargetNumberAnimation(overThisLvMaxValue ? barMaxValue : m_dUserNowVp, true);
        }
		else
		{
            m_VpCountAni.SetTargetNumberAnimation(m_dUserNowVp, true);
        }

        float _Times = 2.5f;
        // If the bar starts full, it jumps to its target at once.
        if (barOriRate == 1) _Times = 0;
        TweenFill twFill = TweenFill.Begin(m_SpVpPointBar.gameObject, _Times, barNowRate);
        twFill.from = barOriRate;
        // TweenFill calls FinishNormalVpAdd by name on this object, so the method name has to
        // match this string.
        twFill.callWhenFinished = "FinishNormalVpAdd";
        twFill.eventReceiver = gameObject;
        // Label
        if (m_LabelVpInfo != null)
        {
            if (barMaxValue == -1)
            {
                barMaxValue = (float)m_dthisLvVipMiniPoint;
            }
            m_LabelVpInfo.text = " / " + barMaxValue.ToString("#0");
        }

        #endregion
            
    }

    /// <summary>
    /// Ends the first bar stage: a level-up goes on to the second stage and refreshes TacoCtrl's
    /// sale display, and any other case enables the buttons at once.
    /// </summary>
    private void FinishNormalVpAdd()
    {
        if (m_bVipUp)
        {
            StartCoroutine(SetNextLevelVpAdd());

            //#3473: Taco 增加餅圖的更新
            if (TacoCtrl.Instance != null)
                TacoCtrl.Instance.RefreshTacoSale();
        }
        else
        {
            ObtainFinished();
        }
    }

    /// <summary>
    /// Picks a parent for the level-up message in this order: LobbyHost's DisconnectPanel (also
    /// updating LobbyHost's VIP level), then the object tagged Message in a PK tournament, then the
    /// TopBar's message panel or the TopBar itself.
    /// </summary>
    private IEnumerator SetNextLevelVpAdd()
    {
        VIPInfo lastVipInfo = new VIPInfo();
        lastVipInfo.m_iVIPLv = m_iUserNowVipType;

        VIPInfo nextVipInfo = new VIPInfo();
        if (m_iUserNowVipType == 8)
		{
            nextVipInfo.m_iVIPLv = m_iUserNowVipType;
        }
		else
		{
            nextVipInfo.m_iVIPLv = m_iUserNowVipType + 1;
        }
        
        GameObject _ShowPanel = null;
        #region Lobby
        if (LobbyHost.Instance != null)
		{
			_ShowPanel = LobbyHost.Instance.DisconnectPanel.gameObject;
            LobbyHost.Instance.ChangeVipLv(nextVipInfo.m_iVIPLv);	
		}//end of Lobby
        #endregion

		#region Pktour
		else if (GameData.Instance.IsPKTournament)
		{
			_ShowPanel = GameObject.FindGameObjectWithTag("Message");
		}
		#endregion

		#region Game
		else
		{
			GameObject goTopBar = GameObject.FindGameObjectWithTag("TopBar");
			if ( goTopBar != null )
			{
				if ( goTopBar.GetComponent<TopBarControl>() != null )
					_ShowPanel = goTopBar.GetComponent<TopBarControl>().m_MsgPanel;
				else
					_ShowPanel = goTopBar;
			}
		}
		#endregion

        // With no parent found, only the OceanKing scene falls back to this object's parent;
        // otherwise the buttons are enabled and the coroutine ends without the message or the
        // second bar.
        if (_ShowPanel == null)
        {
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name=="OceanKing")
			{
				_ShowPanel = transform.parent.gameObject;
			}
            if (_ShowPanel == null)
			{
			    ObtainFinished();
			    yield break;
			}
        }
        SystemMessageControl.VIPUpMsgShow(_ShowPanel, m_vipInfo);

        #region new vip info
        // The labels switch to the new level 1.5 seconds after the message appears.
        yield return new WaitForSeconds(1.5f);
        m_PreVPInfo.SetVIPDataLabel(lastVipInfo);
        m_NextVPInfo.SetVIPDataLabel(nextVipInfo);
        #endregion

        #region Vp label and vp bar
        float oriRate = 0;
        float barMaxValue = (float)m_dthisLvVipMaxPoint;
        float nowVpValue = (float)m_dUserNowVp;
        // The second bar starts empty and fills toward the current points divided by this level's
        // maximum; for example, 700 of 2000 gives 0.35.
        float nowRate = (float)(nowVpValue / m_dthisLvVipMaxPoint);
        
        if (barMaxValue == -1)
        {
            barMaxValue = (float)m_dthisLvVipMiniPoint;
        }
        if (m_LabelVpInfo != null)
        {
            m_LabelVpInfo.text = " / " + barMaxValue.ToString("#0");
        }

        // Both branches count from 0 to the current points; when the points reach the
        // fallback-adjusted maximum, the bar is shown full instead, tweened from 1 to 1 in 0.25
        // seconds.
        if (m_dUserNowVp < barMaxValue)
        {
            m_VpCountAni.SetCurrentNumberNow(0);
			m_VpCountAni.SetTargetNumberAnimation(m_dUserNowVp, true);

        }
        else
        {
            m_VpCountAni.SetCurrentNumberNow(0);
			m_VpCountAni.SetTargetNumberAnimation(m_dUserNowVp, true);
            oriRate = 1;
            nowRate = 1;
        }

        float _Times = 2.5f;
        
        if (oriRate == 1)
            _Times = 0.25f;

        TweenFill twFill = TweenFill.Begin(m_SpVpPointBar.gameObject, _Times, nowRate);
        twFill.from = oriRate;
        // When the second fill ends, the buttons are enabled through this method name.
        twFill.callWhenFinished = "ObtainFinished";
        twFill.eventReceiver = gameObject;
#endregion

    }

    private void ObtainFinished()
    {
        BaseFunc.SetButtonEnble(m_CloseBtn.GetComponent<UIButton>(), true, 0.15f);
        BaseFunc.SetButtonEnble(m_OkBtn.GetComponent<UIButton>(), true, 0.15f);
    }

 	/// <summary>
 	/// Credits the coin and ticket amounts to BarManager's top bar and clears the front-UI flag. It
 	/// then hides the system message, raises VpOptianFinished and opens any pending rotary wheel
 	/// under this object's parent.
 	/// </summary>
 	private void Close()
    {
		// Update top bar
		if ( BarManager.Instance != null )
        {
			BarManager.Instance.UpdateAddMoneyNum( m_dAddCoin );
			BarManager.Instance.UpdateAddTicketNum( m_iAddTicket );
			
			// Audio
			if ( MainGameAudioManager.Instance != null )
				MainGameAudioManager.Instance.PlayGemCountSound();
        }
        
        if ( LobbyHostAgent.Instance != null )
        if ( LobbyHostAgent.Instance.GetIsSomethingShowInFront() )
	        LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
			
		SystemMessageControl.SystemMsgHide(true);
		
        if (VpOptianFinished != null)
        {
            VpOptianFinished(this, null);
        }
        if ( SystemMessageControl.RotaryWheelData != null )
        {
            SystemMessageControl.ShowRotaryWheel(gameObject.transform.parent.gameObject, null);
        }
    }
    
	/// <summary>
	/// Running Init here rather than in Start means data set by SetUpData after Start is still
	/// used; the flag makes later frames skip Init.
	/// </summary>
	private void Update()
    {
        if (!m_bInit)
		{
            m_bInit = true;
            Init(m_DataDic);
        }
	}
}
