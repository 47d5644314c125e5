using UnityEngine;

/// <summary>
/// 金币发光的光环效果
/// </summary>
[RequireComponent(typeof(TweenScale))]
[RequireComponent(typeof(TweenAlpha))]
public class CoinLightEffect : MonoBehaviour 
{	
	private UITexture m_uiTexture = null;
	private UISprite m_uiSprite = null;
	private TweenScale m_tws = null;


	// Use this for initialization
	void OnEnable () 
	{
		m_uiTexture = this.GetComponent<UITexture>();
		m_uiSprite = this.GetComponent<UISprite>();
		m_tws = this.GetComponent<TweenScale>();
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable()
	{
		// References are dropped on disable and refilled in OnEnable.
		m_uiTexture = null;
		m_uiSprite = null;
		m_tws = null;
	}

	/// <summary>
	/// 设置动态效果
	/// </summary>
	public void PlayLightEffect()
	{
		if (m_uiTexture != null) m_uiTexture.enabled = true;
		if (m_uiSprite != null) m_uiSprite.enabled = true;
		if (m_tws != null) m_tws.enabled = true;
	}
	
	/// <summary>
	/// 停止动态效果
	/// </summary>
	public void StopLightEffect()
	{
		if (m_uiTexture != null) m_uiTexture.enabled = false;
		if (m_uiSprite != null) m_uiSprite.enabled = false;
		if (m_tws != null) m_tws.enabled = false;
	}
}
