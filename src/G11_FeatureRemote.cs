/*
 * Runs a bonus feature on top of the main reel game as a per-frame state machine driven from
 * Update. An outside caller first passes server data to PlayShowTimeByResult. That method flattens
 * the 3-by-5 feature map into a 25-slot column layout, records each hit cell and moves the state
 * to Prepare. On the next frame PlayFeature animates the matching G11_FeatureSymbol objects and
 * swaps main-game symbols to wild. When IsFullMainControl is set, the class then drives extra
 * main-game rounds itself, sending spin, stop and show-result requests to the host and waiting
 * each time for the host to set IsMainControlBack; otherwise it ends once every played symbol
 * reports m_bIsEnd.
 */
using UnityEngine;
using System.Collections;

public class G11_FeatureRemote : FeatureRemote
{
	/// <summary>
	/// States stepped by UpdateState. Opening, ShowTime, WaitingForPlay and FeatureEnd do nothing
	/// by themselves and are left only when an outside call sets _status.
	/// </summary>
	public enum G11_FeatureActionState
	{
		Initializing, //初始化
		Opening,
		Prepare, //準備播放
		ShowTime,
		CheckSymbolActionEnd, //檢查是否每個Symbol都播畢
		FeatureEnd, //Feature結束

		WaitingForPlay, //等待外部開始播放

		CheckMainRound,
		MainGameSpin,
		MainGameStop,
		MainGameShowResult, 

	}

	/// <summary>
	/// Marks a cell with no feature hit, both in the server map and in the flattened 25-slot array.
	/// </summary>
	private const int FEATURE_DISAPPEAR = -1;
	/// <summary>
	/// Feature number whose playback also starts the Opening sound in PlayFeature.
	/// </summary>
	private const int FEATURE_OPENING_NUMBER = 2;

	public IMainGameHost m_IMainGameHost;
	public MainGameHostPlus m_MainGameHostPlus;

	/// <summary>
	/// Symbol ID counted by checkClientHaveFeature when the client decides by itself whether a
	/// feature occurred.
	/// </summary>
	public int m_iFeatureSymbolID = 4;
	/// <summary>
	/// Indexed as column*3 + (row-1), so three entries per reel column; PlayFeature and
	/// CheckSymbolPlayEnd compute that index.
	/// </summary>
	public G11_FeatureSymbol[] m_FeatureSymolAry; //透過Inspect指定

	public bool m_bNowSoundOn;

	//Local
	public bool m_bNeedChangeResult;
	public bool m_bIsNeedCheckResult;
	public bool m_bIsHaveBGMusic;
	/// <summary>
	/// Chooses the flow after the symbols finish: true keeps control here for extra main-game
	/// rounds, false ends the feature once the symbols are done.
	/// </summary>
	public bool m_bIsFullMainControl;
	public bool m_IsClientCheckFeature;
	public bool m_bIsEnding;
	/// <summary>
	/// Handshake flag: the host sets it through IsMainControlBack after a requested spin, stop or
	/// result is done, and the round states clear it before sending the next request.
	/// </summary>
	public bool m_bIsMainControlBack;
	public bool m_bIsPlaying;

	/// <summary>
	/// One row per hit cell: [column, row 1..3, feature number]. Filled by PlayShowTimeByResult and
	/// read by PlayFeature, CheckSymbolPlayEnd, SetVisiableMainSymbol and
	/// ChangeResultByFeatureData.
	/// </summary>
	private int[,] m_iFeatureWildIndexAry;
	private int[] m_iSymbolIndexAry;
	/// <summary>
	/// Number of valid rows in m_iFeatureWildIndexAry; loops use it as their bound, so while it is
	/// zero they do nothing.
	/// </summary>
	private int m_iTotalPlayCount;
	/// <summary>
	/// Extra main-game rounds left; StartFeature sets it to 4 under full control and MainGameSpin
	/// decrements it.
	/// </summary>
	private int m_iRoundTimes;
	private int[] m_iResultAry;

	//Audio
	AudioSource[] m_AudioSound;
	public AudioClip[] m_AudioClip;
	private bool m_bIsLocalMode;

	private G11_FeatureActionState _status = G11_FeatureActionState.Initializing;
	private G11_FeatureActionState _lastStatus = G11_FeatureActionState.Initializing;

