/*
 * Shows the pandas beside the amount frame in one of five patterns chosen by an integer: left
 * only, right only, left then right, right then left, or both at once. Start caches each side's
 * sprite animation and sprite, then hides both sides. Every play call first resets and hides both
 * sides, then activates and plays the chosen side or sides with sound 2. The staggered patterns
 * show the second side m_WaitTime seconds later through a coroutine.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 金額框左右兩側的熊貓有出現動畫
/// 強制單邊, 雙邊
/// 或順序 先左邊在右邊 或反之
/// </summary>
public class FortunePandaPandaWindow : MonoBehaviour
{
		public		GameObject 				m_PandaLeftObj = null;
		public		GameObject 				m_PandaRightObj = null;
		private 	UISpriteAnimationPlus 	m_LeftAnim = null;
		private		UISpriteAnimationPlus 	m_RightAnim = null;

		private		UISprite 				m_LeftSprite = null;
		private		UISprite				m_RightSprite = null;

		public 		AudioManager 			m_PandaWindowAudioManager;

		/// <summary>
		/// 左側熊貓與右側出現熊貓的間隔時間
		/// </summary>
		private 	float 					m_WaitTime = 1.0f;

		/// <summary>
		/// panda動畫狀態
		/// </summary>
		enum 		PandaAnimState : int { 
				/// <summary>
				/// The numeric values matter because PandaWindowAnimPlayRandom casts its integer
				/// straight to this enum: 0 is LEFT_PANDA and 4 is ALL_PANDA. FortunePandaPandaCtrl
				/// passes Random.Range(2, 5), which gives 2, 3 or 4.
				/// </summary>
				LEFT_PANDA, 
				RIGHT_PANDA, 
				LEFT_TO_RIGHT,
				RIGHT_TO_LEFT,
				ALL_PANDA, 
				NONE = 99
		};

		private 	PandaAnimState 			m_PandaAnimState = PandaAnimState.NONE;

		// Use this for initialization
		void Start ()
		{
				if( m_PandaLeftObj != null )
				{
						// Components are looked up only when the object is assigned. A missing
						// object leaves the cached fields null, and the play methods check for
						// that.
						m_LeftAnim = m_PandaLeftObj.GetComponent< UISpriteAnimationPlus >();
						m_LeftSprite = m_PandaLeftObj.GetComponent< UISprite >();
				}

				if( m_PandaRightObj != null )
				{
						m_RightAnim = m_PandaRightObj.GetComponent< UISpriteAnimationPlus >();
						m_RightSprite = m_PandaRightObj.GetComponent< UISprite >();
				}

				PandaWindowAnimReset();
				m_PandaLeftObj.SetActive(false);
				m_PandaRightObj.SetActive(false);
		}
		
		// Update is called once per frame
		void Update ()
		{

		}

		/// <summary>
		/// 熊貓重置
		/// </summary>
		private void PandaWindowAnimReset()
		{
				if( m_LeftSprite != null && m_LeftAnim != null )
				{
						// Re-enables the sprite and resets the sprite animation so each showing
						// starts from the first frame.
						m_LeftSprite.enabled = true;
						m_LeftAnim.ResetSpriteAnim();
				}

				if( m_RightSprite != null && m_RightAnim != null )
				{
						m_RightSprite.enabled = true;
						m_RightAnim.ResetSpriteAnim();
				}
		}


		private void PandaWindowAnimDisable()
		{
				m_PandaLeftObj.SetActive(false);
				m_PandaRightObj.SetActive(false);
		}

		
		/// <summary>
		/// 強制兩側雙邊熊貓出現
		/// </summary>
		public void PandaWindowAnimPlayAll()
		{
				PandaWindowAnimReset();

				m_PandaLeftObj.SetActive(true);				
				m_PandaRightObj.SetActive(true);

				// Both sides are already active here; each animation starts only if its component
				// was found.
				if( m_RightAnim != null )
				{
						m_RightAnim.PlaySpriteAnim();
				}

				if( m_LeftAnim != null )
				{
						m_LeftAnim.PlaySpriteAnim();
				}
		}

		/// <summary>
		/// 給隨機編號
		/// 0 ~ 1 : 單邊熊貓出現動畫
		/// 2 ~ 4 : 雙邊熊貓同時出現或先出現一邊再出現另一邊
		/// </summary>
		public void PandaWindowAnimPlayRandom( int randomID )
		{
				PandaWindowAnimReset();
				// Hiding both sides first means a previous pattern never stays visible under the
				// new one.
				PandaWindowAnimDisable();

				m_PandaAnimState = (PandaAnimState)randomID;
				
				// 防呆
				if( m_LeftSprite == null || m_LeftAnim == null )
				{
						Debug.Log("!!!!!! m_LeftSprite or m_LeftAnim == null !!!!!!", Debug.PrintLevel.all);
						return;
				}

				// 防呆
				if( m_RightSprite == null || m_RightAnim == null )
				{
						// Both sides are checked even for single-side patterns, so one missing
						// side blocks every pattern.
						Debug.Log("!!!!!! m_RightSprite or m_RightAnim == null !!!!!!", Debug.PrintLevel.all);
						return;
				}

				// For example, randomID 3 gives RIGHT_TO_LEFT: the right panda plays now and the
				// left one m_WaitTime later. A value with no matching case, such as 5, leaves both
				// sides hidden.
				switch( m_PandaAnimState )
				{
						case PandaAnimState.LEFT_PANDA:

							m_PandaWindowAudioManager.PlaySound(2);
							
							m_PandaLeftObj.SetActive(true);				
							m_LeftAnim.PlaySpriteAnim();
							
						break;

						case PandaAnimState.RIGHT_PANDA:

							m_PandaWindowAudioManager.PlaySound(2);

							m_PandaRightObj.SetActive(true);				
							m_RightAnim.PlaySpriteAnim();
						break;

						case PandaAnimState.LEFT_TO_RIGHT:

							m_PandaWindowAudioManager.PlaySound(2);
							
							m_PandaLeftObj.SetActive(true);				
							m_LeftAnim.PlaySpriteAnim();

							StartCoroutine( WaitTimeAndShowRightPanda(m_WaitTime) );
						break;

						case PandaAnimState.RIGHT_TO_LEFT:

							m_PandaWindowAudioManager.PlaySound(2);
							
							m_PandaRightObj.SetActive(true);				
							m_RightAnim.PlaySpriteAnim();

							StartCoroutine( WaitTimeAndShowLeftPanda(m_WaitTime) );
						break;

						case PandaAnimState.ALL_PANDA:
							// The sound plays once here, because PandaWindowAnimPlayAll plays none
							// itself.
							m_PandaWindowAudioManager.PlaySound(2);

							this.PandaWindowAnimPlayAll();
						break;
				}
		}

		/// <summary>
		/// 該熊貓後出現 播放動畫
		/// </summary>
		private IEnumerator WaitTimeAndShowRightPanda(float fTime)
		{
				// The second side gets its own sound when it appears.
				yield return new WaitForSeconds(fTime);

				m_PandaWindowAudioManager.PlaySound(2);

				m_PandaRightObj.SetActive(true);				
				m_RightAnim.PlaySpriteAnim();
		}

		/// <summary>
		/// 該熊貓後出現 播放動畫
		/// </summary>
		private IEnumerator WaitTimeAndShowLeftPanda(float fTime)
		{
			yield return new WaitForSeconds(fTime);

			m_PandaWindowAudioManager.PlaySound(2);

				m_PandaLeftObj.SetActive(true);				
				m_LeftAnim.PlaySpriteAnim();
		}
}
