/*
 * Tweens a sprite's color with DOTween to flash it or to fade it in or out, restoring the color
 * captured in Awake whenever a tween completes.
 */
using DG.Tweening;
using UnityEngine;

public class SpriteFlicker : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer m_Sprite;
	private Color m_Color;
	[SerializeField]
	private Color m_TweenColor = Color.red;

	public void Awake()
	{
		if (this.m_Sprite == null)
		{
			this.m_Sprite = base.GetComponent<SpriteRenderer>();
		}
		if (this.m_Sprite != null)
		{
			this.m_Color = this.m_Sprite.color;
		}
	}

	/// <summary>
	/// A tween already running on the sprite blocks a new flash unless IsForce is set. IsForce
	/// kills that tween without completing it, so its restore callback never runs, and resets the
	/// sprite to white first. With Yoyo loops, an even count such as the default 4 ends back at the
	/// start color.
	/// </summary>
	public void FlickColor(Color ChangeColor, float Time = 0.12f, int loops = 4, bool IsForce = false)
	{
		if (this.m_Sprite == null)
		{
			return;
		}
		if (DOTween.IsTweening(this.m_Sprite))
		{
			if (IsForce)
			{
				DOTween.Kill(this.m_Sprite, false);
				this.m_Sprite.color = Color.white;
			}
			else
			{
				return;
			}
		}
		this.m_Sprite.DOColor(ChangeColor, Time).SetLoops(loops, LoopType.Yoyo).OnComplete(delegate
		{
			this.m_Sprite.color = this.m_Color;
		});
	}

	public void FadeIn()
	{
		Color color = this.m_Color;
		color.a = 0.2f;
		this.m_Sprite.color = color;
		this.m_Sprite.DOFade(1f, 3f).OnComplete(delegate
		{
			this.m_Sprite.color = this.m_Color;
		});
	}

	public void FadeOut()
	{
		Color color = this.m_Color;
		color.a = 1f;
		this.m_Sprite.color = color;
		this.m_Sprite.DOFade(0.2f, 3f).OnComplete(delegate
		{
			this.m_Sprite.color = this.m_Color;
		});
	}
}
