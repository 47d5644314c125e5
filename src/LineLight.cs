using UnityEngine;
using System.Collections;

public class LineLight : MonoBehaviour
{
	public int LightID;
	
	[SerializeField]
	private string m_ColorName = string.Empty;
	private UISprite m_LightSprite;
	private UILabel m_Label;
	
	private bool m_IsShine;

	void Awake()
	{
		m_LightSprite = GetComponentInChildren<UISprite>();
		m_Label = GetComponentInChildren<UILabel>();

		// Lights start dark; the sprite and label must be children of this object or these calls
		// throw.
		HideLight();
	}
	
	public void ShowLight()
	{
		ChangeSprite(true);
		ChangeLabelTint(true);
	}
	
	public void HideLight()
	{
		ChangeSprite(false);
		ChangeLabelTint(false);
	}
	
	/// <summary>
	/// Sets the flag and starts DoShineLight, which flips the light each frame while the flag stays
	/// true, and only a coroutine running it makes it blink.
	/// </summary>
	public void ShineLight()
	{
		if (!m_IsShine)
		{
			m_IsShine = true;
			StartCoroutine(DoShineLight());
		}
	}
	
	public void UnShineLight()
	{
		m_IsShine = false;
	}
	
	
	private IEnumerator DoShineLight()
	{	
		while (m_IsShine)
		{
			ShowLight();
			yield return new WaitForEndOfFrame ();
			HideLight();
			yield return new WaitForEndOfFrame ();
		}
	}
		
	
	private void ChangeSprite(bool IsLight)
	{
		if(IsLight)
		{
			// Sprite names pair a lit and a dark form of the same color, so the atlas needs both
			// "BallLight_" and "BallDark_" with the serialized color name.
			m_LightSprite.spriteName = "BallLight_" + m_ColorName;
		}
		else
		{
			m_LightSprite.spriteName = "BallDark_" + m_ColorName;
		}
	}
	
	private void ChangeLabelTint(bool IsLight)
	{
		if(IsLight)
		{
			 m_Label.color = Color.white;
		}
		else
		{
			 m_Label.color = Color.gray;
		}	
	}
}
