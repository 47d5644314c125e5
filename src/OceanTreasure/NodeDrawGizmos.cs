/*
 * When selected, finds the parent's LineDrawGizmos once, caches it and redraws that whole path, so
 * selecting a node shows its line.
 */
using UnityEngine;
using static OceanTreasure.PathScript;

namespace OceanTreasure
{
	// 觀察統整座標的節點資訊
	public class NodeDrawGizmos : MonoBehaviour
	{
		LineDrawGizmos m_lineDrawGizmos;
		
		void OnDrawGizmosSelected()
		{
			if(m_lineDrawGizmos == null)
			{
				m_lineDrawGizmos = 
					transform.parent.GetComponent<LineDrawGizmos>();
			}

			if(m_lineDrawGizmos != null)
			{
				m_lineDrawGizmos.DrawLine();
			}
		}
	}
}
