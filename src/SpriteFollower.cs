/*
 * Makes this renderer a 40%-alpha copy of Target. Each frame it mirrors Target's sprite and hides
 * itself while Target's object is inactive in the hierarchy.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteFollower : MonoBehaviour
{
	public SpriteRenderer Target;
	private SpriteRenderer m_SpriteRenderer;

	private void Awake()
	{
		this.m_SpriteRenderer = base.GetComponent<SpriteRenderer>();
		Color color = this.m_SpriteRenderer.color;
		color.a = 0.4f;
		this.m_SpriteRenderer.color = color;
	}

	private void Update()
	{
		if (this.Target != null)
		{
			this.m_SpriteRenderer.enabled = this.Target.gameObject.activeInHierarchy;
			this.m_SpriteRenderer.sprite = this.Target.sprite;
		}
	}
}