	/// <summary>
	/// Set by CheckSymbolPlayEnd under full control once every played symbol has finished.
	/// </summary>
	private bool m_bIsSymbolPlayEnd;
	
	private Timer _statusTimer = new Timer();


	public override bool NeedChangeResult
	{
		get{ return m_bNeedChangeResult;}
	}

	public override bool NeedCheckResult
	{
		get{ return m_bIsNeedCheckResult;}
	}
	public override bool IsHaveBGMusic
	{
		get{ return m_bIsHaveBGMusic;}
	}
	public override bool IsFullMainControl
	{
		get{ return m_bIsFullMainControl;}
	}
	public override bool IsClientCheckFeature
	{
		get{ return m_IsClientCheckFeature;}
	}

	public override bool IsEnding
	{
		get{ return m_bIsEnding;}
	}
	public override bool IsPlaying
	{
		get{ return m_bIsPlaying;}
	}
	public override bool IsMainControlBack
	{
		get{ return m_bIsMainControlBack; }
		set{ m_bIsMainControlBack = value;}
	}

	private enum G11_FeatureSound
	{
		Opening,
	}
	
	// Use this for initialization
	void Start ()
	{
		//Local mode
		if (m_bIsLocalMode)
		{
			m_IsClientCheckFeature = true; 
			
		}
		
		if (m_AudioClip != null)
		{
			// One AudioSource per clip, indexed like G11_FeatureSound, so Opening uses the first
			// clip.
			m_AudioSound = new AudioSource[m_AudioClip.Length];
			for(int i = 0;i<m_AudioClip.Length;i++)
			{
				m_AudioSound[i] = gameObject.AddComponent<AudioSource>();
				m_AudioSound[i].clip = m_AudioClip[i];
				m_AudioSound[i].playOnAwake = false;
			}
		}
	}

	void Update()
	{
		// Mirrors the global sound flag and changes volumes only when that flag changes.
		if(GameManager.Instance.m_bIsSoundOn != m_bNowSoundOn)
		{
			m_bNowSoundOn = GameManager.Instance.m_bIsSoundOn;
			SetAudioMute(m_bNowSoundOn); 
		}

		UpdateState();
	}
	
