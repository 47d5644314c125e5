using UnityEngine;

/// <summary>
/// Panda 大熊貓动画狀態管理
/// 左上角破月主Wild出場動
/// </summary>
public class FortunePandaPandaPaPa : MonoBehaviour
{
		public 		UISpriteAnimationPlus 	m_PandaStaticPlus = null;		// 左上角Panda動畫
		public 		ForTunePandaFeverBar 	m_ForTunePandaFeverBar = null;
		public 		Animator 				m_WildLightAnimator = null;
		public		Animation 				[] m_MovePandaAnimAry = null; 

		public		GameObject 				m_WildObj = null;
		public		GameObject 				m_PandaDropObj = null;

		public 		AudioManager 			m_PandaPaPaAudioManager;

		// 震动对象
		public PandaShake m_PandaShake = null;
	
		private UIWidgetColorAnimation m_WildUIWidget = null;			// 左上角Wild
		private UIWidgetColorAnimation m_PandaDropUIWidget = null;		// 左上角Panda Drop
		// Use this for initialization
		void Start ()
		{
				// Both objects must have UIWidgetColorAnimation components, because AnimReset uses
				// them without checking for null.
				m_WildUIWidget = m_WildObj.GetComponent<UIWidgetColorAnimation>();
				m_PandaDropUIWidget = m_PandaDropObj.GetComponent<UIWidgetColorAnimation>();
		
				// Start hides the object, so PlayPandaPaPaAnim must re-enable it.
				this.gameObject.SetActive(false);
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}


		// 動畫重置
		private void AnimReset()
		{
				// 重置動畫
				for( int i = 0; i < m_MovePandaAnimAry.Length; i++ )
				{
						m_MovePandaAnimAry[i].Rewind();
				}

				m_PandaStaticPlus.ResetSpriteAnim();
				// Setting alpha to 0 makes the Wild and the drop overlays start out invisible each
				// time the animation plays.
				m_WildUIWidget.m_color.a = 0;
				m_PandaDropUIWidget.m_color.a = 0;
		}


		/// <summary>
		/// 播放PandaPaPa動畫
		/// </summary>
		public void PlayPandaPaPaAnim()
		{
				AnimReset();
				// The sprite is started before the object is activated, so the first frame shown
				// comes from the freshly reset animation.
				m_PandaStaticPlus.PlaySpriteAnim();
				this.gameObject.SetActive(true);
		}

		/// <summary>
		/// 播放PandaPaPa結束
		/// </summary>
		public void PandaPaPaAnimPlayEnd()
		{
				this.gameObject.SetActive(false);
		}

		/// <summary>
		/// 使用在UISpriteAnimationPlus callWhenFinished event callback
		/// </summary>
		public void CallPlusWildLabelEffect()
		{
				m_PandaPaPaAudioManager.PlaySound(3);
				m_ForTunePandaFeverBar.ResetPlusWildAnimAndPlay();
		}

		/// <summary>
		/// 使用在UISpriteAnimationPlus callWhenFinished event callback
		/// </summary>
		public void CallPandaCameraShake()
		{
				m_PandaShake.RunShake();
		}

}
