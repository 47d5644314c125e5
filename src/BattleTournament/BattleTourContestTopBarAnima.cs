/*
 * Drives the sound cues of a tournament top-bar animation and its exit. Separate public methods
 * play the icon and round-text cues. PlayRoundSound plays the round's voice; after two configured
 * delays it plays the start cue and switches the animator into its back-to-bar state. SetInit must
 * run first, because it stores the round and fetches the Animator that BackToTopBar uses.
 */
using UnityEngine;
using System.Collections;

namespace BattleTournament
{
	public class BattleTourContestTopBarAnima : MonoBehaviour
	{

		public AudioManager 		m_AudioMgr;

		private int 				m_iRound;

		public float 				m_fDelayTimeForStart;
		public float 				m_fDelayTimeForBack;
		
		private Animator 			m_Animator;

		enum Sound
		{
			/// <summary>
			/// Round cues are numbered consecutively from 14, so PlayRoundSound finds a round's cue
			/// by offset.
			/// </summary>
			ROUND1 = 14,
			ROUND2,
			ROUND3,
			ROUND4,
			ROUND5,
			ROUND6,
			ROUND7,
			ROUND8,
			ROUND9,
			ROUND10,
			
			START,
			
			MOVE1,			// icon緩緩推拉主題場次數字
			MOVE2,			// 主題場次數字選項單 動畫 播放音效
			MOVE3,			// icon退場
			
		}
		
		public void SetInit(int _round)
		{
			m_iRound = _round;

			m_Animator = GetComponent<Animator>();
		}

		////////////////////////////////////边饺边播//////////////////////////////////////

		//播放topBar左上icon左右摆动的音效
		public void PlayIconMoveInSound()
		{
			m_AudioMgr.PlaySound(((int)Sound.MOVE1));
		}
		//播放topBar场次动画的音效
		public void PlayRoundTextMoveInSound()
		{
			m_AudioMgr.PlaySound(((int)Sound.MOVE2));
		}

		//播放topBar左上icon，退场的音效
		public void PlayIconBackSound()
		{
			m_AudioMgr.PlaySound(((int)Sound.MOVE3));
		}

		//播龄btnRoundText的音效
		public void PlayRoundSound()
		{
			// Round 1 plays cue 14 (ROUND1), and round 3 plays 14 + 3 - 1 = 16 (ROUND3).
			m_AudioMgr.PlaySound(((int)Sound.ROUND1 + m_iRound - 1));

			StartCoroutine(DelayTime());
		}

		//播龄STARTText的音效
		IEnumerator DelayTime()
		{
			yield return new WaitForSeconds(m_fDelayTimeForStart);

			PlayStartSound();

			yield return new WaitForSeconds(m_fDelayTimeForBack);

			BackToTopBar();
		}

		//播放STARTText的音效
		public void PlayStartSound()
		{
			m_AudioMgr.PlaySound((int)Sound.START);
		}

		//退出筦歉挝萃
		public void BackToTopBar()
		{
			m_Animator.SetBool("isBackToBar",true);
		}
	}

}
