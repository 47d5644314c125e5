/*
 * Runs a free-spin bonus round on a 5x5 reel grid as a Unity component. Update drives a status
 * machine that spins the reels and stops them on a result. It then opens one candy jar for each
 * key symbol (value 4) that landed, shows line wins, and repeats until free spins run out, after
 * which it opens an award panel and deactivates itself. Each spin's data comes through the network
 * next-level event or, offline, from a scripted local generator, and is unpacked by key number
 * into the m_spinLater* fields, the result grid and the jar queue. The public steps
 * keyAnimationLater, candyEffectLater and wordEffectLater advance the jar sequence one jar at a
 * time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DeviceControl;
using CraftyUtil;

public class CandyShopFeverGame : FeverGameBase
{
	/// <summary>
	/// These values index m_AudioSound; Awake builds one source per clip in m_AudioClip order, so
	/// the clip order must follow these values.
	/// </summary>
	public enum CandyFeverSoundType
	{
		NONE = -1,
		SHOW_GET_REWARD = 0,
		CANDY_APPROACH,
		KEY_UNLOCK,
		SHOW_SMOKE,
	}

	/// <summary>
	/// Values match the "fever_id" field of the next-level reply; ReceiveFeverNextLevelDelegate
	/// casts that field straight to this type.
	/// </summary>
	private enum FeverDataType
	{
		_GET_INIT_STATE = 5,
		_GET_FREE_SPIN_RESULT = 2,
		_GET_FREE_SPIN_FINAL_HAND = 4 ,
		_GET_RECOVERY = 3
	}

	/// <summary>
	/// UpdateStatus acts on the current status each frame and detects entry into a new status by
	/// comparing it with m_lastStatus.
	/// </summary>
	public enum GAME_STATUS
	{
		_NONE = 0,
		_GAME_INIT,
		_INIT_ENTER,
		_RECOVERY_ENTER,
		_CHANGE_ENTER,
		_SPIN,
		_SPIN_SET_STOP,
		_SPIN_WAIT_STOP,
		_SPIN_WAIT_CHECK,
		_SHOW_SPIN_SCORE,
		_SHOW_RESULT,
		_CLOSE_RESULT,
		_SHOW_TOTAL_RESULT,
		_SHOWING_TOTAL_RESULT,
	}

	/// <summary>
	/// The first digit of each jar content string from the server is cast to this type in
	/// SetSpinResult.
	/// </summary>
	public enum FeverJarGet
	{
		JAR_GET_FREE_SPIN = 1,
		JAR_GET_RATE = 2,
		JAR_GET_TOTAL_WIN = 3,
		JAR_GET_TOTAL_FREE_SPIN = 8
	}

	public static CandyShopFeverGame Instance;
	public MainGameHostPlus m_MainGameHost;

	public UICamera _Camera;

	[Header("Main Object")]
	public NumberAnimation WinNumber;
	public GameObject m_resultPageObject;
	public GameObject m_drakBgObject;

	/// <summary>
	/// m_lastStatus lags m_status by one UpdateStatus call, so each change is seen as a first frame
	/// exactly once, which also resets m_statusTimer.
	/// </summary>
	private GAME_STATUS m_status;
	private GAME_STATUS m_lastStatus;

	//  Game Var
	private bool bIsEnding = false;
	/// <summary>
	/// Measures the time since the current status began; _SHOW_TOTAL_RESULT waits on it.
	/// </summary>
	private Timer m_statusTimer = new Timer();
	private bool m_bIsNetMode;
	private bool m_bIsPlayerSelectedResultBack = false;
	public int iKeyID;
	/// <summary>
	/// True from Init until OnResultCloseEnd; it gates Update and keeps CheckClientHaveFever from
	/// reporting a new fever while a round runs.
	/// </summary>
	private bool m_bPlayFeverGame = false;

	/*新增聲音物件*/
	private AudioSource[] m_AudioSound;
	public AudioClip[] m_AudioClip;
	public AudioClip m_resultSoundAudioClip;
	private AudioSource m_resultSound;
	/// <summary>
	/// The last sound setting applied; Update compares it with the global setting and calls
	/// SetAudioMute only when it changes.
	/// </summary>
	private bool m_bNowSoundOn = true;

	[Header("Candys' Object")]
	public FeverCandyJarGroup m_candyJarGroup;
	public FeverCandyJar m_CandyJar;
	public GameObject m_keyGroup;
	public GameObject m_FeverBarButton;

	public GameObject m_MultiplyObject;
	public UILabel m_MultiplyLabel;

	/// <summary>
	/// Line-win data from reply key 4: entry 0 holds the line ids and entry 1 the per-line symbol
	/// rows, as ShowLine reads them.
	/// </summary>
	private Dictionary<int, object> m_BingoLine = new Dictionary<int, object>();

	public FeverCandyKeyLine[] m_keyLineList;

	public Animation m_aniWordUp; 
	public UILabelPlus m_wordUpLabel;
	/// <summary>
	/// Queue of jars to open for the current spin; openCandyJar takes from the front.
	/// </summary>
	public List<FeverCandyInfo> m_candyInfoList = new List<FeverCandyInfo>();

	private int m_iInitCandyJarNum;
	private FeverJarGet m_candyJarGet;

	private int m_currRate = 0;
	private int m_currFreeSpinNum = 0;
	private int m_totalFreeSpinNum = 0;
	private double m_currTotalWin = 0;

	/// <summary>
	/// Values the server reports after the current spin; m_spinLaterTotalwin replaces
	/// m_currTotalWin when line wins are shown.
	/// </summary>
	private int m_spinLaterAllRate = 0;
	private int m_spinLaterAllFreeSpin = 0;
	private double m_spinLaterTotalwin = 0;
	/// <summary>
	/// Win of this spin alone (reply key 6); zero makes the flow skip the line display.
	/// </summary>
	private double m_spinGetThisWin = 0;

	/// <summary>
	/// Holds 25 symbols, five per reel in reel order, with each reel's five values reversed from
	/// the server order.
	/// </summary>
	private int[]		m_resultArray;
	private int[,]		m_ShowBingoArray;
	private int			m_nShowLineNum = 0;
	private int[]		m_ShowLineIDArray;

	private double m_addValue = 0;

	private int m_currentLineNum;
	private double m_currentBet;

	/// <summary>
	/// Reel strips from key 99, one array per reel; ResolveFakeWheel sets the flag below and
	/// SetFakeWheel clears it.
	/// </summary>
	private short[][] m_iFakeWheelMap = new short[5][];
	private bool m_isFakeWheelGetFinish = false;

	// clientInit
	private int m_testIndex;

	public override bool IsClientCheckFever
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Counts fever symbols in rows 1 to 3 of reels 0, 2 and 4 of a 25-entry array laid out five
	/// per reel (index reel*5+row); three or more means fever. For example, hits at indices 1, 11
	/// and 22 give a count of 3 and return true. While a round is running the scan is skipped and
	/// the result is false.
	/// </summary>
	public override bool CheckClientHaveFever( int[] nResultAry )
	{
		int[] keyWheelArray = { 0, 2, 4 };
		int i, j;

		int n;
		int iFeverCount = 0;

		bool bRet = false;

		if ( m_bPlayFeverGame == false )
		{
			for( i = 0; i < keyWheelArray.Length; i++ )
			{
				n = keyWheelArray[ i ];

				for ( j = 1 ; j < 4 ; ++j )
				{
					if ( nResultAry[ n * 5 + j ] == iFeverID )
					{
						iFeverCount++;
					}
				}
			}
		}

		bRet = ( iFeverCount >= 3 ) ? true : false;

		return bRet;
	}

	/// <summary>
	/// Builds a forced fever result: a fixed base grid with 3 to 5 fever symbols placed, since
	/// Random.Range on ints excludes the upper bound 6. Draws repeat until that many distinct cells
	/// among the nine key cells (rows 1 to 3 of reels 0, 2, 4) are marked, so at most five of the
	/// nine are ever needed.
	/// </summary>
	public override int[] GetClientAssignFeverData()
	{
		int i, j, k, m;

		int[] keyWheelArray = { 0, 2, 4 };
		int[] result = { 15, 11, 13, 12, 11, 10, 17, 19, 19, 10, 10, 12, 18, 12, 14, 10, 16, 13, 17, 11, 10, 12, 13, 11, 18 };
		int[] positionChoiceAry = new int[ 25 ];

		i = UnityEngine.Random.Range( 3, 6 );

		while ( i > 0 )
		{
			j = keyWheelArray[ UnityEngine.Random.Range( 0, keyWheelArray.Length ) ];
			k = UnityEngine.Random.Range( 1, 4 );
			m = j * 5 + k;

			if ( positionChoiceAry[ m ] == 0 )
			{
				result[ m ] = iFeverID;
				positionChoiceAry[ m ] = 1;
				i--;
			}
		}

		return result;
	}

	/// <summary>
	/// Produces the next-level data locally when not in network mode. On _GAME_INIT it sets a rate
	/// of 1 and 5 free spins. On _SPIN it takes row m_testIndex of the tables below, writes key
	/// symbols into a fixed grid, queues the matching jars and computes line wins locally, then
	/// moves to _SPIN_SET_STOP.
	/// </summary>
	private void FakeServerSendNextLevel()
	{
		Debug.LogError( "Enter Fake server" );

		if ( m_status == GAME_STATUS._GAME_INIT )
		{
			Debug.LogError( "FAKE INIT" );
			m_currRate = 1;
			m_currFreeSpinNum = 5;
			m_currTotalWin = 0;

			m_testIndex = 0;

			m_iInitCandyJarNum = 5;

			m_status = GAME_STATUS._INIT_ENTER;
		}
		else if ( m_status == GAME_STATUS._SPIN )
		{
			int i;

			List<int> keyLine = new List<int>();
			int[] result = { 11, 11, 12, 15, 14, 12, 11, 12, 17, 18, 14, 11, 12, 11, 10, 15, 16, 17, 18, 19, 10, 11, 12, 13, 14 };
			int[] feverResult = new int[ 25 ];

			// Each table row is one scripted spin: key positions (reel*3 + key row), their jar
			// types and their values; the free-spin and rate arrays give the counts after that
			// spin.
			int[][] KeyIndexAry		= { new int[ 0 ], new int[] { 2, 7, 8 }, new int[] { 12 }, new int[] { 13, 14 }, new int[ 0 ], new int[ 0 ], new int[] { 0, 1 }, new int[ 0 ] };
			int[][] KeyTypeAry		= { new int[ 0 ], new int[] { 1, 2, 3 }, new int[] { 3 }, new int[] { 2, 1 }, new int[ 0 ], new int[ 0 ], new int[] { 2, 3 }, new int[ 0 ] };
			double[][] KeyResultAry = { new double[ 0 ], new double[] { 1, 1, 2 }, new double[] { 1000 }, new double[] { 1, 2 }, new double[ 0 ], new double[ 0 ], new double[] { 1, 299 }, new double[ 0 ] };

			int[] freeSpinAry		= { 4, 4, 3, 4, 3, 2, 1, 0 };
			int[] spinRateAry		= { 1, 2, 2, 3, 3, 3, 4, 4 };

			List<int> winJarList	= new List<int>();
			List<int> winJarTypeList= new List<int>();
			List<double> winJarValueList = new List<double>();

			int[] Init_KeyArry = KeyIndexAry[ 0 ];
			int[] KeyArry = KeyIndexAry[ m_testIndex ];

			for ( i = 0 ; i < KeyArry.Length; i++ )
			{
				winJarList.Add( KeyArry[ i ] );
				// Converts a key index to a grid index: key rows 0, 1, 2 map to grid rows 3, 2, 1.
				// So key 7 gives reel 2, row 2, grid index 12, matching how GetKeyPosList reads
				// server rows 1 to 3 and ConvertWheelDataToArray reverses them.
				int outterIndex = KeyArry[ i ] / 3;
				int innerIndex =  KeyArry[ i ] % 3;
				switch ( innerIndex )
				{
					case 0:
						innerIndex = 3;
						break;
					case 1:
						innerIndex = 2;
						break;
					case 2:
						innerIndex = 1;
						break;
				}
				int resultIndex = outterIndex * 5 + innerIndex;
				// 4 is the candy key symbol, the same value GetKeyPosList looks for.
				result[ resultIndex ] = 4;
			}
			
			KeyArry = KeyTypeAry[ m_testIndex ];
			for ( i = 0 ; i < KeyArry.Length; i++ )
			{
				winJarTypeList.Add( KeyArry [ i ] );
			}

			double[] KeyRstArry = KeyResultAry[ m_testIndex ];
			for ( i = 0 ; i < KeyRstArry.Length; i++ )
			{
				winJarValueList.Add( KeyRstArry[ i ] );
			}

			m_spinLaterAllRate = spinRateAry[ m_testIndex ];
			m_spinLaterAllFreeSpin = freeSpinAry[ m_testIndex ];
			m_spinLaterTotalwin = 0;

			m_candyInfoList.Clear();
			if ( winJarList != null && winJarList.Count > 0 )
			{
				for ( i = 0; i < winJarList.Count ; i++ )
				{
						
					m_candyInfoList.Add( new FeverCandyInfo( (FeverJarGet)winJarTypeList[ i ], winJarValueList[ i ], (winJarList [ i ] / 3) , (winJarList[ i ] % 3) ) );
				}
			}

			m_resultArray = result;
			// Line wins come from GameData, whose entries 0, 1 and 2 are line ids, symbol rows and
			// win amount; with no data the spin has no win and no lines to show.
			Dictionary<int, object> BingoInColumnLineData = getBingDataFormResult( m_resultArray );
			if( BingoInColumnLineData == null )
			{
				m_spinGetThisWin = 0;	
				m_ShowBingoArray = null;	
				m_ShowLineIDArray = null;
			}
			else
			{
				m_spinGetThisWin = ( BingoInColumnLineData[ 2 ] == null ) ? 0 : (double)BingoInColumnLineData[ 2 ];
				m_ShowBingoArray = BingoInColumnLineData[ 1 ] as int[,];	
				m_ShowLineIDArray = BingoInColumnLineData[ 0 ] as int[];
			}

			m_testIndex++;

			m_status = GAME_STATUS._SPIN_SET_STOP;

		}
	}

	public override bool IsEnding { get { return bIsEnding; } }

	/// <summary>
	/// Starts the round. A non-empty dataDic is a saved round to recover; otherwise an init request
	/// is sent, and the reply (or the offline data) moves the status on.
	/// </summary>
	public override void EnterFeverGame (IDictionary dataDic)
	{
		gameObject.SetActive(true);
		m_aniWordUp.gameObject.SetActive(false);
		Init();

		if ( dataDic != null && dataDic.Count > 0 )
		{
			RecoverGame( dataDic );
		}
		else
		{
			m_status = GAME_STATUS._GAME_INIT;
			SendCmdNextLevel();
		}

		MainGameAudioManager.Instance.PlayFeverGameBGMusic(1.0f);

		// Subscribes with a fresh delegate; OnDestroy and the total-result step remove it with an
		// equal delegate, which works because delegates compare by target and method.
		EffectManager.FinishPlayEffectEvent += new EventHandler(onFinishShareCoupon);
	}
	
	/// <summary>
	/// Captures the line count and bet used to scale total-win jars. It also converts the
	/// multiplier label and free-spin button positions into this object's local x, used as the
	/// jar's fly-to targets.
	/// </summary>
	public void Init()
	{
		Instance = this;

		bIsEnding =  false;
		m_bIsNetMode = GameManager.m_bIsNetworkMode;
		m_bPlayFeverGame = true;

		m_currentLineNum = GameData.Instance.sceneData.Lines;
		m_currentBet = GameData.Instance.sceneData.BetList[ GameData.Instance.sceneData.BetIndex ];
		m_MainGameHost.FreeGameBarShow( false, 0, -1 );

		m_CandyJar.m_flyToMultiplier_posX = transform.InverseTransformPoint( m_MultiplyObject.transform.position ).x;
		m_CandyJar.m_flyToSpins_posX = transform.InverseTransformPoint( m_FeverBarButton.transform.position ).x;

		GameReset();
	}
	
	void OnDestroy()
	{
		// Balances the network subscription made in Awake.
		NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= new EventHandler(ReceiveFeverNextLevelDelegate);
		EffectManager.FinishPlayEffectEvent -= new EventHandler(onFinishShareCoupon);

		Instance = null;
	}
	
	void SetWinNum( double dMoney , bool bIsHaveAnimation = true  )
	{
		GameData.Instance.WinNum = dMoney;

		UpdateWinNumbers( bIsHaveAnimation );
	}
	
	/// <summary>
	/// Animates only when the number grows and animation is requested; a drop or a reset to 0 is
	/// set at once.
	/// </summary>
	public void UpdateWinNumbers(bool useAnimation = true)
	{
		GameData gameData = GameData.Instance;

		if (WinNumber != null)
		{
			if (gameData.WinNum > WinNumber.targetNumber && useAnimation)
			{
				WinNumber.SetTargetNumberAnimation(gameData.WinNum , false );
			}
			else
			{
				WinNumber.SetTargetNumber(gameData.WinNum , 0, false );
			}
		}
    }

	public void GameReset()
	{
		// Clears the symbol animation state of all five reels and the award line data left from
		// the main game.
		for ( int i = 0; i < 5; i++ )
		{
			m_WheelControl.m_SymbolAnimAry[ i ].ResetSymbolInfo();
		}

		m_AwardControl.AwardLineSymbolAry = null;
		m_AwardControl.AwardLineIDAry = null;
	}

	public void RecoverGame( IDictionary dataDic )
	{
		// Recovery data sits under "fever_map"; an empty or missing list falls back to a fresh
		// init request.
		IList serverData = (IList)dataDic [ "fever_map" ];

		if ( serverData != null && serverData.Count > 0 )
		{
			GetServerDataByKind( FeverDataType._GET_RECOVERY, serverData );
		}
		else
		{
			m_status = GAME_STATUS._GAME_INIT;
			SendCmdNextLevel();
		}
	}

	/// <summary>
	/// iChoise is passed to the server, and tournament play also sends the ticket serial id. Every
	/// call also turns off the host's win effect.
	/// </summary>
	public void SendCmdNextLevel( int iChoise = 0 )
	{
		Debug.Log( "ENTER_FEVER_NEXT_LEVEL" , Debug.PrintLevel.all );
		if ( m_bIsNetMode == true )
		{
			if ( GameData.Instance.IsTournament )
			{
				NetworkConnt.Instance.sendTourFeverGameNextLevel( iChoise, PlayerData.Instance.m_iTicketSerialID );
			}
			else
			{
				NetworkConnt.Instance.sendFeverGameNextLevel( iChoise );
			}
		}
		else
		{
			FakeServerSendNextLevel();
		}

		m_MainGameHost.EffectController.activeGarbageWin( false );
	}

	/// <summary>
	/// Unpacks five reel lists into a new 25-entry array, writing each reel's list in reverse. A
	/// list a,b,c,d,e for reel j lands at j*5..j*5+4 as e,d,c,b,a. Each list may hold at most five
	/// entries, the size of tempAry.
	/// </summary>
	private void ConvertWheelDataToArray( IList reelResultList, ref int[] targetAry )
	{
		int k = 0;
		targetAry = new int[ 25 ];
		
		for ( int j = 0 ; j < 5 ; ++j )
		{
			IList listGroup = (IList) reelResultList[ j ];
			int[] tempAry = new int[ 5 ];
			int y = 0;
			int i = 0;
			foreach ( long strName in listGroup )
			{
				tempAry[ y ] = System.Convert.ToInt32( strName );
				
				y++;
			}
			
			i = 4;
			for ( ; i >= 0; i-- )
			{
				targetAry[ k ] = tempAry[ i ];
				k++;
			}
		}
	}

	//取得出現 wild_key 的位置index , 並記錄於 keyList
	private void GetKeyPosList( IList reelResultList , List<int> keyList )
	{
		// Numbers the key cells reel by reel, three per reel for server rows 1 to 3, so index =
		// reel*3 + (row-1); indices of cells holding 4 are appended in that order.
		int curIndex = 0;
		int num = 0;
		for ( int j = 0 ; j < 5 ; ++j )
		{
			IList listGroup = (IList) reelResultList[ j ];

			for( int i = 1; i <= 3; ++i )
			{
				num = Convert.ToInt32( listGroup[i] );

				if ( num == 4 ) //4 = candy key
				{
					keyList.Add( curIndex );
				}
				curIndex++;
			}
		}
	}

	/// <summary>
	/// Reads one content string per key from a list with the same reel and row shape as the reel
	/// data. The first character is the jar type and the rest its value, so "13" would give type 1
	/// (free spins) and value 3. Entries follow keyList order, so the three lists stay aligned by
	/// index.
	/// </summary>
	private void GetCandyJarContext( IList keyResultList , List<int> keyList , List<int> keyTypeList , List<double> keyValueList )
	{
		for( int i = 0 ; i < keyList.Count ; ++i )
		{
			int wildIndex =  keyList[ i ];
			int outterIndex = wildIndex / 3;
			int innerIndex = (wildIndex % 3) + 1;	// InnerIndex 是 KeyResult 的 index 

			IList temp = (IList) keyResultList[ outterIndex ];

			string content = Convert.ToString( temp[ innerIndex ] );
			int cType = Convert.ToInt32( content.Substring( 0 , 1 ) );// 第1碼為種類
			double result = Convert.ToDouble( content.Substring( 1 ) );// 第2碼開始為結果值

			keyTypeList.Add( cType );
			keyValueList.Add( result );
		}
	}

	/// <summary>
	/// Maps a grid index back to a key index: grid rows 1, 2, 3 become key rows 2, 1, 0, so grid 12
	/// gives key 7. Rows 0 and 4 are left as they are.
	/// </summary>
	private int getKeyIndexFormWheelIndex( int index )
	{
		int OutterIndex = index / 5;
		int InnerIndex = index % 5;

		switch ( InnerIndex )
		{
			case 1:
				InnerIndex = 2;
				break;
			case 2:
				InnerIndex = 1;
				break;
			case 3:
				InnerIndex = 0;
				break;
		}

		int keyIndex = 3 * OutterIndex + InnerIndex;

		return keyIndex;
	}

	//------ SOUND ---------
	private void SetAudioMute( bool pNowSoundOn )
	{
		// Touches only the sources up to m_AudioClip.Length; Awake created exactly that many.
		for( int i = 0; i < m_AudioClip.Length ; i++ )
		{
			if( pNowSoundOn )
			{
				m_AudioSound[ i ].volume = 1.0f;
			}
			else
			{
				m_AudioSound[ i ].volume = 0;
			}
		}

		// Turning sound back on resumes the looping result sound during the total-result screen,
		// or the bonus music otherwise; nothing restarts once the round is ending.
		if ( pNowSoundOn == true )
		{
			if ( bIsEnding == false )
			{
				if ( m_status == GAME_STATUS._SHOWING_TOTAL_RESULT )
				{
					m_resultSound.Play();
				}
				else
				{
					MainGameAudioManager.Instance.PlayFeverGameBGMusic( 1.0f );
				}
					
			}

			m_resultSound.volume = 1.0f;
		}
		else
		{
			MainGameAudioManager.Instance.PauseFeverGameBGMusic();
			m_resultSound.volume = 0;
		}
	}

	/// <summary>
	/// Called each Update while the round runs; a status change made inside a case is seen as a
	/// first frame on the next call.
	/// </summary>
	public void UpdateStatus()
	{
		bool isFirst = false;
		
		if( m_status != m_lastStatus )
		{
			m_lastStatus = m_status;
			m_statusTimer.Reset();
			isFirst = true;

		}
		
		switch( m_status )
		{
			case GAME_STATUS._INIT_ENTER:
				// Polls every 0.1 s until fake-wheel data has been resolved, after which
				// CheckFakeWheelSetFinish moves to _RECOVERY_ENTER and cancels the polling. This
				// case runs on every frame the status stays here.
				InvokeRepeating("CheckFakeWheelSetFinish", 0f, 0.1f);
			break;

			case GAME_STATUS._RECOVERY_ENTER:
				if( isFirst )
				{
					// On entry, shows the reel strips, jar and multiplier, refreshes the counters,
					// then candyEnterLater starts the first spin if free spins remain.
					SetFakeWheel( m_iFakeWheelMap );
					setIsActivite( true );

					updateTotalWin();
					updateRate();
					updateSpinNum();

					m_CandyJar.setInitStatus();
					candyEnterLater();

				}

			break;
			case GAME_STATUS._SPIN_SET_STOP:
				{
					// Stops fast on the grid the last reply produced, so m_resultArray must be
					// filled before this status is set.
					m_WheelControl.StopAll(m_resultArray, WheelController.StopMode.Fast);
					m_status = GAME_STATUS._SPIN_WAIT_STOP;
				}
				break;
			
			case GAME_STATUS._SPIN_WAIT_STOP:
				{
					if (m_WheelControl.IsAllStop() == true)
					{
						m_status = GAME_STATUS._SPIN_WAIT_CHECK;

						// The 0.7 s delay lets the stop settle before jars or lines are shown.
						StartCoroutine( checkSpinStopLater( ) );
					}
				}
				break;

			case GAME_STATUS._SHOW_TOTAL_RESULT:
					if ( isFirst == true )
					{
						updateSpinNum();
					}
					else
					{
						// After one second in this status, opens the award panel with the round
						// total; its callback OnResultCloseEnd ends the round.
						if ( m_statusTimer.IsAbove( 1.0f ) )
						{
							m_status = GAME_STATUS._SHOWING_TOTAL_RESULT;

							NewAwardProcessData.ShareAwardArgs shareAwardArgs = new NewAwardProcessData.ShareAwardArgs();
							shareAwardArgs.dWinNum = m_currTotalWin;
							shareAwardArgs.callback = OnResultCloseEnd;
							MainGameAgent.Instance.getMainGameHostInstance().OpenShareAwardPanel( shareAwardArgs );

							m_MainGameHost.showFreeGameBar( false, 0, -1 );
							SetWinNum( 0, false );

							foreach ( FeverCandyKeyLine feverLine in m_keyLineList )
							{
								feverLine.setAllKeyActivite( false );
							}
							MainGameAudioManager.Instance.StopFeverGameBGMusic();

							if ( GameManager.Instance.m_bIsSoundOn == true && m_resultSound )
							{
								m_resultSound.Play();
							}
						
							setIsActivite( false );

							EffectManager.FinishPlayEffectEvent -= new EventHandler(onFinishShareCoupon);
						}
					}
				break;
		}	
	}

	private IEnumerator checkSpinStopLater()
	{
		yield return new WaitForSeconds( 0.7f );

		checkShowResult();

	}
	
	/// <summary>
	/// Resumes the spin flow 0.7 s after the shared win effect ends, but only for a spin that had a
	/// line win.
	/// </summary>
	public override void FinishShareCoupon()
	{
		if( m_spinGetThisWin > 0 )
		{
			StartCoroutine( CandycheckFreeSpin( 0.7f ) );
		}
	}

	// check 是否顯示獎項
	private void checkShowLine()
	{
		// With a win, lines and the total are shown. Only win types 0 and 1 schedule the next step
		// here, after 3 s; higher types schedule nothing here, and FinishShareCoupon resumes
		// winning spins. Without a win the next step follows in 0.7 s.
		if( m_spinGetThisWin > 0  )
		{
			m_status = GAME_STATUS._SHOW_SPIN_SCORE;

			ShowLine();

			ShowBingoAndWinNum();

			if ( ( int )GameData.Instance.m_WinType <= 1 )
			{
				StartCoroutine( CandycheckFreeSpin( 3.0f ) );
			}
		}
		else
		{
			StartCoroutine( CandycheckFreeSpin( 0.7f ) );
		}
	}

	private void ShowLine()
	{
		// Builds a 40x5 table where rows of winning lines copy their symbol row and all other rows
		// are -1. The id array must be ascending, because one pass matches ids against rows 0 to
		// 39 in order.
		m_ShowLineIDArray = m_BingoLine[0] as int[];
		m_ShowBingoArray = m_BingoLine[1] as int[,];

		int i = 0;
		int j = 0;
		int curShowLineIndex = 0;
		int[,] checkAry = new int[ 40, 5 ];		// 最多 40 條 LINE -> 建立檢視陣列

		// 用來比對 m_ShowLineIDArray 並建立新的2維陣列
		for ( i = 0; i < 40; i++ )
		{
			if ( curShowLineIndex < m_ShowLineIDArray.Length &&
			     m_ShowLineIDArray[ curShowLineIndex ] == i )
			{
				for( j = 0; j < 5 ; j++ )
				{
					checkAry[ i, j ] = m_ShowBingoArray[ i, j];
				}

				curShowLineIndex++;
			}
			else
			{
				for ( j = 0; j < 5 ; j++ )
				{
					checkAry[ i, j ] = -1;
				}
			}
		}

		int nShowCount = m_ShowLineIDArray.Length;

		// This call marks, in the award control, which reel frames each winning line matches.
		GetLineShowArray( nShowCount, checkAry );

		//算出 ShowArray
		SetBingoLineArray( m_ShowLineIDArray, m_ShowBingoArray );
	}

	/// <summary>
	/// Walks the award lines and collects the ids of rows not marked -1, up to showCount. For each
	/// such line it sets the frame flag of a reel when that cell is not -1, writing into the flag
	/// array the award control returns.
	/// </summary>
	private int[] GetLineShowArray( int showCount, int[,] checkArray )
	{
		int[] nResultAry = new int[ showCount ];

		int j = 0;
		int i = 0;
		for( i = 0; i < m_AwardControl.Lines.Length; i++ )
		{
			if ( checkArray[ i, 0 ] != -1 &&
			     j < showCount )
			{
				nResultAry[ j ] = i;
				j++;
				
				bool[] tempMatchFrame = m_AwardControl.GetAwardFrameMatchList( i );
				if (tempMatchFrame != null)
				{
					for (int si = 0; si < tempMatchFrame.Length; si++)
					{
						tempMatchFrame[ si ] = ( checkArray[ i, si ] != -1 );
					}
				}
			}
		}
		return nResultAry;
	}

	/// <summary>
	/// Rebuilds the grid as [position in reel, reel] from m_resultArray so GameData can resolve the
	/// symbol of each cell of each line.
	/// </summary>
	private void SetBingoLineArray( int[] nShowLineAry , int[,] nCheckAry )
	{
		int i = 0;
		m_AwardControl.AwardLineIDAry = nShowLineAry;
		int[,]	nSymbolAry = new int[ 5, 5 ];

		for ( i = 0; i < m_resultArray.Length ; i++ )
		{
			int row = i / 5;
			int col = i % 5;
			nSymbolAry[ col , row ] = m_resultArray[ i ];
		}
		m_AwardControl.AwardLineSymbolAry = GameData.Instance.GetSymbolIDWithBingoLineID( nShowLineAry , nSymbolAry  , nCheckAry , null, null, 5 );
	}

	private void StopShowBingo()
	{
		MainGameAudioManager.Instance.PlayFeverGameBGMusic( 1.0f );

		m_AwardControl.StopAwardDisplaySequence();
		m_MainGameHost.EffectController.activeGarbageWin( false );
	}

	/// <summary>
	/// The music drops to half volume while the win shows; StopShowBingo restores full volume.
	/// </summary>
	private void ShowBingoAndWinNum()
	{
		MainGameAudioManager.Instance.PlayFeverGameBGMusic( 0.5f );

		SetWinNum( m_spinLaterTotalwin , true );

		// The server's running total replaces the local one here.
		m_currTotalWin = m_spinLaterTotalwin;

		StartCoroutine( SendShowWinEffectEvent( true, false, true ) );
	}

	private Dictionary<int, object> getBingDataFormResult( int[] nResultAry )
	{
		Dictionary<int, object> BingoColumnLineData = GameData.Instance.GetBingoLineData( nResultAry , -1 , 5 , 5 );

		return BingoColumnLineData;
	}

	// 確認畫面全數顯示完成
	private IEnumerator CandycheckFreeSpin( float waitTime = 0.7f )
	{
		Debug.Log( " -- CandycheckFreeSpin -- m_currFreeSpinNum = " + m_currFreeSpinNum , Debug.PrintLevel.all );

		yield return new WaitForSeconds( waitTime );

		StopShowBingo();

		checkFreeSpin();
	}

	// ----------------------------------------------
	private void checkShowResult()
	{
		Debug.Log( " -- Check Show Fever Spin Result -- m_candyInfoList.Count = " + m_candyInfoList.Count , Debug.PrintLevel.all );
		if ( m_candyInfoList.Count > 0 )
		{
			openCandyJar();

			m_status = GAME_STATUS._SHOW_RESULT;
		}
		else
		{
			checkShowLine();
		}
	}

	/// <summary>
	/// Same choice as checkShowResult but without a status change; candyEnterLater uses it for
	/// _CHANGE_ENTER after setting _SHOW_RESULT itself.
	/// </summary>
	private void checkOpenJar()
	{
		Debug.Log( " -- Check Open Jar -- m_candyInfoList.Count = " + m_candyInfoList.Count , Debug.PrintLevel.all );
		if ( m_candyInfoList.Count > 0 )
		{
			openCandyJar();
		}
		else
		{
			checkShowLine();
		}
	}

	/// <summary>
	/// Counts down one free spin. With spins left it hides the keys, spins the reels and requests
	/// the next result; at zero it goes to the total result. Free-spin jars raise m_currFreeSpinNum
	/// before this runs, which extends the round.
	/// </summary>
	private void checkFreeSpin( )
	{
		m_currFreeSpinNum--;

		Debug.Log( " -- checkFreeSpin -- m_currFreeSpinNum = " + m_currFreeSpinNum , Debug.PrintLevel.all );
		if ( m_currFreeSpinNum > 0 )
		{
			updateSpinNum();

			foreach (FeverCandyKeyLine feverLine in m_keyLineList) {
				feverLine.setAllKeyActivite( false );
			}

			m_WheelControl.SpinAll(WheelController.SpinSpeed.Fast, Wheel.RotateDirection.Down);

			m_status = GAME_STATUS._SPIN;

			SendCmdNextLevel( );
		}
		else
		{
			m_status = GAME_STATUS._SHOW_TOTAL_RESULT;
		}
	}
	// --------------------------------------------

	// ---------- Network Connect --------------
	public void ReceiveFeverNextLevelDelegate( object sender ,EventArgs e )
	{
		// The reply must carry "fever_map" and "fever_id"; a missing map is only logged.
		Debug.Log( "ENTER_FEVER_NEXT_LEVEL ReceiveData" , Debug.PrintLevel.all );

		NetworkConnt.ReceiveFeverNextLevelArgs receiveArgs = e as NetworkConnt.ReceiveFeverNextLevelArgs;

		IList serverData = ( IList ) receiveArgs.m_FeverData[ "fever_map" ];
		int dataType	 = Convert.ToInt16( receiveArgs.m_FeverData[ "fever_id" ] );

		if ( serverData != null )
		{
			GetServerDataByKind( (FeverDataType) dataType , serverData );
		}
		else
		{
			Debug.LogError( "FeverData error" );
		}
	}

	private void GetServerDataByKind( FeverDataType eFeverDataType , IList listData )
	{
		// Final-hand replies are handled as normal spin results; unknown types are ignored and
		// leave the status as it is.
		switch( eFeverDataType )
		{
			case FeverDataType._GET_INIT_STATE:
				SetInitData( listData );
			break;
				
			case FeverDataType._GET_FREE_SPIN_RESULT:
				SetSpinResult( listData );
			break;
				
			case FeverDataType._GET_FREE_SPIN_FINAL_HAND:
				SetSpinResult( listData );
			break;
				
			case FeverDataType._GET_RECOVERY:
				SetRecoverData( listData );
			break;
				
			default:
			break;
		}
	}

	/// <summary>
	/// Applies init values by key number: 0 rate, 1 free spins, 2 total win, 3 starting jar count,
	/// 8 total free spins, 99 reel strips. A failed strip parse is logged and the previous map is
	/// kept. The status then becomes _INIT_ENTER, where polling waits for the strip data.
	/// </summary>
	private void SetInitData( IList listData )
	{
		int key;

		foreach ( IDictionary data in listData )
		{
			key = Convert.ToInt32( data["key"] );
			
			switch ( key )
			{
				case 0:
					m_currRate = Convert.ToInt32(data["value"]);
					break;

				case 1:
					m_currFreeSpinNum = Convert.ToInt32(data["value"]);
					break;

				case 2:
					m_currTotalWin = Convert.ToDouble(data["value"]);
					SetWinNum( m_currTotalWin , false );
					break;

				case 3:
					m_iInitCandyJarNum = Convert.ToInt32(data["value"]);
					break;

				case 8:
					m_totalFreeSpinNum = Convert.ToInt32( data["value"] );
				break;

				case 99:
				{
					Debug.LogWarning("== Get_Fake_Wheel_Data ==");
					try
					{

						m_iFakeWheelMap = ResolveFakeWheel((IList)data["value"]);
					}
					catch
					{
						Debug.LogError("..ResolveFakeWheel_Fail..");
					}

				}
				break;
				default:

					break;
			}
		}
		
		m_status = GAME_STATUS._INIT_ENTER;
	}

	/// <summary>
	/// Applies a spin reply by key: 0 rate, 1 free spins, 2 running total, 3 reels (key positions
	/// and grid), 4 winning lines, 5 jar contents, 6 this spin's win. Key 3 must come before key 5,
	/// since jar contents are read only for key positions already found. Each key becomes a queued
	/// jar with line = reel (key/3) and row = key%3.
	/// </summary>
	private void SetSpinResult( IList listData )
	{
		int vi;
		List<int> winJarList = new List<int>();
		List<int> winJarTypeList = new List<int>();
		List<double> winJarValueList = new List<double>();


		foreach ( IDictionary data in listData )
		{
			int key = Convert.ToInt32( data["key"] );
			
			switch ( key )
			{
				case 0:
					m_spinLaterAllRate = Convert.ToInt32( data["value"] );
					break;
				
				case 1:
					m_spinLaterAllFreeSpin = Convert.ToInt32( data["value"] );
					
					break;
				
				case 2:
					m_spinLaterTotalwin = Convert.ToDouble( data["value"] );
					break;

				case 3:
					GetKeyPosList( (IList) data[ "value" ] , winJarList );

					ConvertWheelDataToArray( ( IList)data[ "value" ], ref m_resultArray );
					break;
				
				case 4:
					m_BingoLine = null;
					m_BingoLine = new Dictionary<int, object>();
					m_BingoLine = FeverData.Instance.GetBingoLineArray( (IList)data[ "value" ] );
					break;
				
				case 5:
					IList value5List = (IList) data["value"];
					GetCandyJarContext( value5List , winJarList , winJarTypeList , winJarValueList );

					break;

				case 6:
				{
					m_spinGetThisWin  = Convert.ToDouble( data[ "value" ] );
				}
				break;
			}
		}

		SetWinType( m_spinGetThisWin );
		m_candyInfoList.Clear();
		if ( winJarList != null && winJarList.Count > 0 )
		{
			for ( vi = 0; vi < winJarList.Count ; vi++ )
			{
				
				m_candyInfoList.Add( new FeverCandyInfo( (FeverJarGet)winJarTypeList[ vi ], winJarValueList[ vi ], (winJarList [ vi ] / 3) , (winJarList[ vi ] % 3) ) );
			}
		}

		m_status = GAME_STATUS._SPIN_SET_STOP;
	}
	
	/// <summary>
	/// Uses the same keys as SetInitData but goes to _RECOVERY_ENTER, which starts spinning without
	/// the strip polling.
	/// </summary>
	private void SetRecoverData( IList listData )
	{
		setIsActivite( true );

		foreach ( IDictionary data in listData )
		{
			int key = Convert.ToInt32( data[ "key" ] );
			
			switch ( key )
			{
				case 0:
					m_currRate = Convert.ToInt32(data["value"]);
					break;
				
				case 1:
				m_currFreeSpinNum = Convert.ToInt32(data["value"]);
				break;
				
				case 2:
					m_currTotalWin = Convert.ToDouble(data["value"]);
					SetWinNum( m_currTotalWin , false );
					break;
				
				case 3:
					m_iInitCandyJarNum = Convert.ToInt32(data["value"]);
					break;

				case 8:
					m_totalFreeSpinNum =  Convert.ToInt32( data[ "value" ] );
					break;

				case 99:
				{
					Debug.LogWarning("== Get_Fake_Wheel_Data ==");
					try
					{

						m_iFakeWheelMap = ResolveFakeWheel( (IList)data[ "value" ] );
					}
					catch
					{
						Debug.LogError("..ResolveFakeWheel_Fail..");
					}

				}
				break;

				default:
					break;
			}
			
			// Because the status is set inside the loop, it changes only when the list has at
			// least one entry, which RecoverGame ensures.
			m_status = GAME_STATUS._RECOVERY_ENTER;
		}
	}

	public void updateRate()
	{
		m_MultiplyLabel.text = "x " + m_currRate;
	}

	/// <summary>
	/// While spins remain, the bar shows the remaining and total spins; at zero it is hidden.
	/// </summary>
	public void updateSpinNum()
	{
		if ( m_currFreeSpinNum > 0 )
		{
			m_MainGameHost.FreeGameBarShow( true, m_currFreeSpinNum , m_totalFreeSpinNum );
		}
		else
		{
			m_MainGameHost.FreeGameBarShow( false, m_currFreeSpinNum , -1 );
		}
	}

	public void updateTotalWin()
	{
		GameData.Instance.WinNum = m_currTotalWin;
		m_AwardControl.UpdateWinNumbers(true , false );
	}
	
	// ------------------------------------------------
	
	// -----Button Element Function ------
	private void OnClickCloseResult()
	{
		// Acts only on the total-result screen: shrinks the page to 0.001 scale over one second,
		// and OnResultCloseEnd is called by name when the tween ends.
		if ( m_status == GAME_STATUS._SHOWING_TOTAL_RESULT )
		{
			Vector3 tempVector = new Vector3( ( float ) 0.001, ( float ) 0.001 , ( float ) 0.001 );

			m_resultPageObject.transform.localScale = new Vector3( 1 , 1 , 1 );

			TweenScale tweenTarget = TweenScale.Begin( m_resultPageObject , 1 , tempVector );
			tweenTarget.method = UITweener.Method.EaseInBack;
			tweenTarget.callWhenFinished = "OnResultCloseEnd";
			tweenTarget.eventReceiver = gameObject;

			m_status = GAME_STATUS._CLOSE_RESULT;
		}
	}
	
	/// <summary>
	/// Ends the round: bIsEnding makes IsEnding report the end, the counters are cleared and the
	/// object is deactivated; a later EnterFeverGame reactivates it and runs Init.
	/// </summary>
	void OnResultCloseEnd()
	{
		m_status = GAME_STATUS._CLOSE_RESULT;
		
		m_status = GAME_STATUS._NONE;
		bIsEnding = true;

		if ( m_resultSound != null )
		{
			m_resultSound.Stop();
		}

		m_currRate = 0;
		m_currFreeSpinNum = 0;
		m_currTotalWin = 0;

		m_bPlayFeverGame = false;

		m_drakBgObject.SetActive( false );
		gameObject.SetActive( false );
	}
	
	public void PlaySound( CandyFeverSoundType type , bool bStop = false )
	{
		// Missing sources, or a type beyond the created sources, are ignored, and a sound that is
		// already playing is not restarted.
		if ( m_AudioSound == null || m_AudioSound.Length == 0 || m_AudioSound.Length <= (int)type )
		{
			return ;
		}

		if ( bStop == true )
		{
			m_AudioSound[ ( int ) type ].Stop();
		}
		else if ( GameManager.Instance.m_bIsSoundOn == true && !m_AudioSound[ ( int ) type ].isPlaying )
		{
			m_AudioSound[ ( int ) type ].Play();
		}
		
	}
	
	/// <summary>
	/// Continues after the jar enters. From init or recovery it starts the first spin only when
	/// free spins remain; from _CHANGE_ENTER it goes on to the jar queue.
	/// </summary>
	public void candyEnterLater()
	{
		switch ( m_status )
		{
			case GAME_STATUS._INIT_ENTER:
			case GAME_STATUS._RECOVERY_ENTER:
				if ( m_currFreeSpinNum > 0 )
				{
					m_WheelControl.SpinAll(WheelController.SpinSpeed.Fast, Wheel.RotateDirection.Down);

					m_status = GAME_STATUS._SPIN;

					SendCmdNextLevel( 0 );

				}
				break;
				
			case GAME_STATUS._CHANGE_ENTER:
				m_status = GAME_STATUS._SHOW_RESULT;
				checkOpenJar();
				break;
		}
	}

	/// <summary>
	/// Takes the first queued jar, opens the lock of its key (line picks the key row object, row
	/// the key inside it) and moves the jar to that key. The queue must not be empty.
	/// </summary>
	private void openCandyJar()
	{
		FeverCandyInfo tempInfo = m_candyInfoList[ 0 ];
		m_candyInfoList.RemoveAt( 0 );

		int row = tempInfo.getRow();
		int line = tempInfo.getLine();

		FeverCandyKey tempKey = m_keyLineList[ line ].getCandyKey( row );
		m_candyJarGet = tempInfo.getType();
		m_addValue = tempInfo.getValue(); 

		tempKey.gameObject.SetActive( true );
		tempKey.openLock();

		m_CandyJar.transform.position = tempKey.transform.position;
	}
	
	public FeverJarGet getCandyJarReward()
	{
		return m_candyJarGet;
	}

	public CandyShopFeverGame GetInstance()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		return Instance;
	}
	
	public void keyAnimationLater()
	{
		string addVal = string.Empty;
		// Total-win jar values are multiples of the total bet: with 20 lines, bet 5 and value 3,
		// m_addValue becomes 300 and shows as "300". The scaled value is kept for
		// candyEffectLater.
		if ( m_candyJarGet == FeverJarGet.JAR_GET_TOTAL_WIN )
		{
			m_addValue = m_currentLineNum * m_currentBet * m_addValue;

			addVal = m_addValue.ToString("N0");

		}
		else
		{
			addVal = m_addValue.ToString( );
		}

		m_CandyJar.playOpenJarEffect( m_candyJarGet , addVal );
	}
	
	private void setIsActivite( bool isActivite )
	{
		m_CandyJar.gameObject.SetActive( isActivite );

		m_keyGroup.SetActive( isActivite );
		m_MultiplyObject.SetActive( isActivite );
	}
	
	/// <summary>
	/// Applies the reward as the effect plays. For a line win it adds this spin's win to the total.
	/// Otherwise it adds the jar value to the rate, to both current and total free spins, or to the
	/// total win, updating the matching display. The word-up animation then plays once at the
	/// candy's position.
	/// </summary>
	public void candyEffectLater()
	{
		m_aniWordUp.gameObject.SetActive( true );

		if ( m_status == GAME_STATUS._SHOW_SPIN_SCORE )
		{
			m_wordUpLabel.gameObject.GetComponent<UIWidgetColorAnimation>().m_color = new Color32( 254, 254 , 104 , 255 );
			m_wordUpLabel.text = "+" + ( m_spinGetThisWin + 0.000001 ).ToString("N0");

			m_currTotalWin += m_spinGetThisWin;

			updateTotalWin();
		}
		else
		{
			switch( m_candyJarGet )
			{
				case FeverJarGet.JAR_GET_RATE:
					m_currRate += ( int ) m_addValue;
					m_wordUpLabel.text = "+" + ( ( int ) m_addValue ).ToString();

					m_wordUpLabel.gameObject.GetComponent<UIWidgetColorAnimation>().m_color = new Color32( 129, 204 , 248 , 255 );

					updateRate();
					break;	

				case FeverJarGet.JAR_GET_FREE_SPIN:
					m_currFreeSpinNum += ( int ) m_addValue;
					m_totalFreeSpinNum += ( int ) m_addValue;
					m_wordUpLabel.text = "+" + m_addValue.ToString();

					m_wordUpLabel.gameObject.GetComponent<UIWidgetColorAnimation>().m_color = new Color32( 129, 247 , 129 , 255 );

					updateSpinNum();
					break;	

				case FeverJarGet.JAR_GET_TOTAL_WIN:
					m_currTotalWin += m_addValue;
					m_wordUpLabel.text = "+" + ( m_addValue ).ToString( "N0" );

					m_wordUpLabel.gameObject.GetComponent<UIWidgetColorAnimation>().m_color = new Color32( 254, 254 , 104 , 255 );
					updateTotalWin();
					break;	
			}
		}

		m_aniWordUp.gameObject.transform.position = m_CandyJar.m_candyFly.transform.position;

		m_aniWordUp.Stop();
		m_aniWordUp.enabled = true;
		m_aniWordUp.wrapMode = WrapMode.Once;
		m_aniWordUp.Play();

		PlaySound( CandyFeverSoundType.SHOW_GET_REWARD , false );
	}

	/// <summary>
	/// After the word effect, a line win goes on to the next spin; otherwise the next queued jar
	/// opens, or line wins are checked when the queue is empty.
	/// </summary>
	public void wordEffectLater()
	{
		if ( m_status == GAME_STATUS._SHOW_SPIN_SCORE )
		{
			checkFreeSpin();
		}
		else
		{
			if ( m_candyInfoList.Count > 0 )
			{
				openCandyJar();
			}
			else
			{
				checkShowLine();
			}
		}
	}
	
	private IEnumerator changeColorToNext( int jarNum )
	{
		yield return null;
	}

	/// <summary>
	/// Expects the first list element to be a dictionary keyed "0" to "4", each key holding a list
	/// of symbols; a missing key leaves that reel null. Sets the flag that CheckFakeWheelSetFinish
	/// polls.
	/// </summary>
	private short[][] ResolveFakeWheel( IList lWheelData )
	{

		int iTotalWheel = 5;
		int i = 0;
		int j = 0;

		short[][] Wheels = new short[5][];
		IDictionary tempWheelResult = (IDictionary)lWheelData[0];

		for (i = 0; i < iTotalWheel; i++)
		{

			if (tempWheelResult.Contains(i.ToString()) == true)
			{
				IList ListTemp = (IList)tempWheelResult[i.ToString()];

				Wheels[i] = new short[ListTemp.Count];

				for (j = 0; j < ListTemp.Count; j++)
				{
					Wheels[i][j] = Convert.ToInt16(ListTemp[j]);
				}
			}
		}
		m_isFakeWheelGetFinish = true;
		Debug.LogWarning("m_isFakeWheelGetFinish ::" + m_isFakeWheelGetFinish);

		return Wheels;
	}

	private void SetFakeWheel(short[][] _wheelData)
	{
		Debug.LogWarning("*******************SetFakeWheel*******************");
		m_MainGameHost.SetFakeWheel( _wheelData );
		m_isFakeWheelGetFinish = false;
	}

	/// <summary>
	/// Runs from InvokeRepeating; once the strips are ready it applies them and cancels all pending
	/// calls of this name.
	/// </summary>
	private void CheckFakeWheelSetFinish()
	{
		if (!m_isFakeWheelGetFinish)
		{
			return;
		}

		SetFakeWheel(m_iFakeWheelMap);
		m_isFakeWheelGetFinish = false;

		m_status = GAME_STATUS._RECOVERY_ENTER;
		CancelInvoke("CheckFakeWheelSetFinish");
	}

	/// <summary>
	/// Creates one AudioSource per clip plus a looping result source, hides the keys, result page
	/// and jar, and deactivates the object; the network subscription stays in place for later
	/// rounds.
	/// </summary>
	void Awake()
	{
		Instance = this;
		m_candyJarGet = FeverJarGet.JAR_GET_RATE;

		if (m_AudioClip != null)
		{
			m_AudioSound = new AudioSource[m_AudioClip.Length];
			
			for (int i = 0 ; i < m_AudioClip.Length; i++)
			{
				m_AudioSound[i] = gameObject.AddComponent<AudioSource>();
				m_AudioSound[i].clip = m_AudioClip[i];
				m_AudioSound[i].playOnAwake = false;
			}
		}

		if ( m_resultSoundAudioClip != null )
		{
			m_resultSound = gameObject.AddComponent<AudioSource>();
			m_resultSound.clip = m_resultSoundAudioClip;
			m_resultSound.loop = true;
			m_resultSound.playOnAwake = false;
		}

		foreach ( FeverCandyKeyLine feverLine in m_keyLineList )
		{
			feverLine.setAllKeyActivite( false );
		}

		m_resultPageObject.SetActive( false );
		setIsActivite( false );
		gameObject.SetActive( false );

		NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += new EventHandler(ReceiveFeverNextLevelDelegate);
	}

	void Update () 
	{
		// Nothing runs between rounds; sound changes are applied before the status step.
		if( m_bPlayFeverGame )
		{
			if( GameManager.Instance.m_bIsSoundOn != m_bNowSoundOn )
			{
				m_bNowSoundOn = GameManager.Instance.m_bIsSoundOn;
				SetAudioMute( m_bNowSoundOn );
			}
			
			UpdateStatus();
		}
	}

	/// <summary>
	/// Converts server line data: each line's symbol position becomes 4 - value, so 1 gives 3 and 3
	/// gives 1, matching the reversed rows, while 0 means no symbol on that reel and becomes -1.
	/// Empty input changes nothing.
	/// </summary>
	private void GetSeverBingoLine( IList winList )
	{
		if ( winList == null || winList.Count == 0 )
		{
			return;
		}

		int resultCounter = 0;
		int symbolCounter = 0;

		int[] lineIDArry = new int[ winList.Count ];
		int[,] symbolArry = new int[ winList.Count, 5 ];

		foreach ( IDictionary listDic in winList )
		{
			lineIDArry[ resultCounter ] = Convert.ToInt16( listDic[ "line_id" ] );

			IList symbolList = (IList)listDic[ "symbols" ];

			symbolCounter = 0;
			foreach ( long spinIndex in symbolList )
			{
				int spin = (int)spinIndex;
				if ( spin != 0 )	//server -> 1 => 相反
				{
					symbolArry[ resultCounter, symbolCounter ] = Convert.ToInt16( 4 - spin );
				}
				else
				{
					symbolArry[ resultCounter, symbolCounter ] = -1;
				}
				symbolCounter++;
			}
			resultCounter++;
		}

		if ( resultCounter > 0 )
		{
			m_nShowLineNum = (short) resultCounter;
			m_ShowBingoArray = symbolArry;
			m_ShowLineIDArray = lineIDArry;

			// Get award sequence data
			m_AwardControl.AwardLineIDAry = m_ShowLineIDArray;
		}

	}

	/// <summary>
	/// Waits the given time, then shows the spin score on the jar.
	/// </summary>
	private IEnumerator CandyShowSpinGetScore( float waitTime = 1.5f )
	{
		yield return new WaitForSeconds( waitTime );
		
		m_CandyJar.showSpinGetScore();
	}
}
