/// <summary>
/// Decides, when the player's balance runs low against the current bet, whether to offer a special
/// sale or a plain coin-buy prompt. It tells subscribers which one through s_TacoSaleInfoCallback:
/// true for the sale, false for buy coins. Two independent cooldowns back this, one for a balance
/// below one bet and one for a balance below a multiple of the bet. Each cooldown has an appearance
/// counter and a DateTimer, and both are persisted through Local. Init restores that saved state
/// and should run before CheckTacoPopUp. The timer checks only report once BuyCtrl.s_TacoSaleInfo
/// has loaded, and RefreshTacoSale replaces that data and requests it again.
/// </summary>
public class TacoCtrl
{
	public static event VoidBoolCallBack s_TacoSaleInfoCallback;

	private static TacoCtrl s_Intance = new TacoCtrl ();
	public static TacoCtrl Instance { get { return s_Intance; } }

	public float m_fTacoBetMultipleWaitTime = 1800.0f;
	public float m_fTacoBelowWaitTime = 1800.0f;
	/// <summary>
	/// With a total bet of 100 and this factor of 10, a balance of at least 100 but below 1000
	/// takes the multiple-bet path in CheckTacoPopUp.
	/// </summary>
	public float m_fTacoMultiple = 10;

	/// <summary>
	/// Appearance counts for each offer kind. A count of zero makes the matching cooldown check
	/// report the wait as already over.
	/// </summary>
	private int m_iTacoAppearTimes_BetMultiple;
	private int m_iTacoAppearTimes_BetBelow;

	private DateTimer m_DateTimer_BetMultiple = new DateTimer ();
	private DateTimer m_DateTimer_BetBelow = new DateTimer ();

	/// <summary>
	/// Returns -1 while sale data is not loaded and 0 if this offer never appeared. Otherwise it
	/// returns m_fTacoBetMultipleWaitTime minus the timer's GetTime value, which goes negative once
	/// the timer passes it (for example 1800 - 2000 = -200).
	/// </summary>
	public double GetBetMultipleTimer()
	{
		if (!BuyCtrl.s_TacoSaleInfo.m_isGetData)
		{
			return -1.0;
		}
		if(m_iTacoAppearTimes_BetMultiple == 0)
		{
			return 0;
		}
		return m_fTacoBetMultipleWaitTime - m_DateTimer_BetMultiple.GetTime();
	}
	/// <summary>
	/// Gives the same three-way result as GetBetMultipleTimer, but reads the below-bet counter and
	/// timer.
	/// </summary>
	public double GetBelowTimer()
	{
		if (!BuyCtrl.s_TacoSaleInfo.m_isGetData)
		{
			return -1.0;
		}
		if(m_iTacoAppearTimes_BetBelow == 0)
		{
			return 0;
		}
		return m_fTacoBetMultipleWaitTime - m_DateTimer_BetBelow.GetTime();
	}

	/// <summary>
	/// Reports whether the multiple-bet cooldown has passed, and an offer that was never shown
	/// counts as passed. On true, it resets the timer and saves its last time, so the next cooldown
	/// starts at once.
	/// </summary>
	private bool IsTacoBetMultipleTimerAbove( double dDuring )
	{
		if (!BuyCtrl.s_TacoSaleInfo.m_isGetData)
		{
			return false;
		}
		bool isTimerOut = false;
		if ( m_iTacoAppearTimes_BetMultiple == 0 )
		{
			Debug.LogError ("TacoBetMultiple m_iTacoAppearTimes_BetMultiple:" + m_iTacoAppearTimes_BetMultiple);
			isTimerOut = true;
		}
		else
		{
			Debug.LogError ("TacoBetMultiple BetTime:" + m_DateTimer_BetMultiple.GetTime () + ", dDuring: " + dDuring);
			isTimerOut = m_DateTimer_BetMultiple.IsAbove (dDuring, false);
		}
		if (isTimerOut)
		{
			m_DateTimer_BetMultiple.Reset ();

			// Read after Reset, so the saved value reflects the restarted timer that Init later
			// restores.
			string sLastTime = m_DateTimer_BetMultiple.GetLastTime ();
			Debug.LogError ("TacoBetMultiple sLastTime: " + sLastTime);
			Local.SetString( SaveType.TIMER_BET_MULTIPLE, sLastTime );
		}

		return isTimerOut;
	}