	void UpdateState()
	{
		// use to check the state lasting time
		bool isTimeCounting = false;
		// isTimeCounting is true only on the first frame after _status changes, so entry actions
		// such as PlayFeature run once per entry.
		if (_status != _lastStatus)
		{
			// state change, reset timer: 
			_lastStatus = _status;
			_statusTimer.Reset();
			isTimeCounting = true;
		}
		
		switch (_status)
		{
		case G11_FeatureActionState.Initializing:
			// Fetches the host, derives local mode from the network flag, hides leftover symbols,
			// then idles in WaitingForPlay until PlayShowTimeByResult is called.
			m_IMainGameHost = MainGameAgent.Instance.getMainGameHostInstance();
			m_bIsLocalMode = GameManager.m_bIsNetworkMode ? false : true;
			
			HideFeatureObj();
			
			//Client判斷是否有Feature
			_status = G11_FeatureActionState.WaitingForPlay;
			// Without a network the client checks features itself and rewrites results with the
			// wild cells.
			if (m_bIsLocalMode)
			{
				m_bNeedChangeResult = true;
				m_IsClientCheckFeature = true;
				m_bIsNeedCheckResult = true; 
				
			} 
			
			break;

		case G11_FeatureActionState.Opening:
			break;
			
		case G11_FeatureActionState.Prepare:
			// PlayShowTimeByResult sets Prepare from outside, so the first frame here sees a state
			// change and plays the feature; the state then moves on in that same frame.
			if(isTimeCounting)
			{
				PlayFeature(); //Start play feature
			}
			
			_status = G11_FeatureActionState.CheckSymbolActionEnd;          
			break;
		// Polled every frame. CheckSymbolPlayEnd sets m_bIsSymbolPlayEnd under full control or
		// m_bIsEnding otherwise, and that flag decides when to leave this state.
		case G11_FeatureActionState.CheckSymbolActionEnd:
			//看誰來控制，再來決定是否有FullMainControl
			if (IsFullMainControl) 
			{
				//檢查Symbol Action是否都播畢
				if(!m_bIsSymbolPlayEnd)
				{
					CheckSymbolPlayEnd();
				}
				else
				{
					_status = G11_FeatureActionState.MainGameShowResult;
				}
			}
			else
			{
				//可給MainGame控制播放結束
				if (!m_bIsEnding)
				{
					CheckSymbolPlayEnd();
				}
				else
				{
					_status = G11_FeatureActionState.FeatureEnd;
				}
			}
			break;
			
		case G11_FeatureActionState.WaitingForPlay:
			break;
			
		case G11_FeatureActionState.FeatureEnd:
			break;
			
		// Reached after a result is shown: waits for the host to hand control back, stops the
		// wheel, then spins again while rounds remain.
		case G11_FeatureActionState.CheckMainRound:
			if(IsFullMainControl)
			{
				if(m_bIsMainControlBack)
				{
					m_IMainGameHost.stopWheelRequest(); //Feature沒有轉,MainGame背景上的Loading,要自動開再關掉

					if (m_iRoundTimes > 0)
					{
						_status = G11_FeatureActionState.MainGameSpin;
					}
					else
					{
						_status = G11_FeatureActionState.FeatureEnd;
						m_bIsEnding = true;
						m_bIsPlaying = false;
					}
				}
			}
			break;
			
		// Lasts one frame: uses up a round, clears the handshake so MainGameStop waits for a fresh
		// hand-back, shows the covered main symbols again and asks the host to spin.
		case G11_FeatureActionState.MainGameSpin: 
			m_iRoundTimes--; //Roll 次數
			
			m_bIsMainControlBack = false; //結束再打開
			
			SetVisiableMainSymbol(true);
			
			m_IMainGameHost.spinWheelRequest();
			
			_status = G11_FeatureActionState.MainGameStop;
			break;

		//Feature 有GoSpin才需要使用這段
		case G11_FeatureActionState.MainGameStop:
			if (m_bIsMainControlBack)
			{
				m_bIsMainControlBack = false;	
				m_IMainGameHost.stopWheelRequest(); //加速到最大後,stopWheelWithReel是Bet無動過的話,會卡在轉動中
				
				_status = G11_FeatureActionState.MainGameShowResult;
			}
			
			break;

		// Trace with m_iRoundTimes = 4: ShowResult(4), CheckMainRound, Spin(3), Stop,
		// ShowResult(3) … Spin(0), Stop, ShowResult(0) ends, so four results are shown and four
		// spins made.
		case G11_FeatureActionState.MainGameShowResult:			
			if (m_bIsMainControlBack)
			{
				m_bIsMainControlBack = false;
				
				if (m_iRoundTimes > 0)
				{
					SetVisiableMainSymbol(false);
					int[] iResultAry;
					// In local mode the hit cells are overwritten with the wild ID before the host
					// shows the result.
					if (m_bNeedChangeResult)
					{
						iResultAry = ChangeResultByFeatureData(m_iResultAry);
					}
					else
					{
						iResultAry = m_iResultAry;
					}
					m_IMainGameHost.showResultMsg(iResultAry);
					
					_status = G11_FeatureActionState.CheckMainRound;
				}
				else
				{
					m_bIsEnding = true;
					m_bIsPlaying = false;
				
					_status = G11_FeatureActionState.FeatureEnd;
				}
			}
			
			
			break;
		}
	}
	
