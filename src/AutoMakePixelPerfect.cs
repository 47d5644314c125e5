/*
 * Each frame, while m_Reset is set, resizes the attached UISprite to its pixel-perfect size; the
 * sprite is looked up once in Start.
 */
using UnityEngine;

public class AutoMakePixelPerfect : MonoBehaviour
{
	UISprite m_Sprite = null;

	public bool m_Reset = true;




	void Start()
	{
		if(m_Sprite == null)
		{
			m_Sprite = this.GetComponent<UISprite>();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_Sprite != null && m_Reset)
		{
			m_Sprite.MakePixelPerfect();
		}
	}
}
