/*
 * Draws a LineData path as gizmo lines whenever the object is selected in the editor, rebuilding
 * the data from this transform through LineFactor on each draw. DrawLine does not read the public
 * speed, fish and timing fields.
 */
using UnityEngine;
using static OceanTreasure.PathScript;
using UnitySteer2D.Behaviors;

namespace OceanTreasure
{
	public class LineDrawGizmos : MonoBehaviour
	{
		public float BaseSpeed = 1.0f;

		public AnimationCurve FishMoveSpeed = new AnimationCurve();

		public Fish2D.enumFishKind FishKind = Fish2D.enumFishKind.enumFishNemo;

		public int FishCount = 1; 

		public float FishIntervalTime = 1f;

		public float LoopIntervalTime = 1f;

		public float DelayTime;

		public int LoopCount;

		LineData m_LineData;

		public void OnDrawGizmosSelected()  
    	{  
    		DrawLine();
    	}

		public void DrawLine()
		{
			m_LineData = LineFactor.GetLineData(transform, true);

			// 畫出下預計的口行線
			Color[] rangeColor = new []{Color.green, Color.red, Color.yellow, Color.black, Color.blue, Color.gray, Color.cyan, Color.white, Color.magenta, Color.green};

			int ptsLen = m_LineData.PtArray.Length;
			// Splits the segments into at most ten color bands: 25 points give rangeLen 3, so
			// segments 0 to 23 use colors 0 to 7.
			int rangeLen = ptsLen / 10 + 1;

			for(int i = 0;i < ptsLen - 1; ++i)
			{	
				Vector2 fromPt = m_LineData.PtArray[i];
				Vector2 toPt = m_LineData.PtArray[i+1];	

				Gizmos.color = rangeColor[i / rangeLen];
				Gizmos.DrawLine(fromPt, toPt);
			}
		}
	}
}
