/*
 * Runs a timed plus-wild sequence as a state machine. ChangeState(INIT) fades the background in,
 * spins wheels 1 to 4 and stops them on a preset layout. It then reveals cover sprites over the
 * origin sprites, starts the panda animations and finally flags the fever core to change to a new
 * fake wheel. SwitchState runs a state's actions at once and may chain straight into the next
 * state. Timed gaps go through Delay, which parks the machine in DELAY until Update sees the timer
 * pass the wait. SetStopWheelInfo and ReceiveSpriteData must supply their arrays before the
 * sequence reaches WHEEL_STOP and SHOW_CHANGE_SPRITE_FEVER.
 */
using System;
using UnityEngine;

// ========================================================================
//                            FortunePanda Plus Wild
//=========================================================================
public class FortunePandaPlusWildCtrl :  MonoBehaviour
{
		public 		GameObject 				m_BackGroundObj;
		public 		GameObject 				m_CoverSpriteObj;
		public 		GameObject 				m_OriginSpriteObj;
		public 		WheelManager 			m_PlusWildWheelManager;
		public 		FortunePandaPandaCtrl 	m_FortunePandaPandaCtrl;

		/// <summary>
		/// FortunePandaFeverCore 初始化需要註冊 event
		/// </summary>
		public 		FortunePandaFeverCore 	m_FortunePandaFeverCore;

		public 		NGUISpriteChange [] 	m_CoverSprite;					// 被變做固定的 sprite
		public 		UISprite [] 			m_OriginSprite;					// 被強制轉為黑色的 origin sprite

		public 		AudioManager 			m_FortunePandaPlusWildCtrlAudioManager;

		/// <summary>
		/// Holds the stop layout that is passed to the wheel manager when the wheels stop.
		/// </summary>
		private 	int[] 					m_FakeWheelAry;

		private 	Timer 					m_Timer = new Timer();
		/// <summary>
		/// The spin and stop loops start at index 1, so with 5 here wheels 1 to 4 move and wheel 0
		/// stays put.
		/// </summary>
		private 	int 					m_iWheelMax = 5;
		private 	int 					m_iSymbolCount = 6;

		public enum 					State : int
		{
				NONE,
				INIT,
				CHANGE_BACKGROUND, 									// 切換 Background
				BEFORE_PLUS_WILD,											// 執行 Plus Wild 前
				WHEEL_SPIN,												// 輪軸開始轉動
				WHEEL_STOP,												// 輪軸停止轉動
				SHOW_CHANGE_SPRITE_FEVER,

				SHOW_PANDA_FEVER,											// 開場播放狀態
				SHOW_FEVER_END,												// 開場播放狀態結束
				END,														// 結束
				SUSPEND,													// 特別狀態使用 -- 行為暫停
				DELAY														// 延遲時間
		}

		/// <summary>
		/// m_NextState only has meaning while m_State is DELAY.
		/// </summary>
		private		State 					m_State = State.NONE;
		private		State 				 	m_NextState = State.NONE;

		private 	float 					m_fDelay;

		private 	TweenPosition 			twp = null;  // twp.ResetTween
		private 	TweenAlpha				twa = null;

		// Use this for initialization
		void Start ()
		{
				if( m_BackGroundObj != null )
				{
						twa = m_BackGroundObj.GetComponent< TweenAlpha >();
						m_BackGroundObj.SetActive(false);
				}
				
				if( m_CoverSpriteObj != null )
				{
						twp = m_CoverSpriteObj.GetComponent< TweenPosition >();
						m_CoverSpriteObj.SetActive(false);
				}

				if( m_OriginSpriteObj != null )
				{
						m_OriginSpriteObj.SetActive(false);
				}
		}

		// Update is called once per frame
		void Update ()
		{
				MainState();
		}
		
		/// <summary>
		/// 整個流程的主要流程
		/// </summary>
		private void MainState()
		{
				switch( m_State )
				{
						// Polls every frame; the stop commands were issued once, when SwitchState
						// entered this state.
						case State.WHEEL_STOP:
								if( m_PlusWildWheelManager.IsAllStop() == false ) 
								{ 
										return; 
								}
								else 
								{
										// 轉動完成 延遲 0.1 等待 bouncing animation play done.
									Delay( 0.1f, State.SHOW_CHANGE_SPRITE_FEVER ); 
								}
						break;
						case State.SUSPEND:
								// SUSPEND holds the machine until ChangeState is called; NONE, END
								// and the other unlisted states also do nothing each frame.
								return;
						case State.DELAY:
								if( m_Timer.IsAbove( m_fDelay, true ) ) 
								{
										SwitchState( m_NextState );
										m_Timer.Reset();
								}
							break;
				}
		}
		
