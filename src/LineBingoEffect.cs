using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 中獎流水台效果

public class LineBingoEffect : MonoBehaviour
{
	public enum Direction : int
	{
		Right,
		Left,
	}

	public GameObject _EffectObj;
	public Direction _MoveDirection;
	public float _EffectTime = 1.0f;
	private List<GameObject> m_LineNode = new List<GameObject>();
	private int m_TotalDistance;

	private UISpriteLine m_SpriteLine;

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start()
	{

	}

	/// <summary>
	/// Sets the line effect time.
	/// </summary>
	/// <param name="fTime">F time.</param>
	public void SetLineEffectTime(float fTime)
	{
		_EffectTime = fTime;
	}

	/// <summary>
	/// Sets the line effect route.
	/// </summary>
	/// <param name="sLine">The sprite line whose segments form the route.</param>
	public void SetLineEffectRoute(UISpriteLine sLine)
	{
		foreach(UISpriteLineSegment LineIterator in sLine.lineSegments)
		{
			m_LineNode.Add(LineIterator.gameObject);
		}

		// Route length is the x span from first to last segment, rounded up; PlayEffect divides by
		// it, so the route must hold at least one segment.
		m_TotalDistance = Mathf.CeilToInt(m_LineNode[m_LineNode.Count - 1].transform.localPosition.x - m_LineNode[0].transform.localPosition.x);
	}



	/// <summary>
	/// Plays the effect.
	/// 要做移動特效，請使用這個函數
	/// </summary>
	/// <returns>The effect.</returns>
	public IEnumerator PlayEffect()
	{
		if(m_LineNode.Count <= 0)
		{
			Debug.LogError("Can't Find any line node to translate!!!");
			yield break;
		}

		// --- Start Move
		this._EffectObj.SetActive(true);
		// Right walks nodes from first to last, Left from last to first; each ends by parking the
		// effect object back at its starting end before hiding it.
		switch(_MoveDirection)
		{
			case Direction.Right:
				// --- Move To Right
				for(int i = 0 ; i < m_LineNode.Count -1 ; i ++)
				{
					Vector3 start = m_LineNode[i].transform.localPosition;
					Vector3 end = m_LineNode[i + 1].transform.localPosition;
					// Each hop gets time in proportion to its share of the route: a 40-unit hop on
					// a 200-unit route with 1s effect time takes 0.2s.
					float moveDistance = (end.x - start.x) / m_TotalDistance;
					float rateTime = _EffectTime * moveDistance;

					yield return StartCoroutine(MoveObject(_EffectObj.transform, start, end, rateTime));
				}
				
				// --- Clear Effect				
				ResetEffect(m_LineNode[0].transform.localPosition);
			break;
			
			case Direction.Left:
				// --- Move To Left
				for(int i = m_LineNode.Count - 1 ; i > 0 ; i --)
				{
					Vector3 start = m_LineNode[i].transform.localPosition;
					Vector3 end = m_LineNode[i -1].transform.localPosition;	
					float moveDistance = (start.x - end.x) / m_TotalDistance;
					float rateTime = _EffectTime * moveDistance;
					
					yield return StartCoroutine(MoveObject(_EffectObj.transform, start, end, rateTime));

				}

				// --- Clear Effect
				ResetEffect(m_LineNode[m_LineNode.Count - 1].transform.localPosition);
			break;
		}
		
		
		// --- Close Effect
		this._EffectObj.SetActive(false);
		
		yield return null;
	}

	/// <summary>
	/// Restore Objects.
	/// </summary>
	/// <param name="startPoint">Re-Start position.</param>
	private void ResetEffect(Vector3 startPoint)
	{
		this._EffectObj.transform.localPosition = startPoint;
	}

	/// <summary>
	/// Lerp clamps the last step at endPos even when the step overshoots past 1.
	/// </summary>
	private IEnumerator MoveObject(Transform moveTransform, Vector3 startPos, Vector3 endPos, float fTime)
	{
		float i = 0.0f;
		// A zero duration gives an infinite rate, so the first frame jumps straight to the end.
		float rate = 1.0f/fTime;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            moveTransform.localPosition = Vector3.Lerp(startPos, endPos, i);
			yield return null;
        }
	}

}
