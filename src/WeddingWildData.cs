/*
 * Plain data for a wedding wild: flag, two positions, big-wild type.
 */
using UnityEngine;

public class WeddingWildData
{
	public bool IsWedding;
	public int WomanPos;
	public int ManPos;
	public int BigWildType;
}