	/// <summary>
	/// Mirrors IsTacoBetMultipleTimerAbove for the below-bet cooldown, saving under
	/// TIMER_BET_BELOW.
	/// </summary>
	private bool IsTacoBetBelowTimerAbove( double dDuring )
	{
		if (!BuyCtrl.s_TacoSaleInfo.m_isGetData)
		{
			return false;
		}
		bool isTimerOut = false;
		if ( m_iTacoAppearTimes_BetBelow == 0 )
		{
			Debug.LogError ("TacoBetBelow m_iTacoAppearTimes_BetBelow:" + m_iTacoAppearTimes_BetBelow);
			isTimerOut = true;
		}
		else
		{
			Debug.LogError ("TacoBetBelow BetTime:" + m_DateTimer_BetBelow.GetTime () + ", dDuring: " + dDuring);
			isTimerOut = m_DateTimer_BetBelow.IsAbove (dDuring, false);
		}
		if (isTimerOut)
		{
			m_DateTimer_BetBelow.Reset ();

			string sLastTime = m_DateTimer_BetBelow.GetLastTime ();
			Debug.LogError ("TacoBetBelow sLastTime: " + sLastTime);
			Local.SetString( SaveType.TIMER_BET_BELOW, sLastTime );
		}

		return isTimerOut;
	}

	void PopUpBuyCoin()
	{
		// Copying the event to a local before the null check keeps an unsubscribe between the
		// check and the call from causing a null invocation.
		VoidBoolCallBack fnSaleInfoCallback = s_TacoSaleInfoCallback;
		if (fnSaleInfoCallback != null)
		{
			fnSaleInfoCallback (false);
		}
	}
	/// <summary>
	/// Taco_Pre bumps the multiple-bet counter and Taco_Now bumps the below-bet counter. Both
	/// counters are saved either way. The kind is stored on the shared sale info and logged, then
	/// subscribers are called with true.
	/// </summary>
	void PopUpTacoSale( ProductInfo.EventKind type )
	{		
		if (type == ProductInfo.EventKind.Taco_Pre)
		{
			m_iTacoAppearTimes_BetMultiple++;
		}
		else if (type == ProductInfo.EventKind.Taco_Now)
		{
			m_iTacoAppearTimes_BetBelow++;
		}
		Local.SetInt( SaveType.TACO_APPEAR_TIMES_BET_MULTIPLE, m_iTacoAppearTimes_BetMultiple );
		Local.SetInt( SaveType.TACO_APPEAR_TIMES_BET_BELOW, m_iTacoAppearTimes_BetBelow );

		BuyCtrl.s_TacoSaleInfo.m_EventType = type;

		LogCtrl.Instance.LogPlayerEvent( 
			LogCtrl.EVENT_ID.SHOW_TACO_UI, 
			type.ToString(), 
			(GameData.Instance.sceneData.MachineNO+1).ToString() 
		);

		VoidBoolCallBack fnSaleInfoCallback = s_TacoSaleInfoCallback;
		if (fnSaleInfoCallback != null)
		{
			fnSaleInfoCallback (true);
		}
	}

	/// <summary>
	/// Restores both counters. A timer is restored only when its counter is positive and a saved
	/// time exists, since a zero counter already makes that cooldown count as expired.
	/// </summary>
	public void Init()
	{
		m_iTacoAppearTimes_BetMultiple = Local.GetInt( SaveType.TACO_APPEAR_TIMES_BET_MULTIPLE );
		Debug.LogError( "[TacoCtrl] m_iTacoAppearTimes_BetMultiple: " + m_iTacoAppearTimes_BetMultiple );
		m_iTacoAppearTimes_BetBelow = Local.GetInt( SaveType.TACO_APPEAR_TIMES_BET_BELOW );
		Debug.LogError( "[TacoCtrl] m_iTacoAppearTimes_BetBelow: " + m_iTacoAppearTimes_BetBelow );

		if (m_iTacoAppearTimes_BetMultiple > 0)
		{
			string sMultipleLastTime = Local.GetString ( SaveType.TIMER_BET_MULTIPLE );
			Debug.LogError( "[TacoCtrl] sMultipleLastTime: " + sMultipleLastTime );
			if (!string.IsNullOrEmpty (sMultipleLastTime))
			{
				m_DateTimer_BetMultiple.SetLastTime (sMultipleLastTime);
			}
		}
		if (m_iTacoAppearTimes_BetBelow > 0)
		{
			string sBelowLastTime = Local.GetString ( SaveType.TIMER_BET_BELOW );
			Debug.LogError( "[TacoCtrl] sBelowLastTime: " + sBelowLastTime );
			if (!string.IsNullOrEmpty (sBelowLastTime))
			{
				m_DateTimer_BetBelow.SetLastTime (sBelowLastTime);
			}
		}
	}

