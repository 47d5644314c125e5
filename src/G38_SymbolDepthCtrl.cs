/*
 * Sets this symbol's UISprite depth and then runs the base symbol change. The depth is the m_Depth
 * entry paired with the first m_SpriteIndex value equal to the new sprite index, or m_RestDepth
 * when no entry matches.
 */
using UnityEngine;

public class G38_SymbolDepthCtrl : Symbol
{
	public float[] m_SpriteIndex;
	public int[] m_Depth;
	public int m_RestDepth = 26;

	public override void ChangeSymbol (Infomation info)
	{
		// The two arrays are read as pairs, so a length mismatch logs a warning and skips the
		// whole change, the base call included.
		if ( m_SpriteIndex.Length != m_Depth.Length )
		{
			Debug.LogWarning("m_SpriteIndex.Length != m_Depth.Length");
			return;
		}

		int index = -1;
		for( int i = 0 ; i < m_SpriteIndex.Length ; i++ )
		{
			if( info.SpriteIndex == m_SpriteIndex[i] )
			{
				index = i;
				break;
			}
		}

		if ( index != -1 )
			gameObject.GetComponent<UISprite>().depth = m_Depth[index];
		else
			gameObject.GetComponent<UISprite>().depth = m_RestDepth;

		base.ChangeSymbol (info);
	}
}
