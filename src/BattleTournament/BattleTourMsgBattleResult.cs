/*
 * Shows the battle result popup. It picks, from its result pages, the one that matches the outcome
 * in the opened data and plays that outcome's sound. OnOpenWindowEvent reads opponent_done and
 * player_win_result, and GetWindowType turns them into a page type name. Each page in m_Window is
 * shown and given the data only if its type matches.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace BattleTournament
{
	// Token: 0x02000772 RID: 1906
	public class BattleTourMsgBattleResult : BattleTourMsgBase
	{
		// Token: 0x0600335E RID: 13150 RVA: 0x0011BE94 File Offset: 0x0011A094
		public void PlayOpenWindowSound(string _winName)
		{
			this.m_AudioMgr = BattleTourCtrl.Instance.GetAudioManager();
			// The unfinished page reuses the tie sound.
			if (_winName == "LoseResult")
			{
				BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.RESULT_LOSE, false);
			}
			else if (_winName == "WinResult")
			{
				BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.RESULT_WIN, false);
			}
			else if (_winName == "TieResult")
			{
				BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.RESULT_TIE, false);
			}
			else if (_winName == "UnfinishResult")
			{
				BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.RESULT_TIE, false);
			}
		}

		// Token: 0x0600335F RID: 13151 RVA: 0x0011BF30 File Offset: 0x0011A130
		public override void OnOpenWindowEvent()
		{
			base.gameObject.SetActive(true);
			bool isOpponentDone = this.m_data.ToBoolean("opponent_done");
			int PlayerResult = this.m_data.ToInt("player_win_result");
			string _winType = this.GetWindowType(isOpponentDone, PlayerResult);
			for (int _iPage = 0; _iPage < this.m_Window.Length; _iPage++)
			{
				// Every page with the matching type is shown, given the data and plays the sound;
				// all other pages are hidden.
				if (this.m_Window[_iPage].GetResultType() == _winType)
				{
					this.m_Window[_iPage].SetObjActive(true);
					this.PlayOpenWindowSound(_winType);
					this.m_Window[_iPage].SetData(this.m_data);
				}
				else
				{
					this.m_Window[_iPage].SetObjActive(false);
				}
			}
		}

		// Token: 0x06003360 RID: 13152 RVA: 0x0011BFF4 File Offset: 0x0011A1F4
		private string GetWindowType(bool isOpponentDone, int PlayerResult)
		{
			string _windowType = string.Empty;
			// Until the opponent is done, the page is UnfinishResult whatever the result. After
			// that, 0, 1 and 2 give Lose, Win and Tie, and any other value gives an empty string.
			if (isOpponentDone)
			{
				if (PlayerResult == 0)
				{
					_windowType = "LoseResult";
				}
				else if (PlayerResult == 1)
				{
					_windowType = "WinResult";
				}
				else if (PlayerResult == 2)
				{
					_windowType = "TieResult";
				}
			}
			else
			{
				_windowType = "UnfinishResult";
			}
			return _windowType;
		}

		// Token: 0x04003514 RID: 13588
		public BattleTourResultWindow[] m_Window;

		// Token: 0x04003515 RID: 13589
		private AudioManager m_AudioMgr;
	}
}
