/*
 * Handles the replies to lobby and game commands sent through Ark.ArkClient, with one callback per
 * command and all of them sharing the same six-parameter signature. Most callbacks log the status
 * and return early when it is not Ok. They then run CmdStrToDicParser to split the reply into a
 * code object and a data object, and hand one of these to a matching receive method or event on
 * this partial class. Several callbacks differ: some keep going after a failed status, some check
 * GetCmdErrorCode first to divert error replies, and some only set or clear member flags such as
 * m_bIsGetingFriends, which are state shared across the class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;

public partial class NetworkConnt
{
	#region parser

	/// <summary>
	/// Unlike most callbacks here, a failed status does not return early. The error is logged, and
	/// the reply is still parsed and passed on to recevieECHO. Only the code part reaches the
	/// receiver; the parsed data part is dropped.
	/// </summary>
	private void EchoCmdCallback(string   sArkType, 
	                             Ark.ArkClient.ResultStatus status, 
	                             JSON cmdData, 
	                             string sSN,
	                             WWW www,
	                             JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("EchoCmdCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
		}
		else 
		{
			Debug.Log ("EchoCmdCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		// CmdStrToDicParser fills both argument objects from the reply, with sSN passed along.
		// Each callback then reads only the parts it needs: the code, m_Data (the dictionary form)
		// or m_ListData (the list form).
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);
		this.recevieECHO (_codeArgs);
	}

	private void GetUserInfoCallback(string sArkType, 
	                                 Ark.ArkClient.ResultStatus status, 
	                                 JSON cmdData, 
	                                 string sSN,
	                                 WWW www,
	                                 JSON extraLocalData)
	{
		// A failed status returns before parsing, so recevieUserInfo is not called on that path.
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("GetUserInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("GetUserInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);
		// m_Data is passed without a null check, unlike StartGameCallback, which skips its
		// receiver when the reply has no data object.
		this.recevieUserInfo (_dataArgs.m_Data);
	}

	private void GetGamesInfoCallback(string sArkType, 
	                                  Ark.ArkClient.ResultStatus status, 
	                                  JSON cmdData, 
	                                  string sSN,
	                                  WWW www,
	                                  JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("GGetGamesInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("GGetGamesInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs  _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);
		// The games list arrives as m_ListData, the list form of the parsed reply, rather than
		// m_Data.
		this.recevieGetGamesInfo (_dataArgs.m_ListData);
	}

	private void StartGameCallback(string sArkType, 
	                               Ark.ArkClient.ResultStatus status, 
	                               JSON cmdData, 
	                               string sSN,
	                               WWW www,
	                               JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("StartGameCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("StartGameCallback: sArkType=" + sArkType + 
			           " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + 
			           sSN);
		}

		// A nonzero error code does not stop processing. The failure flag and the code, cast to
		// CodeStatus, are recorded, and the reply is still parsed and handed to receiveStartGame
		// if it has data. For example, error code 7 leaves m_bIsStartGameFail true and
		// m_StartGameCodeStatus equal to (CodeStatus)7.
		if (GetCmdErrorCode(cmdData) != 0)
		{
			Debug.LogError ("m_bIsStartGameFail = true;");
			m_bIsStartGameFail = true;
			m_StartGameCodeStatus = (CodeStatus)GetCmdErrorCode (cmdData);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser (cmdData, sSN, _codeArgs, _dataArgs);

		// Exceptions thrown while receiveStartGame handles the data are caught here. They are
		// logged with their stack trace and reported through ShowExceptionErrorWithId tagged with
		// CMD.START_GAME, so they do not leave this callback.
		try 
		{
			if (_dataArgs.m_Data != null) 
			{
                receiveStartGame(_dataArgs.m_Data);
			} else
            {
                // A reply with no data object is only logged. receiveStartGame is skipped, and no
                // ShowExceptionErrorWithId report is made on this path.
                Debug.LogError(" -------------------------[NetworkConnt_CallBack] _dataArgs.m_Data != null ------------------------- ");
            }
        }
		catch( Exception ex )
		{
			Debug.LogError( ex.Message );
			Debug.LogError( ex.StackTrace );
			this.ShowExceptionErrorWithId(CMD.START_GAME);
		}
	}

    private void EnterBonusGameCallback(string sArkType, 
	                                    Ark.ArkClient.ResultStatus status, 
	                                    JSON cmdData, 
	                                    string sSN,
	                                    WWW www,
	                                    JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("EnterBonusGameCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("EnterBonusGameCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}
		// The received flag is set for every Ok reply, whether or not tournament mode is on. A
		// failed status returns above and leaves it unchanged.
		m_bIsEnterBonusReceived = true;
        // Outside PK tournament mode the reply body is not parsed at all. Only in that mode are
        // the parsed data and result code forwarded to BattleTourCtrl.Instance.CheckStartGameData.
        if (gameData.IsPKTournament)
        {
            ReceiveCodeArgs _codeArgs = new ReceiveCodeArgs();
            ReceiveDataArgs _dataArgs = new ReceiveDataArgs();
            CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);

            if (_dataArgs != null)
            {
                BattleTournament.BattleTourCtrl.Instance.CheckStartGameData(_dataArgs.m_Data, _dataArgs.m_iCode);
            }
        }
    }

	private void EnterFeverGameCallback(string sArkType, 
	                                    Ark.ArkClient.ResultStatus status, 
	                                    JSON cmdData, 
	                                    string sSN,
	                                    WWW www,
	                                    JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("EnterFeverGameCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("EnterFeverGameCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		m_bIsEnterFeverGameReceived = true;
		// This callback has the same shape as EnterBonusGameCallback, plus a cancelLoading call
		// that runs on every Ok reply, in tournament mode or not, before the tournament check.
		NetworkForDisconnect.cancelLoading();

        if (gameData.IsPKTournament)
        {
            ReceiveCodeArgs _codeArgs = new ReceiveCodeArgs();
            ReceiveDataArgs _dataArgs = new ReceiveDataArgs();
            CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);

            if (_dataArgs != null)
            {
                BattleTournament.BattleTourCtrl.Instance.CheckStartGameData(_dataArgs.m_Data, _dataArgs.m_iCode);
            }
        }
    }

    #region fever: enter next level 
    private void EnterNextLevelCallback(string sArkType, 
	                                    Ark.ArkClient.ResultStatus status, 
	                                    JSON cmdData, 
	                                    string sSN,
	                                    WWW www,
	                                    JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("EnterNextLevelCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("EnterNextLevelCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);
		// Only the data object is passed. EnterFeverNextLevelCallback below also forwards the
		// parsed result code.
		this.recevieEnterNextLevel (_dataArgs.m_Data);
	}

	private void EnterFeverNextLevelCallback(string   sArkType, 
	                                         Ark.ArkClient.ResultStatus status, 
	                                         JSON cmdData, 
	                                         string sSN,
	                                         WWW www,
	                                         JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("EnterFeverNextLevelCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("EnterFeverNextLevelCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser (cmdData, sSN, _codeArgs, _dataArgs);
		this.recevieFeverNextLevel ( _dataArgs.m_Data, _dataArgs.m_iCode );
	}
	#endregion

	private void SpinCmdCallback(string   sArkType, 
	                             Ark.ArkClient.ResultStatus status, 
	                             JSON cmdData, 
	                             string sSN,
	                             WWW www,
	                             JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("SpinCmdCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("SpinCmdCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		// In PK tournament mode an error reply does not lead to a disconnect. If a listener is
		// subscribed, the parsed reply goes to ListenSpinCallbackEvent. In either case recevieSpin
		// is skipped.
		if( gameData.IsPKTournament && GetCmdErrorCode(cmdData) != 0 ){

             if( this.ListenSpinCallbackEvent != null ){
				ReceiveDataArgs _pkDataArgs  = new ReceiveDataArgs();
				ReceiveCodeArgs  _pkCodeArgs  = new ReceiveCodeArgs();
				CmdStrToDicParser (cmdData, sSN, _pkCodeArgs, _pkDataArgs);
				this.ListenSpinCallbackEvent( this , _pkDataArgs );
			}
			// This return sits outside the listener check, so with no subscriber the error reply
			// gets no handling beyond the log line above.
			return;
		}

		// Outside tournament mode, any nonzero error code ends the spin with a disconnect. The
		// code passed to SetDisconnect is offset by 510000, so server error 12 becomes 510012. The
		// empty strings and the final true are fixed arguments.
		if ( GetCmdErrorCode(cmdData) != 0 ) {

            int iCode = 510000 + GetCmdErrorCode(cmdData);
            SetDisconnect (ErrorType.GameSeverReturnErr, iCode,string.Empty, string.Empty, string.Empty, true);
			return;
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();

		// Only a reply with error code 0 reaches this point. recevieSpin runs first, and the same
		// parsed args then go to ListenSpinCallbackEvent, so listeners are notified only after
		// recevieSpin returns.
		CmdStrToDicParser (cmdData, sSN, _codeArgs, _dataArgs);
		this.recevieSpin ( _dataArgs.m_Data );

		if ( this.ListenSpinCallbackEvent != null )
		{
			this.ListenSpinCallbackEvent( this , _dataArgs );
		}
	}

	private void GetSpecialBonusCallback(string sArkType, 
	                                     Ark.ArkClient.ResultStatus status, 
	                                     JSON cmdData, 
	                                     string sSN,
	                                     WWW www,
	                                     JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("GetSpecialCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("GetSpecialCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);
		// A failed status returns early above; on success only the data object is forwarded,
		// without a null check.
		this.recevieGetSpecialBonus (_dataArgs.m_Data);
	}

	private void GetFriendCallback(string sArkType, 
	                               Ark.ArkClient.ResultStatus status, 
	                               JSON cmdData, 
	                               string sSN,
	                               WWW www,
	                               JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("GetFriendCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("GetFriendCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser (cmdData, sSN, _codeArgs, _dataArgs);
		this.recevieGetFriends(_dataArgs.m_Data);
		// Both flags are updated only after recevieGetFriends returns, and only on an Ok status. A
		// failed status returns early above and leaves m_bIsGetingFriends and
		// m_bIsGetFriendReceived unchanged.
		m_bIsGetingFriends = false;
		m_bIsGetFriendReceived = true;
	}

	private void AddFriendCallback(string   sArkType, 
	                               Ark.ArkClient.ResultStatus status, 
	                               JSON cmdData, 
	                               string sSN,
	                               WWW www,
	                               JSON extraLocalData)
	{
		// A failed status does not return here. The reply is parsed either way and both parsed
		// objects go to ReceiveInviteFriendCodeEvent, so subscribers also receive the code for
		// failed calls.
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("AddFriendCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
		}
		else 
		{
			Debug.Log ("AddFriendCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);

		// The event is raised only when it has a subscriber, because invoking a null delegate
		// throws a NullReferenceException. The same guard appears before every event raised in
		// this file.
		if (this.ReceiveInviteFriendCodeEvent != null)
		{
			this.ReceiveInviteFriendCodeEvent (_codeArgs, _dataArgs);
		}
	}

	private void DeleteFriendCallback(string   sArkType, 
	                                  Ark.ArkClient.ResultStatus status, 
	                                  JSON cmdData, 
	                                  string sSN,
	                                  WWW www,
	                                  JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("DeleteFriendCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
		}
		else 
		{
			Debug.Log ("DeleteFriendCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);

		if (this.ReceiveDeleteFriendCodeEvent != null)
		{
			// Only the code object is sent, with this as sender; the parsed data is discarded.
			this.ReceiveDeleteFriendCodeEvent (this,_codeArgs);
		}
	}

	private void AcceptFriendCallback(string   sArkType, 
	                                  Ark.ArkClient.ResultStatus status, 
	                                  JSON cmdData, 
	                                  string sSN,
	                                  WWW www,
	                                  JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("AcceptFriendCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
		}
		else 
		{
			Debug.Log ("AcceptFriendCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser (cmdData, sSN, _codeArgs, _dataArgs);

		// The check-friend args are built only when someone listens. They copy the result code and
		// description. m_bCanSend becomes true only when the reply data has a gift_status entry
		// that IsCanSendByGiftStatus accepts. With no data object or no gift_status key, the flag
		// keeps the value it was given when the args were constructed.
		if (this.ReceiveCheckFriendEvent != null)
		{
			Debug.Log(" this.ReceiveCheckFriendEvent != null ");
			ReceiveCheckFriendArgs _fdArgs	= new ReceiveCheckFriendArgs();
			_fdArgs.m_iCode = _codeArgs.m_iCode;
			_fdArgs.m_sDescribe = _codeArgs.m_sDescribe;

			if (_dataArgs.m_Data != null)
			{
				IDictionary userInfo = _dataArgs.m_Data;
				if (userInfo.Contains ("gift_status"))
				{
					// Convert.ToInt32 accepts the value whether the parser stored it as a number
					// or as a numeric string, so 3 and "3" both give 3.
					int iGiftStatus = Convert.ToInt32 (userInfo ["gift_status"]);

					if (IsCanSendByGiftStatus (iGiftStatus))
					{
						_fdArgs.m_bCanSend = true;
					}
				}
				Debug.Log ("fdArgs.m_bCanSend: " + _fdArgs.m_bCanSend);
			}
			this.ReceiveCheckFriendEvent (this, _fdArgs);
		}
	}

    private void UpdateUserInfoCallback(string sArkType, 
	                                    Ark.ArkClient.ResultStatus status, 
	                                    JSON cmdData, 
	                                    string sSN,
	                                    WWW www,
	                                    JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("UpdateUserInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
		}
		else 
		{
			Debug.Log ("UpdateUserInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser (cmdData, sSN, _codeArgs, _dataArgs);
		// The in-progress flag is cleared on every reply, failed status included, because this
		// method never returns early. The parsed code is then reported through ReceiveCodeEvent.
		m_bIsUpdatingUserInfo = false;
		if (this.ReceiveCodeEvent != null)
		{
			this.ReceiveCodeEvent (this,_codeArgs);
		}
	}

	private void SendGiftCallback(string   sArkType, 
	                              Ark.ArkClient.ResultStatus status, 
	                              JSON cmdData, 
	                              string sSN,
	                              WWW www,
	                              JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("UpdateUserInfoFriendCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
		}
		else 
		{
			Debug.Log ("UpdateUserInfoFriendCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser (cmdData, sSN, _codeArgs, _dataArgs);

		// Three notifications follow in a fixed order: the raw code through ReceiveCodeEvent, then
		// a check-friend update, then recevieSendGift when the reply has data. A failed status
		// reaches all three.
		if (this.ReceiveCodeEvent != null)
		{
			this.ReceiveCodeEvent( this,_codeArgs );
		}

		// These args always report m_bSuccess true and m_bCanSend false, whatever the code or
		// status. Only m_iCode carries the server result; m_sDescribe is not copied here, unlike
		// in AcceptFriendCallback.
		ReceiveCheckFriendArgs _fdArgs	= new ReceiveCheckFriendArgs ();
		_fdArgs.m_iCode = _codeArgs.m_iCode;
		_fdArgs.m_bCanSend = false;
		_fdArgs.m_bSuccess = true;

		if (this.ReceiveCheckFriendEvent != null) 
		{
			this.ReceiveCheckFriendEvent (this,_fdArgs);
		}

		if (_dataArgs.m_Data != null) 
		{
			// recevieSendGift gets both the code and the data, but it runs only when the parsed
			// reply has a data object.
			this.recevieSendGift (_codeArgs, _dataArgs.m_Data);
		}
	}

	private void CollectGiftCallback(string   sArkType, 
	                                 Ark.ArkClient.ResultStatus status, 
	                                 JSON cmdData, 
	                                 string sSN,
	                                 WWW www,
	                                 JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("CollectGiftCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("CollectGiftCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);
		// The data object is forwarded without a null check, after the early return on a failed
		// status.
		this.recevieCollectGift (_dataArgs.m_Data);
	}

	private void GetGiftInfoCallback(string sArkType, 
	                                 Ark.ArkClient.ResultStatus status, 
	                                 JSON cmdData, 
	                                 string sSN,
	                                 WWW www,
	                                 JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("GetGiftInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("GetGiftInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);
		this.recevieGetGiftInfo (_dataArgs.m_Data);
		// m_bIsGetingGifts is cleared only on the Ok path, after recevieGetGiftInfo returns. A
		// failed status returns before this line and leaves the flag unchanged.
		m_bIsGetingGifts = false;

	}

	private void GetGlobalRankCallback(string   sArkType, 
	                                   Ark.ArkClient.ResultStatus status, 
	                                   JSON cmdData, 
	                                   string sSN,
	                                   WWW www,
	                                   JSON extraLocalData)
	{
		// There is no early return on failure, so parsing and the code event happen for every
		// reply.
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("GetGiftInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);

		}
		else 
		{
			Debug.Log ("GetGiftInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);
		// A zero code first hands the data to recevieGlobalRank and then raises ReceiveCodeEvent.
		// Any other code raises only the event. Rank data is therefore applied only on success,
		// while subscribers are told about both outcomes.
		if( _codeArgs.m_iCode == 0 ){

			recevieGlobalRank ( _dataArgs.m_Data );

            if (this.ReceiveCodeEvent != null)
            {
                this.ReceiveCodeEvent(this, _codeArgs);
            }
        }
		else{
			if (this.ReceiveCodeEvent != null)
			{
				this.ReceiveCodeEvent (this,_codeArgs);
			}
		}
	}

	private void ResetCmdCallback(string   sArkType, 
	                              Ark.ArkClient.ResultStatus status, 
	                              JSON cmdData, 
	                              string sSN,
	                              WWW www,
	                              JSON extraLocalData)
	{
		// Status and reply are both ignored: every reply, failed or not, sets the loading value to
		// 0.
		NetworkForDisconnect.setLoading (0f);
	}

	private void EnterSPGameCallback(string   sArkType, 
	                                 Ark.ArkClient.ResultStatus status, 
	                                 JSON cmdData, 
	                                 string sSN,
	                                 WWW www,
	                                 JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("EnterSPGameCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("EnterSPGameCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);
		// The data object is forwarded without a null check, unlike StartSPGameCallback below.
		this.recevieEnterSpBonusGame(_dataArgs.m_Data);
	}

	private void StartSPGameCallback(string   sArkType, 
	                                 Ark.ArkClient.ResultStatus status, 
	                                 JSON cmdData, 
	                                 string sSN,
	                                 WWW www,
	                                 JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("StartSPGameCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("StartSPGameCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);

		try 
		{
			// A missing data object skips recevieStartSpGame.
			// GameManager.Instance.LoadPassSceneToLobby is called instead, and then the case is
			// logged.
			if (_dataArgs.m_Data != null) 
			{
				this.recevieStartSpGame(_dataArgs.m_Data);
			}
			else
			{
                GameManager.Instance.LoadPassSceneToLobby();
				Debug.LogError(" -------------------------[NetworkConnt_CallBack] [StartSPGameCallback] _dataArgs.m_Data != null ------------------------- ");
			}
		} catch(Exception ex)
		{
			// Exceptions from recevieStartSpGame or the lobby load are only logged here. Unlike
			// StartGameCallback, no ShowExceptionErrorWithId call is made.
			Debug.LogError( ex.Message );
			Debug.LogError( ex.StackTrace );			
		}

	}

	#region playLuckCommand

	private void BeginSessionCallback(string   sArkType, 
	                                  Ark.ArkClient.ResultStatus status, 
	                                  JSON cmdData, 
	                                  string sSN,
	                                  WWW www,
	                                  JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("BeginSessionCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("BeginSessionCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);
		// A reply with no data object (an error code) keeps the previous values too.
		IDictionary result = _dataArgs.m_Data;
		if (result == null)
		{
			return;
		}
		// Each key is applied on its own, so a reply with sid but no ssn updates m_sSessionID and
		// keeps the old m_iSessionSN. A key that reads as null leaves its field unchanged.
		if (result ["sid"] != null) 
		{
			this.m_sSessionID = Convert.ToString (result ["sid"]);
		}
		if (result ["ssn"] != null) 
		{
			// Convert.ToInt32 accepts ssn whether it was parsed as a number or as a numeric
			// string; for example, both 42 and "42" store 42.
			this.m_iSessionSN = Convert.ToInt32 (result ["ssn"]);
		}
		Debug.Log ("BEGIN_SESSION: success sid: " + m_sSessionID + ", ssn: " + m_iSessionSN);
	}

	private void EndSessionCallback(string   sArkType, 
	                                Ark.ArkClient.ResultStatus status, 
	                                JSON cmdData, 
	                                string sSN,
	                                WWW www,
	                                JSON extraLocalData)
	{
		// This callback only logs the outcome. The reply is not parsed, and m_sSessionID and
		// m_iSessionSN are left untouched.
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("EndSessionCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("EndSessionCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}
	}

	#endregion playLuckCommand

	#region shareLuck
	private void ShareLuckCallback(string   sArkType, 
	                               Ark.ArkClient.ResultStatus status, 
	                               JSON cmdData, 
	                               string sSN,
	                               WWW www,
	                               JSON extraLocalData)
	{
		// This callback only logs the outcome; nothing is parsed or forwarded.
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("EndSessionCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("EndSessionCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}
	}
	#endregion shareLuck

	private void GetCouponCallback(string sArkType, 
	                               Ark.ArkClient.ResultStatus status, 
	                               JSON cmdData, 
	                               string sSN,
	                               WWW www,
	                               JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("GetCouponCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("GetCouponCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}
		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);
		// Coupons, like the games list, come from m_ListData, the list form of the parsed reply.
		this.recevieGetCoupons (_dataArgs.m_ListData);
	}

	private void CollectCouponCallback(string sArkType, 
	                                   Ark.ArkClient.ResultStatus status, 
	                                   JSON cmdData, 
	                                   string sSN,
	                                   WWW www,
	                                   JSON extraLocalData)
	{
		ReceiveCollectCouponArgs _ccdArgs	= new ReceiveCollectCouponArgs ();
		ReceiveCodeArgs  _codeArgs    		= new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    		= new ReceiveDataArgs();
		// Parsing runs before the status check and nothing returns early. receiveCollectCoupon is
		// therefore called for every reply, failed ones included, with whatever code and data the
		// parser produced.
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("CollectCouponCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
		}
		else 
		{
			Debug.Log ("CollectCouponCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		this.receiveCollectCoupon (_codeArgs, _dataArgs.m_Data);
	}

	private void AddMultiFriendCallback(string sArkType, 
	                                    Ark.ArkClient.ResultStatus status, 
	                                    JSON cmdData, 
	                                    string sSN,
	                                    WWW www,
	                                    JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("AddMultiFriendCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("AddMultiFriendCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}
		// Only an Ok reply sets m_bIsQueryFriendReceived. The body is not parsed, and a failed
		// status leaves the flag unchanged.
		this.m_bIsQueryFriendReceived = true;
	}

	private void CashItemCallback(string sArkType, 
	                              Ark.ArkClient.ResultStatus status, 
	                              JSON cmdData, 
	                              string sSN,
	                              WWW www,
	                              JSON extraLocalData)
	{
		ReceiveCodeArgs  _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("CashItemCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			_codeArgs.m_iCode = -1;
			_codeArgs.m_sDescribe = www.error;
		}
		else 
		{
			Debug.Log ("CashItemCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
			_codeArgs.m_iCode = 0;
		}

		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);
		this.recevieCashItem (_codeArgs, _dataArgs.m_Data);
	}

	private void GetItemInfoCallback(string sArkType, 
	                                 Ark.ArkClient.ResultStatus status, 
	                                 JSON cmdData, 
	                                 string sSN,
	                                 WWW www,
	                                 JSON extraLocalData)
	{
		if (status != Ark.ArkClient.ResultStatus.Ok) 
		{
			Debug.LogError("GetItemInfoCallback: arkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
			return;
		}
		else 
		{
			Debug.Log ("GetItemInfoCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
		}

		ReceiveCodeArgs   _codeArgs    = new ReceiveCodeArgs();
		ReceiveDataArgs   _dataArgs    = new ReceiveDataArgs();
		CmdStrToDicParser(cmdData, sSN, _codeArgs, _dataArgs);
		// A failed status returns early above; on success the data object is forwarded without a
		// null check.
		this.recevieGetItemInfo(_dataArgs.m_Data);
	}

	#endregion
}