	/// <summary>
	/// Returns true when any popup was shown, and always false in a PK tournament. Example with
	/// factor 10 and bet 100: a balance of 50 takes the below-bet path, 500 takes the multiple-bet
	/// path, and 1500 shows nothing.
	/// </summary>
	public bool CheckTacoPopUp( double dUserCoin, double dTotalBet )
	{
		if( GameData.Instance.IsPKTournament )
		{
			return false;
		}

		//将MaxWaysTotalBet作为检测依据
		if (GameData.Instance.sceneData.MaxWays != -1)
		{
			dTotalBet = GameData.Instance.MaxWaysTotalBet;
		}

		//余额小于下注倍数1
		double dBetMul = dTotalBet * m_fTacoMultiple;
		bool bIsPopUp = false;
		// This path always shows something. The sale appears only if it is enabled, its first
		// product is a taco package, and the below-bet cooldown has passed. Otherwise buy coins is
		// shown, and the cooldown is not consulted, or reset, when the sale is disabled.
		if (dUserCoin < dTotalBet) 
		{
			//taco special offer
			if (BuyCtrl.s_TacoSaleInfo.enable && 
				BuyCtrl.s_TacoSaleInfo.product_content [0].m_bIsTacoPackage) 
			{
				if (IsTacoBetBelowTimerAbove (m_fTacoBelowWaitTime))
				{	//taco
					PopUpTacoSale (ProductInfo.EventKind.Taco_Now);
					bIsPopUp = true;
				}
				else 
				{
					PopUpBuyCoin ();
					bIsPopUp = true;
				}
			}
			else
			{
				PopUpBuyCoin ();
				bIsPopUp = true;
			}
		} 
		else if(dUserCoin < dBetMul)
		{
			// Nothing shows here unless the sale is enabled and the cooldown has passed. The
			// cooldown check resets the timer before the package check, so even a buy-coin result
			// restarts it.
			if ( BuyCtrl.s_TacoSaleInfo.enable && IsTacoBetMultipleTimerAbove (m_fTacoBetMultipleWaitTime))
			{
				if (BuyCtrl.s_TacoSaleInfo.product_content[0].m_bIsTacoPackage)
				{
					PopUpTacoSale (ProductInfo.EventKind.Taco_Pre);
					bIsPopUp = true;
				}
				else
				{
					PopUpBuyCoin ();
					bIsPopUp = true;
				}
			}
		}
		// Stops auto play after any popup, provided a handler instance exists.
		if ( bIsPopUp && null != AutoPlayHandler.Instance)
		{
			AutoPlayHandler.Instance.StopAutoPlay ();
		}
		return bIsPopUp;
	}

	//Casual没有Taco offer的样式缓存，刷新Tacooffer，打开页面前调用一次，用于重新获取Tacooffer数据
	public void RefreshTacoSale()
	{
		// Outside MainGame nothing happens. Inside it, the shared sale info is replaced with a
		// fresh Taco_Now object before the request is sent.
		if (GameManager.Instance.Status == GameManager.State.MainGame) {
			
			Debug.Log ("RefreshTacoSale ", Debug.PrintLevel.all);
			BuyCtrl.s_TacoSaleInfo = new FlashSaleInfo (ProductInfo.EventKind.Taco_Now);
			BuyCtrl.Instance.SendGetTacoSale ();
		}
	}
}