	/// <summary>
	/// Entry point for server results; null input is logged and leaves the state unchanged.
	/// </summary>
	public override void PlayShowTimeByResult(int[,] iFeatureDataAry, int[] iResultAry)
	{
		if(iFeatureDataAry == null || iResultAry == null)
		{
			Debug.LogError("G11 PlayShowTimeByResult Server Feature Data Error" );
			return;
		}
		int i = 0;
		int j;
		int iFeatureCount = 0;	
		
		// Flattens the 3-row by 5-column map so each column takes five slots, with rows at offsets
		// 1..3.
		int[] iServerData = GetFeatureHitArray(iFeatureDataAry);	
		
		m_iResultAry = iResultAry;
		
		Debug.Log("G11 PlayShowTimeByResult "); 
		// Counts hits over all 25 slots to size the index table; only offsets 1..3 are ever
		// filled, so the count matches the loop below.
		for(j = 0; j < iServerData.Length; j++) //取得Wild的數量
		{
			if(iServerData[j] != FEATURE_DISAPPEAR)
			{
				iFeatureCount++;
			}
		}
		
		m_iFeatureWildIndexAry = new int[iFeatureCount, 3];
		
		i = 0;
		// Example: a hit at map row 0, column 2 sits in slot 2*5+1 = 11 and is stored as column 2,
		// row 1.
		for (j = 0; j < 5; j++)
		{
			for (int k = 1; k < 4; k++)
			{
				if (iServerData[j * 5 +  k] != FEATURE_DISAPPEAR)
				{
					m_iFeatureWildIndexAry[i, 0] = j; //Col
					m_iFeatureWildIndexAry[i, 1] = k; //Row
					m_iFeatureWildIndexAry[i, 2] = iServerData[j * 5 +  k]; //Feature/Disappear
					i++;
				}
			}
		}	

		Debug.Log("playCount " + i);
		m_iTotalPlayCount = i;

		// With zero hits Prepare still runs, and the per-hit loops simply do nothing.
		if (m_iTotalPlayCount > 0)
		{
			_status = G11_FeatureActionState.Prepare;
		} 
		else
		{
			_status = G11_FeatureActionState.Prepare;
		}
	}

	/// <summary>
	/// Resets the play flags and, under full control, sets four extra rounds and clears the
	/// symbol-finished flag before the round loop uses them.
	/// </summary>
	public override void StartFeature()
	{
		m_bIsPlaying = true;
		m_bIsEnding = false;
		
		if (IsFullMainControl)
		{
			m_iRoundTimes = 4;
			m_bIsSymbolPlayEnd = false;
		}
	}
	
	public override void PlayPrepare()
	{		
	}
	
	public override void PlayEnding()
	{
	}
	
	public override void HideFeatureObj()
	{
		HideFeatureSymbolWhenSpin();
	}
	
	/// <summary>
	/// Fixed 3-by-5 map with the same value in every cell.
	/// </summary>
	public override int[,] getClientFeatureMap()
	{
		int[,] iResultAry = new int[,]{
			{3,3,3,3,3},
			{3,3,3,3,3},
			{3,3,3,3,3}
		};
		return iResultAry;
	}
	
	public override void setServerResultData(int[,] iFeatureResultAry, int[] iResultAry)
	{
		m_iResultAry = iResultAry;
	}
	
	/// <summary>
	/// Scans offsets 1..3 of each five-slot column and returns true when any of them holds
	/// m_iFeatureSymbolID; the highest index read is 23.
	/// </summary>
	public override bool checkClientHaveFeature(int[] iResultAry)
	{
		bool bReturn = false;
		int i, j;		

		int iFeatureCount = 0;
		//For Client Test
		for (i = 0; i < 5; i++)
		{
			for (j = 0; j < 5; j++)
			{
				if (j >= 1 && j <= 3 && iResultAry[i * 5 + j ] == m_iFeatureSymbolID)
				{
					iFeatureCount++;
				}
			}
		}
		
		if(iFeatureCount > 0)
		{
			bReturn = true;
		} 
		
		return bReturn;
	}
	
	/// <summary>
	/// Fixed 25-entry result in the same five-slot column layout.
	/// </summary>
	public override int[] getClientAssignFeatureData()
	{
		int[] iResultAry = new int[]{
			10,11,12,13,14,15,4,17,2,19,10,11,2,13,14,10,4,12,2,14,10,11,12,13,14
		};
		return iResultAry;
	}
	