		/// <summary>
		/// 切換狀態進行 動畫, 音效 or 輪軸 的播放
		/// </summary>
		/// <param name="nState">切換的狀態</param>
		private void SwitchState( State nState )
		{
				// The state is stored before the switch, so a case that chains through SwitchState
				// or Delay overwrites it. After the call, m_State is the last state entered.
				m_State = nState;

				switch( m_State )
				{
						case State.INIT:
								// For example, INIT, CHANGE_BACKGROUND, BEFORE_PLUS_WILD,
								// WHEEL_SPIN and DELAY all happen in one call. About 0.5 s later
								// comes WHEEL_STOP; 0.1 s after all wheels stop,
								// SHOW_CHANGE_SPRITE_FEVER; 0.1 s later, SHOW_PANDA_FEVER; then
								// 3.0 s later, SHOW_FEVER_END and END.
								SwitchState( State.CHANGE_BACKGROUND );
								break;
						case State.CHANGE_BACKGROUND:

								if( m_BackGroundObj != null )
								{
										m_BackGroundObj.SetActive( true );
										TweenAlphaResetAndPlay();
								}
								SwitchState( State.BEFORE_PLUS_WILD );
								break;

						case State.BEFORE_PLUS_WILD:
								SwitchState( State.WHEEL_SPIN );
								break;

						case State.WHEEL_SPIN:
								m_Timer.Reset();
								m_FortunePandaPlusWildCtrlAudioManager.PlaySound(1);
								for (int i = 1; i < m_iWheelMax; i++)
								{
										m_PlusWildWheelManager.SpinSingle(i, WheelManager.SpinSpeed.Fast , WheelNew.RotateDirection.Up );
								}
								Delay(0.5f, State.WHEEL_STOP);
								break;

						case State.WHEEL_STOP:
								for (int i = 1; i < m_iWheelMax; i++)
								{
										// The whole m_FakeWheelAry layout is passed for each
										// wheel, so SetStopWheelInfo must have filled it first.
										m_PlusWildWheelManager.StopSingleWithoutPreWinInfo( m_FakeWheelAry, 0, i, WheelStateController.WheelPrewinState.NoPrewin);   
								}
								break;

						case State.SHOW_CHANGE_SPRITE_FEVER:
								m_Timer.Reset();
								if( m_BackGroundObj != null )
								{
										// Restarts the background's alpha tween before the
										// background object is hidden.
										TweenAlphaResetAndPlay();                    
										m_BackGroundObj.SetActive(false);
								}

								// SpriteIndexAry comes from ReceiveSpriteData and must hold at
								// least as many entries as m_CoverSprite.
								SetSpriteIndex( SpriteIndexAry );
								Delay( 0.1f, State.SHOW_PANDA_FEVER );
								break;

						case State.SHOW_PANDA_FEVER:
								m_Timer.Reset();
								m_FortunePandaPandaCtrl.PandaPaPaAnimPlay();
								Delay(3.0f, State.SHOW_FEVER_END);
								break;

						case State.SHOW_FEVER_END:
								SwitchState( State.END );
								break;

						case State.DELAY:
								Debug.Log("SwitchState DELAY", Debug.PrintLevel.all);
								break;

						case State.END:
								// This flag is the only signal sent back to the fever core. The
								// machine then stays in END until ChangeState is called again.
								m_FortunePandaFeverCore.m_bIsChangeNewFakeWheel = true;
								break;
				}
		}
		
		/// <summary>
		/// 延遲時間
		/// </summary>		
		private void Delay( float fTime, State nNextState )
		{
				// The target state and duration are stored before switching because MainState
				// reads them in the DELAY case.
				m_NextState = nNextState;
				m_fDelay = fTime;
				m_Timer.Reset();
				SwitchState( State.DELAY );
		}


