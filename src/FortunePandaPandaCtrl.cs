using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FortunePandaPandaCtrl : MonoBehaviour
{
		public 		FortunePandaPandaWindow m_FortunePandaPandaWindow;
		public 		GameObject [] 			m_FortunePandaPaPaObj;                  // 左上角破月熊貓出場動WILD態腳本
	
		public	 	AudioManager 			m_FortunePandaPandaCtrlAudioManager;
		public 		MainGameHostVer2 		m_MainGameHostVer2;

		public 		float 					fWaitTime = 0.1f;
		/// <summary>
		/// Main Game Host 負責異動遊戲資料 event porcess
		/// 需先註冊才會進入事件程序
		/// </summary>
		private 	IDictionary 			m_DataDic = null;

		// Use this for initialization
		void Start ()
		{
				// 需先註冊才會進入事件程序
				m_MainGameHostVer2.OnShowStopWheelEffectEvent += RegisterPandaPlay;
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}

		void OnDestroy()
		{
				m_MainGameHostVer2.OnShowStopWheelEffectEvent -= RegisterPandaPlay;
		}

		/// <summary>
		/// 註冊要在show_stop_wheel event要進來播放的事件
		/// </summary>
		/// <param name="Data">事件程序回傳的遊戲異動資料</param>
		private void RegisterPandaPlay(IDictionary Data)
		{
			// 讓GameFlow可以繼續進行
			m_MainGameHostVer2.EventCounterMinus();

			if( Data.Contains( "pre_win_wheel_ary" ) )
			{
					PandaWindowAnimPlay();
			}
		}


		/// <summary>
		/// 熊貓 左右出現探頭動畫
		/// 單隻或雙隻
		/// </summary>
		public void PandaWindowAnimPlay()
		{
				// The upper bound is exclusive, so this yields 2 to 4. That means only the
				// two-sided window modes are picked and the single-side modes 0 and 1 never are.
				int randVal = Random.Range(2, 5);
				if( m_FortunePandaPandaWindow != null )
				{
						m_FortunePandaPandaWindow.PandaWindowAnimPlayRandom( randVal );
				}
		}


		/// <summary>
		/// Panda盖上去方框前的动画
		/// 左上角破月熊贯出場動
		/// </summary>
		public void PandaPaPaAnimPlay()
		{
				for( int i = 0; i < m_FortunePandaPaPaObj.Length; i++ )
				{
						// The pandas are staggered by fWaitTime, so with 0.1 the third one starts
						// at 0.2 s.
						StartCoroutine( ActivePandaPaPa( fWaitTime * i,  i) );
				}
		}

		/// <summary>
		/// 讓一個一個的破月熊貓開始動畫
		/// </summary>
		/// <param name="fTime">F time.</param>
		/// <param name="i">The index.</param>
		private IEnumerator ActivePandaPaPa( float fTime, int i )
		{
				yield return new WaitForSeconds( fTime );

				if( m_FortunePandaPaPaObj[ i ] != null )
				{
						m_FortunePandaPandaCtrlAudioManager.PlaySound(2);
						// Each object must carry a FortunePandaPaPa_NEW component, otherwise this
						// throws.
						m_FortunePandaPaPaObj[ i ].GetComponent<FortunePandaPaPa_NEW>().PlayPandaPaPaAnim();
				}
		}


		/// <summary>
		/// Panda大熊貓结束后的动画
		/// </summary>
		public void PandaPaPaAnimPlayEnd()
		{
				for( int i = 0; i < m_FortunePandaPaPaObj.Length; i++ )
				{
						if( m_FortunePandaPaPaObj[ i ] != null )
						{
								m_FortunePandaPaPaObj[ i ].GetComponent<FortunePandaPaPa_NEW>().PandaPaPaAnimPlayEnd();
						}
				}
		}
}
