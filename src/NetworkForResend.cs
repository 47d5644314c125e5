/*
 * Keeps a static list of failed command strings and resends them from Update until each one is
 * removed or a total time limit runs out. AddResendCmd queues a command only if it is not on the
 * do-not-resend list, not already queued, and the reconnect message is not showing. The first add
 * while idle arms a round and saves its error. The next Update starts the round and resets both
 * timers. It then resends the whole list every 10 to 16 seconds. An empty list ends the round as
 * done. Passing 48 seconds clears the list and reports a disconnect with the saved error. All
 * state is static, so every instance shares one queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkForResend : MonoBehaviour {
	/// <summary>
	/// Set once when the component is constructed. It is used only to call SetDisconnect when the
	/// total limit runs out.
	/// </summary>
	private NetworkConnt m_pNetwork	= NetworkConnt.Instance;

	// 全部cmd的等待時間
	private const float con_fResendWait_TotalTimeMax	= 48.0f;

	// 單一cmd的等待時間
	private const float con_fResendWait_SingleTimeBase	= 10.0f;

	// 每次重送的時間不會一致(基礎時間+隨機時間)
	private const float con_fResendWait_SingleTimeExtraMax	= 6.0f;



	/// <summary>
	/// Holds the exact command strings. A second add of an identical string is ignored, and resend
	/// order follows insertion order.
	/// </summary>
	static private List<string>	st_sResendCmdList	= new List<string>();



	/// <summary>
	/// True while a round is running. Update checks the queue and timers every frame only while
	/// this is set.
	/// </summary>
	static private bool	st_bIs_HandlingResend		= false;
	static private bool	st_bIs_ResendDone			= false;

	/// <summary>
	/// A start request set by AddResendCmd. Update consumes it on the next frame and turns it into
	/// an active round.
	/// </summary>
	static private bool	st_bIs_ShouldResend			= false;

	/// <summary>
	/// When set, the round sends the queue at once instead of waiting for the first interval.
	/// </summary>
	static private bool	st_bIs_ShouldResendNow		= false;

	static private Timer	st_ResendWait_TotalSecs		= new Timer();
	static private Timer	st_ResendWait_SingleSecs		= new Timer();
	static private float	st_fResendWait_SingleTimeExtra	= 0.0f;



	/// <summary>
	/// The error and code of the command that armed the round. Commands added during a running
	/// round do not overwrite them.
	/// </summary>
	static private ErrorType	st_ErrType	= ErrorType.Default;
	static private int			st_iErrorCode	= 0;



	/// <summary>
	/// 外部可查詢當前的網路狀態
	/// </summary>
	static public bool IsResending {
		get {
			// Covers both the one-frame gap before Update picks up a request and the running
			// round. While this is true, AddResendCmd only appends.
			return st_bIs_ShouldResend || st_bIs_HandlingResend;
		}
	}

	/// <summary>
	/// 檢查是否為不能重送的cmd
	/// </summary>
	static private bool IsDoNeedResendCmd( string sResendCmd ) {
		// Matching is a substring search for "cmd":"<name>" inside the command string. It only
		// hits JSON written with no space after the colon, and the first match rejects the
		// command.
		foreach ( string sDontResendCmd in NetworkConnt.Instance.rd_DoNotResendCmdAry ) {
			if ( sResendCmd.IndexOf( "\"cmd\":\"" + sDontResendCmd + "\"" ) >= 0 ) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// 外部新增要求重送的cmd
	/// </summary>
	/// <param name="sResendCmd"> 要求重送的cmd </param>
	/// <param name="ErrType"> 造成重送的原因 </param>
	/// <param name="iErrorCode"> 原因的代碼 </param>
	static public void AddResendCmd( string sResendCmd, ErrorType ErrType, int iErrorCode ) {
		Debug.LogError("AddResendCmd start - " + sResendCmd + ", " + ErrType + ", " + iErrorCode );

		if ( IsDoNeedResendCmd( sResendCmd ) == false ) {
			Debug.LogError("Don't need resend " + sResendCmd);
			return;
		}

		Debug.LogError("NetworkForDisconnect.getIsReconnectMsgShow() - " + NetworkForDisconnect.getIsReconnectMsgShow() );
		// While the reconnect message is showing, new failures are dropped instead of queued.
		if ( !NetworkForDisconnect.getIsReconnectMsgShow() && st_sResendCmdList != null ) {
			Debug.LogError("st_sResendCmdList.Contains( sResendCmd ) - " + st_sResendCmdList.Contains( sResendCmd ) );
			if ( !st_sResendCmdList.Contains( sResendCmd ) ) {
				Debug.LogError("AddResendCmd " + sResendCmd );
				st_sResendCmdList.Add( sResendCmd );

				Debug.LogError("IsResending " + IsResending );
				// Only the first add while idle resets the round flags and records the error.
				// Later adds just join the running round.
				if ( IsResending == false ) {
					st_bIs_ResendDone		= false;
					st_bIs_HandlingResend	= false;
				
					// Only a NetwortFail with code 2 resends at the start of the round. Every
					// other cause waits one full interval first.
					if ( ErrType == ErrorType.NetwortFail && iErrorCode == 2 ) {
						st_bIs_ShouldResendNow	= true;
					}
					Debug.LogError("st_bIs_ShouldResendNow " + st_bIs_ShouldResendNow );

					st_bIs_ShouldResend	= true;
					Debug.LogError("st_bIs_ShouldResend " + st_bIs_ShouldResend );

					st_ErrType		= ErrType;
					st_iErrorCode	= iErrorCode;
				}
			}
		}
	}

	/// <summary>
	/// 外部移除已送成功的cmd
	/// </summary>
	static public void RemoveResendCmd( string sResendCmd ) {
		// Callers remove a command once it succeeds. A string that was never queued is ignored,
		// and only the first equal entry is removed.
		if ( st_sResendCmdList.Contains( sResendCmd ) ) {
			st_sResendCmdList.Remove( sResendCmd );
		}
	}

	/// <summary>
	/// 送出cmd
	/// </summary>
	static private void ResendCmds() {
		Debug.LogError("st_sResendCmdList.Count: " + st_sResendCmdList.Count );

		// Iterates over a copy, so changes to the queue while commands are being sent cannot
		// disturb the loop.
		List<string> sResendCmdList	= new List<string>( st_sResendCmdList );
		foreach ( string sResendCmd in sResendCmdList ) {
			Debug.LogError("ResendCmd: " + sResendCmd );
			NetworkConnt.Instance.sendCmd( CMD.DEFAULT, sResendCmd, CmdData.LEVEL.IGNORE );
		}
	}

	/// <summary>
	/// 直接移除全部的cmd，讓外部呼叫端判定要怎麼處理接下來的任務
	/// </summary>
	static private void RemoveAllResendCmds() {
		if ( st_sResendCmdList != null ) {
			st_sResendCmdList.Clear();
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Outside network mode no frame advances the round, and the flags stay as they are.
		if ( GameManager.m_bIsNetworkMode ) {
			if ( st_bIs_ShouldResend ) {
				st_bIs_HandlingResend	= true;
				Debug.LogError("st_bIs_HandlingResend " + st_bIs_HandlingResend );

				st_bIs_ShouldResend	= false;
			
				// Both timers restart here, so the 48-second and per-interval limits are measured
				// from the start of the round.
				st_ResendWait_TotalSecs.Reset();
				st_ResendWait_SingleSecs.Reset();

				if ( st_bIs_ShouldResendNow ) {
					st_bIs_ShouldResendNow	= false;
				
					ResendCmds();
				}

				st_fResendWait_SingleTimeExtra	= Random.Range( 0.0f, con_fResendWait_SingleTimeExtraMax );
				Debug.LogError("st_fResendWait_SingleTimeExtra " + st_fResendWait_SingleTimeExtra );
			}

			if ( st_bIs_HandlingResend ) {
				// An empty queue is checked first, so a round whose commands all succeeded ends as
				// done even if a limit has also passed.
				if ( st_sResendCmdList.Count == 0 ) {
					Debug.LogError("st_sResendCmdList.Count = " + st_sResendCmdList.Count );

					st_bIs_HandlingResend	= false;
					st_bIs_ResendDone		= true;
					Debug.LogError("st_bIs_HandlingResend " + st_bIs_HandlingResend );
				} else if ( st_ResendWait_TotalSecs.GetTime() > con_fResendWait_TotalTimeMax ) {
					Debug.LogError("TotalSecs: " + st_ResendWait_TotalSecs.GetTime() + " > TotalTimeMax:" + con_fResendWait_TotalTimeMax );
				
					// 全部的wait都沒有成功回應，直接發斷線判定
					if ( !NetworkForDisconnect.getIsReconnectMsgShow() ) {
						m_pNetwork.SetDisconnect( st_ErrType, st_iErrorCode );
					}
					
					RemoveAllResendCmds();
					
					st_bIs_HandlingResend	= false;
					st_bIs_ResendDone		= true;
				} else if ( st_ResendWait_SingleSecs.GetTime() > ( con_fResendWait_SingleTimeBase + st_fResendWait_SingleTimeExtra ) ) {
					Debug.LogError("SingleSecs: " + st_ResendWait_SingleSecs.GetTime() + " > SingleTimeMax" + ( con_fResendWait_SingleTimeBase + st_fResendWait_SingleTimeExtra ) );
					Debug.LogError("TotalSecs: " + st_ResendWait_TotalSecs.GetTime() );
					ResendCmds();
					st_ResendWait_SingleSecs.Reset();

					st_fResendWait_SingleTimeExtra	= Random.Range( 0.0f, con_fResendWait_SingleTimeExtraMax );
					Debug.LogError("st_fResendWait_SingleTimeExtra " + st_fResendWait_SingleTimeExtra );
				}
			}
		}
	}
}