		/// <summary>
		/// 接收從FortunePandaFeverCore 傳來的plus wild all sprite Index data.
		/// </summary>
		/// <param name="Ary">Index Array</param>
		public void SetStopWheelInfo( int[] Ary )
		{
				// A null array logs an error and keeps whatever layout was stored before.
				if( Ary != null ) 
				{
						// Copies element by element, so later changes to the caller's array do not
						// alter the stop layout.
						m_FakeWheelAry = new int[ Ary.Length ];
						for( int i = 0; i < Ary.Length; i++ ) 
						{ 
								m_FakeWheelAry[ i ] = Ary[ i ]; 
						}
				}
				else 
				{
						Debug.LogError("SetUpPlusWildAryInfo Ary == null!!!!!");
						return;
				}

				Debug.Log("SetUpPlusWildAryInfo finish", Debug.PrintLevel.all);
		}

		/// <summary>
		/// 修正需要之狀態 paly
		/// </summary>
		/// <param name="nState">State.</param>
		public void ChangeState( State nState)
		{
				SwitchState( nState );
		}

		/// <summary>
		/// 強制將這6格的sprite 轉為 black sprite
		/// </summary>
		private void ChangeOriginSpriteToBlack()
		{
				for (int i = 0; i < m_OriginSprite.Length; i++)
				{
						if( m_OriginSprite[ i ] != null )
						{
								m_OriginSprite[ i ].gameObject.SetActive( true );
						}
				}   
		}

		/// <summary>
		/// 強制將 6個Sprtie 轉為我們要的 Sprite
		/// </summary>
		/// <param name="indexAry">Index ary.</param>
		private void SetCoverSpriteToFakeSprite(int[] indexAry)
		{
				for (int i = 0; i < m_CoverSprite.Length; i++)
				{
						if (m_CoverSprite[i] != null)
						{
							m_CoverSprite[i].gameObject.SetActive(true);
							// Offsets each index by 3: index 0 shows sprite 3, and index 2 shows
							// sprite 5.
							m_CoverSprite[i].ChangeSprite( indexAry[i] + 3);
							// Resizes the sprite to fit its new image after the swap.
							m_CoverSprite[i].gameObject.GetComponent< UISprite >().MakePixelPerfect();
						}
				}
		}

		/// <summary>
		/// 移動 Cover Sprite
		/// 方框方向 - 至上而下
		/// </summary>
		private void MoveCoverSpriteObj()
		{
				// Reset rewinds the position tween, and enabling it starts the move again from its
				// first position.
				twp.Reset();
				twp.enabled = true;
		}

		/// <summary>
		/// 重置動畫的坐標
		/// </summary>
		private void ResetMovePosition()
		{
				m_CoverSpriteObj.transform.localPosition = Vector3.zero;
		}
		
		/// <summary>
		/// 使用在 觸發 PlusWild 時 切換 SpriteIndex
		/// </summary>
		private void SetSpriteIndex ( int [] Ary )
		{
				// The parent objects are activated before their children are touched, so the
				// children become visible.
				m_CoverSpriteObj.SetActive(true);
				m_OriginSpriteObj.SetActive(true);

				SetCoverSpriteToFakeSprite( Ary );

				MoveCoverSpriteObj();		// 移動動畫需透過 twp.reset 切換動畫
				
				ChangeOriginSpriteToBlack();
		}


		/// <summary>
		/// 在切換fever模式後,隱藏移動的動畫
		/// </summary>
		public void DisableSpriteChangeShow()
		{
				// Puts the cover parent back at the local origin and rewinds its tween, so the
				// next reveal starts from the same place.
				ResetMovePosition();
				twp.Reset();
				m_CoverSpriteObj.SetActive(false);
				m_OriginSpriteObj.SetActive(false);

		}
		

		private int [] SpriteIndexAry;


		/// <summary>
		/// 接收從 core 來的 sprite index  ps. core 為接收 server data
		/// </summary>
		/// <param name="Ary">Ary.</param>
		public void ReceiveSpriteData( int[] Ary )
		{
				// Ary is read without a null check, so a null array throws here.
				SpriteIndexAry = new int[ Ary.Length ];
				for( int i = 0; i < Ary.Length; i++ ) { SpriteIndexAry[ i ] =  Ary[ i ]; }
		}

		/// <summary>
		/// 使用於 6個固定的 sprite 要呈現動畫前
		/// </summary>
		private void TweenAlphaResetAndPlay()
		{
				// Disabling before Reset and enabling after makes the tween restart from its first
				// value, even if it was mid-run.
				twa.enabled = false;
				twa.Reset();
				twa.enabled = true;
		}
}
