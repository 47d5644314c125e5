using UnityEngine;

/// <summary>
/// Plays its timeline from one of several start frames (JumpOther(index)), e.g. the star count's
/// entry of the QTE result or the hit frame's explosion.
/// </summary>
[RequireComponent(typeof(UITimeLine))]
public class TimeLineJumpBehavior : MonoBehaviour
{
	public int[] m_JumpFrames = new int[0];

	public void JumpOther(int iIndex)
	{
		if (iIndex < 0 || iIndex >= m_JumpFrames.Length)
		{
			return;
		}
		GetComponent<UITimeLine>().GotoAndPlayFrame(m_JumpFrames[iIndex]);
	}
}