	//-----------------PW FUNCTION-------------------------
	public void HideFeatureSymbolWhenSpin()
	{
		// Symbols with no stays left are hidden. In local mode, active symbols with stays left
		// redisplay their number and lose one stay: stay 2 shows suffix 1 and drops to 1, the next
		// spin shows suffix 0 and drops to 0, and the spin after that hides it.
		for(int i = 0;i < m_FeatureSymolAry.Length; i ++)
		{
			//非連續展示版
			if (m_FeatureSymolAry[i].m_iStayNumber <= 0 && m_FeatureSymolAry[i].gameObject.activeSelf)
			{
				m_FeatureSymolAry[i].HideFeatureSymbol();
			}
			//連續展示版
			else if (m_bIsLocalMode && m_FeatureSymolAry[i].gameObject.activeSelf)	
			{
				Debug.Log(" #####HideFeatureObj m_iStayNumber for show #####(" + m_FeatureSymolAry[i].m_iStayNumber + ")");
				int iTemp = m_FeatureSymolAry[i].m_iStayNumber;
				m_FeatureSymolAry[i].NumberChange(iTemp);
				m_FeatureSymolAry[i].m_iStayNumber--;
				Debug.Log(" #####HideFeatureObj m_iStayNumber for show after mi#####(" + m_FeatureSymolAry[i].m_iStayNumber + ")");
			}
		}
		
		// Restores every main-game symbol that PlayFeature hid for the current hit list.
		SetVisiableMainSymbol(true);
	}

	/// <summary>
	/// Shows or hides the main-game symbol at each recorded hit cell; the row is passed as stored,
	/// 1..3.
	/// </summary>
	public void SetVisiableMainSymbol(bool bVisible)
	{
		for (int j = 0; j < m_iTotalPlayCount; j++)
		{
			int j_col = m_iFeatureWildIndexAry[j, 0];
			int j_row = m_iFeatureWildIndexAry[j, 1];
			if(bVisible)
			{
				m_IMainGameHost.ShowSymbolByWheelIndex(j_col, j_row);
			}
			else
			{
				m_IMainGameHost.HideSymbolByWheelIndex(j_col, j_row);
			}
		}
	}

	
	public void PlayFeature()
	{
		for (int i = 0; i < m_iTotalPlayCount; i++)
		{
			int i_col = m_iFeatureWildIndexAry[i, 0];
			int i_row = m_iFeatureWildIndexAry[i, 1];
			// Client symbol index uses three entries per column, with rows 1..3 mapping to 0..2;
			// column 2, row 1 gives 6.
			int iSymbolIndex = i_col * 3 + (i_row-1);
			int number = m_iFeatureWildIndexAry[i, 2];
			
			Debug.Log("Play ShowTime index:" + iSymbolIndex + " iNumber: " + number);
			
			// Number 0 turns the cell to wild without an animation and hides its client symbol.
			// Any other number animates the client symbol, changes the cell to wild and hides the
			// main symbol under it.
			if (number == 0)
			{
				m_MainGameHostPlus.FeatureGameChangeSymbolByIndex(i_col, i_row, GameData.Instance.WildID);
				//Client
				if (iSymbolIndex < m_FeatureSymolAry.Length)
				{
					m_FeatureSymolAry[iSymbolIndex].HideFeatureSymbol();
				}
			}
			else
			{
				if (number == FEATURE_OPENING_NUMBER)
				{
					PlayAudio(G11_FeatureSound.Opening);
				}
				
				//Client
				PlayFeatureSymbol(iSymbolIndex, number);
				m_MainGameHostPlus.FeatureGameChangeSymbolByIndex(i_col, i_row, GameData.Instance.WildID);
				m_IMainGameHost.HideSymbolByWheelIndex(i_col, i_row);
			}
		}	
	}
	
	//Client
	public void PlayFeatureSymbol(int iSymbolIndex, int number)
	{
		if (m_FeatureSymolAry == null)
		{
			Debug.Log("==== not have Feature Symbol ====");
			return;
		}
		if (m_FeatureSymolAry.Length == 0 || iSymbolIndex >= m_FeatureSymolAry.Length)
		{
			Debug.Log("==== not have Feature Symbol ====");
			return;
		}
		m_FeatureSymolAry[iSymbolIndex].PlayAnimationWithNumber(number);
	}
	
	/// <summary>
	/// Stops at the first played symbol that has not finished and clears the matching flag; only
	/// when all have finished does it set that flag, so callers poll it every frame.
	/// </summary>
	public void CheckSymbolPlayEnd()
	{
		for (int i = 0; i < m_iTotalPlayCount; i++)
		{
			int i_col = m_iFeatureWildIndexAry[i, 0];
			int i_row = m_iFeatureWildIndexAry[i, 1];
			int iSymbolIndex = i_col * 3 + (i_row-1);
			
			if(!m_FeatureSymolAry[iSymbolIndex].m_bIsEnd)
			{
				if(IsFullMainControl)
				{
					m_bIsSymbolPlayEnd = false;
				}
				else
				{
					m_bIsEnding = false;
				}
				return;
			} 
		}
		
		if(IsFullMainControl)
		{
			m_bIsSymbolPlayEnd = true;
		}
		else
		{
			m_bIsEnding = true;
		}
	}
	
