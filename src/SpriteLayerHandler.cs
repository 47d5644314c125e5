/*
 * Gives each object's renderers a contiguous block of sorting orders, so whole objects stack
 * without interleaving. A static counter hands each instance a basis in steps of 10, and a
 * priority selects a band of 500 orders. A renderer's order is therefore basis + priority × 500 +
 * its index in the list. The list is sorted once in Awake by the authored orders, and the setters
 * rewrite orders from those indexes. GetBounds and the sorting-order queries let callers place
 * other sprites relative to this group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpriteLayerHandler : MonoBehaviour
{
	private static int m_SortSpace = 500;

	private static int m_SortBasisGap = 10;

	private static int m_SortBasisCounter;

	private int m_SortBasis;

	[SerializeField]
	private List<Renderer> m_SpriteRenderers;

	[SerializeField]
	private int m_SortOrderBase;

	[SerializeField]
	private SpriteRenderer m_MainRenderer;

	[SerializeField]
	private bool m_UseCustomBounds;

	[SerializeField]
	private Bounds m_CustomBounds;

	/// <summary>
	/// The counter is static and shared by all instances. It yields 10, 20, … 490, then 500 wraps
	/// back to 10, so up to 49 objects get distinct bases before reuse, and each basis slot holds
	/// 10 orders.
	/// </summary>
	public static int GetNextSortBasis()
	{
		SpriteLayerHandler.m_SortBasisCounter += SpriteLayerHandler.m_SortBasisGap;
		if (SpriteLayerHandler.m_SortBasisCounter >= SpriteLayerHandler.m_SortSpace)
		{
			SpriteLayerHandler.m_SortBasisCounter = SpriteLayerHandler.m_SortBasisGap;
		}
		return SpriteLayerHandler.m_SortBasisCounter;
	}

	private void Awake()
	{
		this.m_SortBasis = SpriteLayerHandler.GetNextSortBasis();
		if (this.m_SpriteRenderers == null || this.m_SpriteRenderers.Count == 0)
		{
			this.m_SpriteRenderers = new List<Renderer>(base.GetComponentsInChildren<Renderer>());
		}
		if (this.m_SpriteRenderers != null)
		{
			// Sorting by the current order keeps the authored front-to-back arrangement as list
			// indexes. List.Sort is unstable, so renderers with equal orders may swap places.
			this.m_SpriteRenderers.Sort((Renderer x, Renderer y) => x.sortingOrder.CompareTo(y.sortingOrder));
		}
	}

	public void SetSpriteSort(string LayerName, int Piority)
	{
		// Example: basis 30 and priority 2 give base 1030, so the renderers get 1030, 1031, and so
		// on.
		this.m_SortOrderBase = this.m_SortBasis + Piority * SpriteLayerHandler.m_SortSpace;
		for (int i = 0; i < this.m_SpriteRenderers.Count; i++)
		{
			this.m_SpriteRenderers[i].sortingLayerName = LayerName;
			int sortingOrder = this.m_SortOrderBase + i;
			this.m_SpriteRenderers[i].sortingOrder = sortingOrder;
		}
	}

	public void SetSpriteSort(string LayerName, int Piority, int SortBasis)
	{
		this.m_SortBasis = SortBasis;
		this.m_SortOrderBase = this.m_SortBasis + Piority * SpriteLayerHandler.m_SortSpace;
		for (int i = 0; i < this.m_SpriteRenderers.Count; i++)
		{
			this.m_SpriteRenderers[i].sortingLayerName = LayerName;
			int sortingOrder = this.m_SortOrderBase + i;
			this.m_SpriteRenderers[i].sortingOrder = sortingOrder;
		}
	}

	public void SetSortOrderBase(int OrderBase)
	{
		this.m_SortOrderBase = OrderBase;
		for (int i = 0; i < this.m_SpriteRenderers.Count; i++)
		{
			int sortingOrder = this.m_SortOrderBase + i;
			this.m_SpriteRenderers[i].sortingOrder = sortingOrder;
		}
	}

	public void SetSpriteSortPiority(int Piority)
	{
		this.m_SortOrderBase = this.m_SortBasis + Piority * SpriteLayerHandler.m_SortSpace;
		for (int i = 0; i < this.m_SpriteRenderers.Count; i++)
		{
			int sortingOrder = this.m_SortOrderBase + i;
			this.m_SpriteRenderers[i].sortingOrder = sortingOrder;
		}
	}

	public void MoveToSpaceTop()
	{
		// When the base came from a priority, this strips the basis and takes the highest slot in
		// that band: priority 2 gives 1000 + 500 − 10 = 1490. m_SortBasis is untouched, so a later
		// SetSpriteSortPiority moves the group back.
		int orderBase = this.m_SortOrderBase - this.m_SortBasis + SpriteLayerHandler.m_SortSpace - SpriteLayerHandler.m_SortBasisGap;
		this.SetSortOrderBase(orderBase);
	}

	public void SetSpriteSortLayerName(string LayerName)
	{
		for (int i = 0; i < this.m_SpriteRenderers.Count; i++)
		{
			this.m_SpriteRenderers[i].sortingLayerName = LayerName;
		}
	}

	/// <summary>
	/// Order of preference: custom bounds, then the cached main renderer, then the first
	/// SpriteRenderer whose name contains "main" in any case, then the first SpriteRenderer at all.
	/// Whichever renderer is found gets cached. If there is none, a unit box at the origin is
	/// returned.
	/// </summary>
	public Bounds GetBounds()
	{
		if (this.m_UseCustomBounds)
		{
			return this.m_CustomBounds;
		}
		if (this.m_MainRenderer != null)
		{
			return this.m_MainRenderer.bounds;
		}
		int count = this.m_SpriteRenderers.Count;
		SpriteRenderer spriteRenderer = null;
		for (int i = 0; i < count; i++)
		{
			SpriteRenderer spriteRenderer2 = this.m_SpriteRenderers[i] as SpriteRenderer;
			if (!(spriteRenderer2 == null))
			{
				if (spriteRenderer == null)
				{
					spriteRenderer = spriteRenderer2;
				}
				string name = this.m_SpriteRenderers[i].name;
				if (name.IndexOf("main", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					this.m_MainRenderer = spriteRenderer2;
					return this.m_MainRenderer.bounds;
				}
			}
		}
		if (spriteRenderer != null)
		{
			this.m_MainRenderer = spriteRenderer;
			return this.m_MainRenderer.bounds;
		}
		return new Bounds(Vector3.zero, Vector3.one);
	}

	/// <summary>
	/// Last order inside the 10-wide basis slot, e.g. 1039 for base 1030.
	/// </summary>
	public int GetTopSortingOrder()
	{
		return this.m_SortOrderBase + SpriteLayerHandler.m_SortBasisGap - 1;
	}

	/// <summary>
	/// One order above the last renderer (base + count − 1), plus one spare. For example, base 1030
	/// with 3 renderers gives 1034.
	/// </summary>
	public int GetUpperSortingOrder()
	{
		return this.m_SortOrderBase + this.m_SpriteRenderers.Count + 1;
	}

	public int GetLowerSortingOrder()
	{
		return this.m_SortOrderBase - 1;
	}

	public int GetBaseSortingOrder()
	{
		return this.m_SortOrderBase;
	}

	public static int GetSpaceTop(int Piority)
	{
		return (Piority + 1) * SpriteLayerHandler.m_SortSpace;
	}

	public static int GetSpaceBase(int Piority)
	{
		return Piority * SpriteLayerHandler.m_SortSpace;
	}

	public bool IsVisible()
	{
		for (int i = 0; i < this.m_SpriteRenderers.Count; i++)
		{
			if (this.m_SpriteRenderers[i].isVisible)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sets each renderer's own local scale. If renderers are nested under one another, the
	/// parent's scale multiplies into its children.
	/// </summary>
	public void SetScaleValue(float _val)
	{
		Vector3 localScale = new Vector3(_val, _val, 1f);
		for (int i = 0; i < this.m_SpriteRenderers.Count; i++)
		{
			this.m_SpriteRenderers[i].transform.localScale = localScale;
		}
	}
}
