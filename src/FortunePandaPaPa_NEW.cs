/*
 * Plays the panda appearance as a chain of steps. PlayPandaPaPaAnim shows the object and starts
 * the leaf and panda-rise animations. CallBackPlayPandaWildFrontAnim starts the wild light and the
 * front sprite animation. When the front finishes, the sprite component calls
 * PlayPandaWildBackAndPlusWild by name; that plays the back sprite, shakes and starts the
 * plus-wild effect with its sound. When the back finishes, MovePandaWildBackDown plays the drop
 * animation. Each step hides the previous piece a moment after showing the next one, and
 * PandaPaPaAnimPlayEnd hides every piece and the object itself.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 破月熊貓固定在畫面左上
/// 連線有輪1,2,3,4 則播放對應左上樹葉動畫
/// 有連線則播放熊貓出現動畫
/// 瞬間出現 SPRWILD 圖示 + 蓋 FeverBar
/// 播放熊貓掉落動畫
/// </summary>
public class FortunePandaPaPa_NEW : MonoBehaviour
{
		public 		Animation 	[] 	m_MoveLeafAnimAry = null;				// 左上角移動的四片樹葉
		public 		Animation 	m_PandaUpAnim = null;					// 左上角熊貓出現的動畫
		public 		UISpriteAnimationPlus 	m_PandaWildFrontAnimPlus = null;		// 左上角熊貓Wild前側
		public		UISpriteAnimationPlus 	m_PandaWildBackAnimPlus = null;		// 左上角熊貓Wild背側
		public		Animation 	m_PandaWildDownAnim = null;			 	// 左上角熊貓Wild前侧下降
		public 		Animator 	m_WildLightAnimator = null;				// Wild類型的Light動畫
		public 		Animation 	m_WildLightAnim = null;					// Wild類型的Light動畫
		public		PandaShake 	m_PandaShake;
		public 		G33_PandaWild m_PandaWilds = null;

		private 	bool 		bIsCountingFrame = false;				// 計數器--是否count

		public AudioManager m_PandaPaPaAudioManager;

		// Use this for initialization
		void Start ()
		{
				// Hides every sub-piece and then the whole object, so nothing shows until
				// PlayPandaPaPaAnim activates it.
				m_PandaWildFrontAnimPlus.gameObject.SetActive(false);
				m_PandaWildBackAnimPlus.gameObject.SetActive(false);
				m_PandaWildDownAnim.gameObject.SetActive(false);
				m_WildLightAnim.gameObject.SetActive(false);
				this.gameObject.SetActive(false);
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}

		// 左上角熊貓出現
		public void PlayPandaPaPaAnim()
		{
				// The object is activated before any animation is started, so that the animations
				// below run.
				this.gameObject.SetActive(true);

				PlayPandaUpAnimAndLeafAnim();
		}

		// 左上角熊貓結束
		public void PandaPaPaAnimPlayEnd()
		{
				PandaReset();
				// Deactivating the object also stops any of its coroutines that are still waiting,
				// such as pending close steps.
				this.gameObject.SetActive(false);
		}

		// 讓Panda動畫區重置
		private void PandaReset()
		{
				m_PandaWildFrontAnimPlus.gameObject.SetActive(false);
				m_PandaWildBackAnimPlus.gameObject.SetActive(false);
				m_PandaWildDownAnim.gameObject.SetActive(false);
				m_WildLightAnim.gameObject.SetActive( false );
		}

		// 播放熊貓出現動畫
		private void PlayPandaUpAnimAndLeafAnim()
		{
				for( int i = 0; i < m_MoveLeafAnimAry.Length; i++ )
				{
						// Rewind puts each clip back at its start, so a repeated call replays the
						// leaves from the beginning instead of from where they stopped.
						m_MoveLeafAnimAry[i].Rewind();
						m_MoveLeafAnimAry[i].enabled = true;
						m_MoveLeafAnimAry[i].Play();
				}

				m_PandaUpAnim.gameObject.SetActive(true);
				m_PandaUpAnim.Rewind();
				m_PandaUpAnim.enabled = true;
				m_PandaUpAnim.Play();


		}

		// 熊貓PandaWildFront 依附出現
		public void CallBackPlayPandaWildFrontAnim()
		{
				PlayWildLightAnim();

				m_PandaWildFrontAnimPlus.gameObject.SetActive(true);
				m_PandaWildFrontAnimPlus.enabled = true;
				m_PandaWildFrontAnimPlus.ResetSpriteAnim();
				m_PandaWildFrontAnimPlus.PlaySpriteAnim();
				// callWhenFinished is a method name sent to eventReceiver. Renaming
				// PlayPandaWildBackAndPlusWild without changing this string breaks the chain with
				// no compile error.
				m_PandaWildFrontAnimPlus.eventReceiver = this.gameObject;
				m_PandaWildFrontAnimPlus.callWhenFinished = "PlayPandaWildBackAndPlusWild";

				// 熊貓掉下來 把熊貓出現的UI關掉
				StartCoroutine(ClosePandaUpAnim());
		}

		// 播放Wild類型的Light動畫
		private void PlayWildLightAnim()
		{
				m_WildLightAnim.gameObject.SetActive( true );
				m_WildLightAnim.Rewind();
				m_WildLightAnim.enabled = true;
				m_WildLightAnim.Play();
		}

		// 關掉熊貓出現UI
		private IEnumerator ClosePandaUpAnim()
		{
				// Waits about one frame's duration before hiding, so the newly started piece is on
				// screen before the old one disappears.
				yield return new WaitForSeconds(Time.deltaTime);
				m_PandaUpAnim.gameObject.SetActive(false);
		}

		// 播放熊貓Back及Light和播放震動並熊貓蓋fever
		private void PlayPandaWildBackAndPlusWild()
		{
				m_PandaWildBackAnimPlus.gameObject.SetActive(true);
				m_PandaWildBackAnimPlus.enabled = true;
				m_PandaWildBackAnimPlus.ResetSpriteAnim();
				m_PandaWildBackAnimPlus.PlaySpriteAnim();
				m_PandaWildBackAnimPlus.eventReceiver = this.gameObject;
				// This is the same name-based callback as for the front sprite, so this string
				// must match MovePandaWildBackDown.
				m_PandaWildBackAnimPlus.callWhenFinished = "MovePandaWildBackDown";	// 倒數背的坐標 往下移動

				// 播放震動
				CameraShake();

				// 隱藏PandaWildFront 及 播放 FeverBar Wild 效果
				FeverBarPlusWildLabelEffect();
				
				StartCoroutine(ClosePandaWildFrontAnimPlus());
		}

		// 關閉PandaWildFront
		private IEnumerator ClosePandaWildFrontAnimPlus()
		{
				yield return new WaitForSeconds(Time.deltaTime);
				m_PandaWildFrontAnimPlus.gameObject.SetActive(false);
		}

		/// <summary>
		/// 倒數背的坐標 往下移動
		/// </summary>
		private void MovePandaWildBackDown()
		{
				m_PandaWildDownAnim.gameObject.SetActive(true);
				m_PandaWildDownAnim.Rewind();
				m_PandaWildDownAnim.enabled = true;
				m_PandaWildDownAnim.Play();

				StartCoroutine(ClosePandaWildBackAnimPlus());
		}

		private IEnumerator ClosePandaWildBackAnimPlus()
		{
				yield return new WaitForSeconds(Time.deltaTime);
				m_PandaWildBackAnimPlus.gameObject.SetActive(false);
		}

		// 顯示震動
		private void CameraShake()
		{
				m_PandaShake.RunShake();
		}

		// 讓Fever蓋上熊貓
		private void FeverBarPlusWildLabelEffect()
		{
				// Sound index 3 goes with the plus-wild effect on m_PandaWilds.
				m_PandaPaPaAudioManager.PlaySound(3);
				m_PandaWilds.ResetPlusWildAnimAndPlay();
		}
}
