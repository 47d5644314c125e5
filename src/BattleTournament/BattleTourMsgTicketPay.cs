/*
 * Shows a tournament room's ticket prompt. On open it reads ticket counts, room ID, extend round
 * and room type from the window data, then sets the free-pass markers and the join-button sprites.
 * Each join button either closes the prompt and opens the ticket shop when the balance is short,
 * or asks the lobby to join at round 1 or at the extend round. m_bIsRequestEnter locks both join
 * buttons and the close button from the join request until ResetCanPress or the next open clears
 * it. ShowTicketAnimation later plays the deduction for the amount of that request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace BattleTournament
{
	public class BattleTourMsgTicketPay : BattleTourMsgBase
	{
		private enum Sound
		{
			BUTTON_CLICK = 3,
		};
		
		
		const int 					m_const_iStartRound		= 1;
		
		public UILabel 				m_PlayerCureentTicketsNum;

		public UILabel 				m_StartRoundOneNeedTicketsNum;
		public UILabel				m_StartRoundFourNeedTicketsNum;

		public UISprite				m_JoinRoundOneBtnBG;
		public UISprite				m_JoinRoundFourBtnBG;
		public UIButton				m_JoinRoundOneBtn;
		public UIButton				m_JoinRoundFourBtn;
		public string 				m_JoinBtnEnoughSprite;
		public string 				m_JoinBtnNotEnoughSprite;

		
		public GameObject			m_RoundOneNeedTicketObj;
		public GameObject			m_RoundFourNeedTicketObj;
		public GameObject			m_RoundOneFreePassObj;
		public GameObject			m_RoundFourFreePassObj;
		
		private int 				m_iPlayerCurrentTickets;
		private int 				m_iStartRoundOneNeedTickets;
		private int 				m_iStartRoundFourNeedTickets;
		private string 				m_strRoomID;
		private int					m_iExtendRound;
		private BattleType			m_BattleType;
		/// <summary>
		/// Ticket cost of the last join request, kept so ShowTicketAnimation can show the deduction
		/// after the request is sent.
		/// </summary>
		private int					m_iNeedTicket;
		private bool				m_bIsRequestEnter;
		
		
		// UI 註冊事件
		public override void OnOpenWindowEvent()
		{
			this.gameObject.SetActive(true);
			// A reopened window starts unlocked even if an earlier request never received
			// ResetCanPress.
			m_bIsRequestEnter = false;
			
			// 取得需要門票數量
			m_iStartRoundOneNeedTickets 	= m_data.ToInt ("start_round_one_need_tickets");
			m_iPlayerCurrentTickets 		= m_data.ToInt ("player_current_tickets_count");
			m_iStartRoundFourNeedTickets	= m_data.ToInt ("extend_round_ticket");
			
			m_iExtendRound					= m_data.ToInt ("extend_round");
			
			// 取得房間ID
			m_strRoomID						= m_data.ToString ("room_id");
			
			// 取得遊戲種類
			string k 						= m_data.ToString ("room_type");

			// Only the exact string SLOTS selects slots; any other value is treated as TABLE.
			if(k == "SLOTS")
			{
				// 拉霸
				m_BattleType = BattleType.SLOTS;
			}
			else
			{
				// 桌遊
				m_BattleType = BattleType.TABLE;
			}
			
			
			// 我的門票數量
			m_PlayerCureentTicketsNum.text = m_iPlayerCurrentTickets.ToString ();
			
			// 需求門票數量
			m_StartRoundOneNeedTicketsNum.text = m_iStartRoundOneNeedTickets.ToString ();
			m_StartRoundFourNeedTicketsNum.text = m_iStartRoundFourNeedTickets.ToString ();
			
			// 依門票需求數判斷是否為免費活動;
			if(m_iStartRoundOneNeedTickets <= 0) // 免費活動
			{
				// The free-pass objects are switched on here and switched back off for a paid
				// event, so a reused window shows the current event's look.
				m_RoundOneNeedTicketObj.SetActive (false);
				m_RoundOneFreePassObj.SetActive (true);
			}
			else
			{
				m_RoundOneNeedTicketObj.SetActive (true);
				m_RoundOneFreePassObj.SetActive (false);
			}
			
			if(m_iStartRoundFourNeedTickets <= 0)// 免費活動
			{
				m_RoundFourNeedTicketObj.SetActive (false);
				m_RoundFourFreePassObj.SetActive (true);
			}
			else
			{
				m_RoundFourNeedTicketObj.SetActive (true);
				m_RoundFourFreePassObj.SetActive (false);
			}
			
			// 依門票餘額判斷按鈕Active
			if(m_iPlayerCurrentTickets < m_iStartRoundOneNeedTickets)
			{
				m_JoinRoundOneBtnBG.spriteName = m_JoinBtnNotEnoughSprite;
				m_JoinRoundOneBtn.normalSprite = m_JoinBtnNotEnoughSprite;
			}
			else
			{
				m_JoinRoundOneBtnBG.spriteName = m_JoinBtnEnoughSprite;
				m_JoinRoundOneBtn.normalSprite = m_JoinBtnEnoughSprite;
			}

			if(m_iPlayerCurrentTickets < m_iStartRoundFourNeedTickets)
			{
				m_JoinRoundFourBtnBG.spriteName = m_JoinBtnNotEnoughSprite;
				m_JoinRoundFourBtn.normalSprite = m_JoinBtnNotEnoughSprite;
			}
			else
			{
				m_JoinRoundFourBtnBG.spriteName = m_JoinBtnEnoughSprite;
				m_JoinRoundFourBtn.normalSprite = m_JoinBtnEnoughSprite;
			}
		}

		public void ClickJoinRoomAndSelectRoundOneBtn()
		{
			if(m_bIsRequestEnter == true)
			{
				return;
			}

			PlayButtonClickSound ();
			
			// The prompt closes before the shop opens, and no lock is set on this path.
			if( m_iPlayerCurrentTickets < m_iStartRoundOneNeedTickets )// 門票不足, 開啟購買門票視窗
			{
				OnClose();
				OpenBuyTicketWindow (); // 跳轉到購買頁面
				
			}
			else // 呼叫伺服器請求進入房間
			{
				EnterGame(m_const_iStartRound,m_iStartRoundOneNeedTickets);
			}
		}

		public void ClickJoinRoomAndSelectRoundFourBtn()
		{
			if(m_bIsRequestEnter == true)
			{
				return;
			}

			PlayButtonClickSound ();
			
			if( m_iPlayerCurrentTickets < m_iStartRoundFourNeedTickets )// 門票不足, 開啟購買門票視窗
			{
				OnClose();
				OpenBuyTicketWindow (); // 跳轉到購買頁面
				
			}
			else // 呼叫伺服器請求進入房間
			{
				// The second option starts at the server-given extend round, not at a fixed round
				// four.
				EnterGame(m_iExtendRound,m_iStartRoundFourNeedTickets);
			}
		}
		
		// 播放按鈕音效
		private void PlayButtonClickSound()
		{
			BattleTourCtrl.Instance.PlaySound (BattleTourDefine.SOUND.BUTTON_CLICK , false);
			
		}
		
		// 播放門票扣款畫面
		private IEnumerator TicketAnimation( int _iNeedTicket )
		{
			// A free entry (cost 0 or less) plays no animation.
			if (_iNeedTicket > 0)
			{
				#region -------------- ticket animation
				// The floating "-N" label is a clone of the balance label, parented beside it so
				// it shares its layout. It is placed 25 units higher, then tweened to 45 units
				// above over 1.3 s while fading out from 1.0 s.
				UILabel effectLabel = Instantiate (m_PlayerCureentTicketsNum) as UILabel;
				effectLabel.transform.parent = m_PlayerCureentTicketsNum.transform.parent;
				Vector3 v3from = m_PlayerCureentTicketsNum.transform.localPosition;
				effectLabel.transform.localPosition = new Vector3 (v3from.x, v3from.y+25.0f, v3from.z);
				effectLabel.transform.localScale 	= m_PlayerCureentTicketsNum.transform.localScale;
				effectLabel.color 					= new Color(0.92f, 0.188f, 255f);
				effectLabel.text 					= "-" + _iNeedTicket.ToString ();
				effectLabel.alignment 				= NGUIText.Alignment.Right;
				
				TweenPosition twp 					= TweenPosition.Begin (effectLabel.gameObject, 1.3f, new Vector3 (v3from.x, v3from.y+45.0f));
				TweenAlpha twa 						= TweenAlpha.Begin (effectLabel.gameObject, 1.0f, 0f);
				twa.delay 							= 1.0f;
				
				// 啟始票
				int currentTicket 					= System.Convert.ToInt16(m_PlayerCureentTicketsNum.text);
				m_PlayerCureentTicketsNum.text 		= System.Convert.ToString(currentTicket - _iNeedTicket);
				
				// Pulses the balance label up to 1.5x over about 0.2 s, then back to normal size.
				TweenScale twc 						= TweenScale.Begin (m_PlayerCureentTicketsNum.gameObject, 0.3f, new Vector3 (1.5f, 1.5f));
				yield return new WaitForSeconds (0.2f);
				TweenScale tws 						= TweenScale.Begin (m_PlayerCureentTicketsNum.gameObject, 0.2f, new Vector3 (1.0f, 1.0f));
				
				yield return new WaitForSeconds (1.0f);
				#endregion
			}
		}
		
		// 配合伺服器呼叫進入遊戲, DoSomething
		private void EnterGame(int _iRound, int _iNeedTicket)
		{
			// This second guard means a join through either button is sent only once until the
			// lock is cleared.
			if(m_bIsRequestEnter == true)
			{
				return;
			}
			m_bIsRequestEnter = true;
			Debug.Log ("Enter Game", Debug.PrintLevel.all);
			
			// 請求帶入房間
			m_iNeedTicket = _iNeedTicket;
			// The window stays open and locked after this call.
			BattleTourLobby.Instance.JoinGame (m_BattleType, m_strRoomID, _iRound, _iNeedTicket);
		}
		
		
		// 開啟求購門票ＵＩ
		public void OpenBuyTicketWindow()
		{
			Debug.Log ("Open Buy Ticket Window", Debug.PrintLevel.all);
			BattleTourCtrl.Instance.GetPkProductList ();	
		}

		public void UpdateTicketNum(int _ticketNum)
		{
			m_PlayerCureentTicketsNum.text = _ticketNum.ToString ();
			// Updates both the label and the stored balance that the join buttons compare against;
			// the button sprites are not refreshed here.
			m_iPlayerCurrentTickets = _ticketNum;
		}

		public void ShowTicketAnimation ()
		{
			StartCoroutine (TicketAnimation (m_iNeedTicket));
		}

		public void ResetCanPress ()
		{
			m_bIsRequestEnter = false;
		}

		public void ClickCloseWindow()
		{
			if (m_bIsRequestEnter)
			{
				//請求中
				return;
			}

			OnClose();
		}
	}
}