	/// <summary>
	/// Every slot starts as FEATURE_DISAPPEAR, so slots 0, 5, 10, 15 and 20 and any unhit cells
	/// stay empty; iServerData must be at least 3 by 5.
	/// </summary>
	private int[] GetFeatureHitArray(int[,] iServerData)
	{
		int i, j;
		
		int iDataLen = 25;
		int[] iDataAry = new int[iDataLen]; //Show Feature Show Time
		for (j = 0; j < iDataLen; j++)
		{
			iDataAry[j] = FEATURE_DISAPPEAR;
		}
			
		for(j=0; j<5; j++)
		{
			for(i=0; i<3; i++)
			{
				if(iServerData[i, j]	!= FEATURE_DISAPPEAR)
				{
					iDataAry[j*5+i+1]	= iServerData[i, j];
					Debug.Log("iDataAry[ " +j + " ] = "+	iDataAry[j]);
				}
			}
		}
		
		return iDataAry;
	}
	
	/// <summary>
	/// Writes the wild ID into the passed array itself, since the local refers to the same array;
	/// the index is column*5+row, matching the flat layout.
	/// </summary>
	private int[] ChangeResultByFeatureData(int[] iResultData)
	{		
		int[] iResultAry = iResultData;
		
		for(int i=0;i<m_iFeatureWildIndexAry.GetLength(0);i++)
		{
			int i_col = m_iFeatureWildIndexAry[i, 0];
			int i_row = m_iFeatureWildIndexAry[i, 1];
			int index = i_col * 5 + i_row;
			
			iResultAry[index] = GameData.Instance.WildID;
		}
		
		return iResultAry;
	}
	
	//Audio Start, Audio End
	private void PlayAudio(G11_FeatureSound pSoundIndex)
	{
		// Returns quietly when no audio sources were built.
		if (m_AudioSound == null || m_AudioSound.Length == 0 || m_AudioSound.Length < (int)pSoundIndex)
		{
			return;
		}
		if (GameManager.Instance.m_bIsSoundOn && !m_AudioSound[(int)pSoundIndex].isPlaying)
		{
			if (pSoundIndex == G11_FeatureSound.Opening)
			{
				// Opening plays through a coroutine that starts the clip and then waits for its
				// length.
				StartCoroutine(PlayLoop3Audio());
			}
			else 
			{
				m_AudioSound[(int)pSoundIndex].Play();
			}
			
		}
	}
	
	IEnumerator PlayLoop3Audio()
	{
		m_AudioSound[(int)G11_FeatureSound.Opening].Play();
		
		AudioClip _clip =  m_AudioSound[(int)G11_FeatureSound.Opening].clip;
		yield return new WaitForSeconds(_clip.length);
	}
	
	private void StopFeatureAudio(G11_FeatureSound pSoundIndex)
	{
		if (m_AudioSound == null || m_AudioSound.Length == 0 || m_AudioSound.Length < (int)pSoundIndex)
		{
			return;
		}
		
		m_AudioSound[(int)pSoundIndex].Stop();
	}
	
	public void StopAllAudio()
	{
		for (int i = 0;i<m_AudioClip.Length;i++)
		{
			m_AudioSound[i].Stop();
		}		
	}
	
	/// <summary>
	/// Sets volume to 1 or 0 instead of stopping, so playing clips keep their position; it indexes
	/// m_AudioSound by the clip count, so it relies on Start having built one source per clip.
	/// </summary>
	public void SetAudioMute(bool pNowSoundOn)
	{
		for (int i = 0;i<m_AudioClip.Length;i++)
		{
			if(pNowSoundOn)
			{
				m_AudioSound[i].volume = 1.0f;
			}
			else
			{
				m_AudioSound[i].volume = 0f;
			}
		}		
	}

}
