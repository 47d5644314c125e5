/*
 * Presents the combined big wild: a background, a portrait and the letters W, I, L and D. Start
 * caches the feature-data singleton and the sprites and tweens the other methods use, so none of
 * them may run before Start. SetBigWildType lays the parts out for a type index, SetDisplay and
 * SetFadeInOut show or fade them, and the Play/Stop pairs start or reset the portrait and word
 * animations.
 */
using UnityEngine;

public class Wedding_BigWild : MonoBehaviour
{
	public GameObject _Background;
	public GameObject _Portarit;
	public GameObject _WildWord;

	private Wedding_FeatureData m_featureData;
	private UIWidget m_BGWidget;
	private TweenAlpha m_aBigWild;
	private NGUISpriteChange m_cBG;
	private UISprite m_usBG;
	private UISprite m_usPortarit;
	private UISprite m_usW;
	private UISprite m_usI;
	private UISprite m_usL;
	private UISprite m_usD;
	private UISpriteAnimationPlus m_PortaritAnimPlus;

	private void Start()
	{
		m_featureData = MonoSingleton<Wedding_FeatureData>.Instance;
		m_aBigWild = GetComponent<TweenAlpha>();

		m_cBG = _Background.GetComponent<NGUISpriteChange>();
		m_usBG = _Background.GetComponent<UISprite>();
		m_BGWidget = _Background.GetComponent<UIWidget>();
		m_usPortarit = _Portarit.GetComponent<UISprite>();
		// GameObject.Find searches the whole scene by name and skips inactive objects, so each
		// letter object must be active and uniquely named when Start runs.
		m_usW = GameObject.Find("W").GetComponent<UISprite>();
		m_usI = GameObject.Find("I").GetComponent<UISprite>();
		m_usL = GameObject.Find("L").GetComponent<UISprite>();
		m_usD = GameObject.Find("D").GetComponent<UISprite>();

		m_PortaritAnimPlus = _Portarit.GetComponent<UISpriteAnimationPlus>();
	}

	public void PlayPortaritAnim()
	{
		m_PortaritAnimPlus.enabled = false;
		m_PortaritAnimPlus.Reset();
		m_PortaritAnimPlus.enabled = true;
		m_PortaritAnimPlus.PlaySpriteAnim();
	}
	public void StopPortaritAnim()
	{
		m_PortaritAnimPlus.enabled = false;
	}

	public void PlayWIldAnim()
	{
		_WildWord.GetComponent<Animation>().Play(PlayMode.StopAll);
	}

	public void StopWildAnim()
	{
		_WildWord.GetComponent<Animation>().Stop();
		// Sampling the clip at time 0 returns the word to its first-frame pose after stopping.
		_WildWord.GetComponent<Animation>().clip.SampleAnimation(_WildWord, 0);
	}

	public void SetFadeInOut(float fFrom, float fTo, float fTime)
	{
		// 初期設定
		m_aBigWild.enabled = false;
		// Disable, Reset, configure and re-enable, so every call restarts the fade from fFrom.
		m_aBigWild.Reset();
		m_aBigWild.duration = fTime;
		m_aBigWild.from = fFrom;
		m_aBigWild.to = fTo;
		m_aBigWild.enabled = true;
	}

	public void SetBigWildType(int nType)
	{
		m_cBG.ChangeSprite(nType);
		m_usBG.MakePixelPerfect();
		// MakePixelPerfect gives the background its native sprite size, then the height alone is
		// forced to the symbol height.
		m_BGWidget.height = (int)m_featureData.SYMBOL_DEF_SCALE.y;

		_Portarit.transform.localPosition = m_featureData.BIGWILD_PORTRAIT_POS[nType];
		_WildWord.transform.localPosition = m_featureData.BIGWILD_WORD_POS[nType];
		_WildWord.transform.localScale = m_featureData.BIGWILD_WORD_SCALE[nType];
	}
	public void SetDisplay(bool bEnable)
	{
		m_usBG.enabled = bEnable;
		m_usPortarit.enabled = bEnable;
		m_usW.enabled = bEnable;
		m_usI.enabled = bEnable;
		m_usL.enabled = bEnable;
		m_usD.enabled = bEnable;
	}
}
