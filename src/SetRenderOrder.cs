/*
 * Keeps Unity renderers sorted against an NGUI widget. Each FixedUpdate it reads the render queue
 * of the widget's draw call, adds the Order offset, and writes the sum into sortingOrder. The
 * target is either this object's Renderer or every Renderer under it, and Start makes that choice
 * once from m_IsWithChildren.
 */
using UnityEngine;

/// <summary>
/// Unity Renderer 要疊在 idget 上面
/// </summary>
public class SetRenderOrder : MonoBehaviour
{
	#region PUBLIC VARIABLE
	/// <summary>
	/// 被掛的mesh renderer排序參考NGUI Widget
	/// </summary>
	public UIWidget OrderWidget;

	/// <summary>
	/// 參考Widget排序之修正值
	/// </summary>
	public int Order;

	#endregion

	#region COMPONENT
	[SerializeField] private bool m_IsWithChildren = false;

	private Renderer m_Renderer;
	private Renderer[] m_ChildrenRenderers;

	#endregion

	#region PRIVATE VARIABLE

	private int m_LayerIndex = 0;
	private int m_OrderIndex = 0;
	private int m_QueueIndex = 0;

	#endregion

	#region UNITY CALLBACK FUNCTION
	// Use this for initialization
	void Start()
	{
		if (m_IsWithChildren)
		{
			// GetComponentsInChildren also returns this object's own Renderer. The array is
			// collected only once, so renderers added later are not updated.
			m_ChildrenRenderers = GetComponentsInChildren<Renderer>();
		}
		else
		{
			m_Renderer = GetComponent<Renderer>();
		}
	}

	void FixedUpdate()
	{
		if (OrderWidget == null)
		{
			return;
		}
		if (null == OrderWidget.drawCall)
		{
			return;
		}

		// Example: a draw call with renderQueue 3000 and an Order of 5 gives a sortingOrder of
		// 3005.
		m_QueueIndex = OrderWidget.drawCall.renderQueue;
		m_QueueIndex += Order;

		if (m_IsWithChildren)
		{
			foreach (Renderer item in m_ChildrenRenderers)
			{
				SetSortingIndex(item);
			}
		}
		else
		{
			SetSortingIndex(m_Renderer);
		}
	}

	#endregion

	#region MY FUNCTION
	void SetSortingIndex(Renderer Child)
	{
		if (Child == null)
		{
			return;
		}
		if (Child.GetType() == typeof(ParticleSystemRenderer))
		{
			ParticleSystemRenderer psr = Child as ParticleSystemRenderer;
			psr.sortingOrder = m_QueueIndex;
			return;
		}
		else
		{
			Child.sortingOrder = m_QueueIndex;
		}
	}
	#endregion
}
