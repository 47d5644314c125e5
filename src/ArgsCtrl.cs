/// <summary>
/// Holds tunable game parameters as public fields with built-in defaults, shared through one static
/// instance that is created eagerly and handed out by Instance. InitConfigData replaces only the
/// command timeout and the command-failure threshold from server JSON. Every other field keeps its
/// default unless other code assigns it directly. Because the instance is shared, any change to a
/// field is seen by every reader.
/// </summary>
public class ArgsCtrl
{
	public bool m_bIsStopAutoPlay = false;

	public float m_fCmdTimeout = 45.0f;
	public int m_iBanCmdFailThreshold = 4;
	public float m_fAllMusicVolume = 1.0f;

	public float m_fEnterSpecialGameWaitTime = 5.0f;

	public float m_fWaitForHideShareBoardTime = 5.0f;

	public float m_fNetworkErrorHintTimeout = 7.0f;

	public double m_dFBReward = 300000;

	public float m_fFlashSaleCloseBtnShowDelay = 0.0f;

	public bool m_bIsGameLvUpSaleInGiftbox = false;
	public bool m_bIsShowResale_normal = true;
	public bool m_bIsShowResale_taco = true;

	public bool m_bIsFakePay = false;

	// BuffStatus 页面，排名活动是否显示TAB
	public bool m_bRankingActivityTabShow = true;

	// JackPot动画允许跳过的时间
	public float m_fGrandJackportSkipTime = 15.0f;

	public int m_iDownloadAssetRamGate = 1000;

	public float m_fPatchTimeOut = 10.0f;

	/*
	 *Casual 版本特有参数 !!!
	 */

	public int m_iRotaryWheelHighestBet = 10;		// 大转盘可触发最低 bet, 此值 10

	//断网重连超时时间
	public int m_iReloginFromBackgroundTimeOut = 20 * 60;

	//资源包url
	public string m_sPatchUrl_S3 = "https://patch-cdn.example";
	public string m_sPatchUrl_TS = "https://patch-mirror.example/patch-pig";

	//抢购皮肤配置：第几轮可购。0表示不可购
	public int m_iRushSale_first_gate = 7;
	public int m_iRushSale_last_gate = 4;

	//发放皮肤后，持续播放的超时时间
	public float m_fRushSale_NoBuy_Timeout = 300.0f;

	// ---------------------------------------
	//	单例
	// ---------------------------------------
	private static ArgsCtrl s_Instance = new ArgsCtrl();
	public static ArgsCtrl Instance
	{
		get
		{
			return s_Instance;
		}
	}

	/// <summary>
	/// The JSON values overwrite the defaults of 45 and 4 outright, with no range check, and the
	/// other fields are left untouched.
	/// </summary>
	public void InitConfigData( JSON jsonData )
	{
		m_fCmdTimeout = jsonData.ToFloat ("cmd_time");
		m_iBanCmdFailThreshold = jsonData.ToInt ("ban_cmd_fail_threshold");
	}
}
