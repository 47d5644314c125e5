/*
 * Plays a path effect. Show spawns _Num copies of an item, and iTween moves each one from a random
 * point inside the triangle formed by the first three _MiddlePoint transforms to _TargetPoint.
 * Each copy starts _EffectSpaceTime later than the previous one. An optional start effect appears
 * as each item sets off, and an optional end effect appears where each item arrives. A coroutine
 * fires the finish callback once the last item's flight time has passed. Items and effects are
 * made with AddChild and removed through this class's own Destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathEffect:MonoBehaviour {
	public float _EffectSpaceTime = 0.1f;//特效间隔时间
	public GameObject _EffectItemStart;
	public GameObject _EffectItemEnd;
	public bool GizmosShow = false;
	public float DrawPointSize = 0.05f;
	public Transform[] _MiddlePoint;
	public Transform _TargetPoint;
	public float _Time = 1.0f;
	public float _IntervalTime = 0.2f;
	public int _Num = 10;
	public GameObject _ItemGameObject;

	private PathEffect_CallBack _FinishCallBack = null;

	void OnDrawGizmos()
	{
		if(GizmosShow == false)
			return;
		
		Gizmos.color = Color.yellow; 
		for (int i = 0;i < _MiddlePoint.Length;i++)
		{
			Gizmos.DrawWireSphere(_MiddlePoint[i].position, DrawPointSize); 
		}

		// Below this point RandArea is drawn, which reads three points.
		if(_MiddlePoint.Length < 2)
			return;

		Gizmos.color = Color.red;
		if(_MiddlePoint.Length > 2)
		{
			Gizmos.DrawLine(_MiddlePoint[0].position,_MiddlePoint[1].position);
			Gizmos.DrawLine(_MiddlePoint[1].position,_MiddlePoint[2].position);
			Gizmos.DrawLine(_MiddlePoint[0].position,_MiddlePoint[2].position);
		}

		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(RandArea(_MiddlePoint), DrawPointSize / 2); 
	}

	/// <summary>
	/// Picks a random point in the triangle of Point[0..2]. First it chooses a vertex, then a
	/// random x on the opposite edge and that edge's y from the line equation, then a random x
	/// between the vertex and that edge point and the y on the line joining them. The z comes from
	/// Point[0].
	/// </summary>
	Vector3 RandArea(Transform[] Point)
	{
		List<int>[] _NearPointIndex = new List<int>[3]{new List<int>(){1,2},new List<int>(){0,2},new List<int>(){0,1}};
		List<int>[] _NearPointIndexs = _NearPointIndex;
		// Values 0 to 99 mod 3 give vertex 0 34 chances in 100 and the others 33 each.
		int _ZY = Random.Range(0,100) % 3;
		Vector3 _ZYPos = Point[_ZY].position;
		Vector3 _NeatPoint1Pos = Point[_NearPointIndexs[_ZY][0]].position;
		Vector3 _NeatPoint2Pos = Point[_NearPointIndexs[_ZY][1]].position;
		float _Slope = (_NeatPoint1Pos.y - _NeatPoint2Pos.y) / (_NeatPoint1Pos.x - _NeatPoint2Pos.x);
		float _Intercept = _NeatPoint1Pos.y - _Slope * _NeatPoint1Pos.x;
		Vector3 _RandLine = new Vector3();
		_RandLine.x = Random.Range(_NeatPoint1Pos.x,_NeatPoint2Pos.x);
		_RandLine.y = _Slope * _RandLine.x + _Intercept;
		_Slope = (_ZYPos.y - _RandLine.y) / (_ZYPos.x - _RandLine.x);
		_Intercept = _ZYPos.y - _Slope * _ZYPos.x;
		Vector3 _Pos = new Vector3();
		_Pos.x = Random.Range(_ZYPos.x,_RandLine.x);
		_Pos.y = _Slope * _Pos.x + _Intercept;
		_Pos.z = Point[0].transform.position.z;
		return _Pos;
	}

	IEnumerator EffectFinishAction(float delaytime)
	{
		yield return new WaitForSeconds(delaytime);
		if(_FinishCallBack != null)
		{
			_FinishCallBack();
		}
	}

	/// <summary>
	/// The callback is stored before the null check, so with no item prefab it is never invoked.
	/// </summary>
	public void Show(PathEffect_CallBack callback = null)
	{
		_FinishCallBack = callback;
		if(_ItemGameObject == null)
		{
			return;		
		}
		float _LastItemPathTime = 0.0f;
		for(int i = 0;i < _Num;i++)
		{
			// With _Num 10 and _EffectSpaceTime 0.1, the delays run from 0 to 0.9, and with _Time
			// 1 the finish callback fires at 1.9 seconds.
			float _ItemPathTime = _EffectSpaceTime * i;
			_LastItemPathTime = _ItemPathTime;
			GameObject Item = AddChild(this.gameObject, _ItemGameObject);
			Item.SetActive(true);
			Vector3 p1 = RandArea(_MiddlePoint);
			// Places the start point slightly nearer the camera on z than this object.
			p1.z = this.gameObject.transform.position.z - 0.1f;
			Vector3 p2 = _TargetPoint.position;
			Vector3[] _ItemPath = new Vector3[]{p1,p2};
			// iTween calls OnComplete by name on this object when the item arrives, passing the
			// item itself.
			iTween.MoveTo(Item,iTween.Hash("path",_ItemPath ,
			                               "time" , _Time,"delay" , _ItemPathTime,
			                               "oncompletetarget" , this.gameObject,"oncompleteparams" , Item,
			                               "oncomplete" , "OnComplete" ,"easetype" , iTween.EaseType.easeOutQuad ));
			if(_EffectItemStart != null)
			{
				StartCoroutine(ShowEffect(_EffectItemStart,_ItemPathTime,1.0f));
			}
		}
		StartCoroutine(EffectFinishAction(_LastItemPathTime + _Time));
	}

	/// <summary>
	/// Receives the arrived item, leaves an end effect at its position for half a second, then
	/// removes the item.
	/// </summary>
	void OnComplete(GameObject go)
	{
		if(_EffectItemEnd != null)
		{
			GameObject _EffectEnd = AddChild(this.gameObject,_EffectItemEnd);
			_EffectEnd.SetActive(true);
			_EffectEnd.transform.position = go.transform.position;
			StartCoroutine(DelayDestroy(_EffectEnd,0.5f));
		}
		Destroy (go);
	}

	/// <summary>
	/// The start effect appears when its item begins moving and is removed one second later.
	/// </summary>
	IEnumerator ShowEffect(GameObject showitem,float delaytime,float actiontime)
	{
		yield return new WaitForSeconds(delaytime);
		GameObject item = AddChild(this.gameObject, showitem);
		item.SetActive(true);
		yield return new WaitForSeconds(actiontime);
		Destroy (item);
	}

	IEnumerator DelayDestroy(GameObject go,float delaytime)
	{
		yield return new WaitForSeconds(delaytime);
		Destroy (go);
	}

	/// <summary>
	/// Instantiates the prefab under the parent with a reset local transform and the parent's
	/// layer.
	/// </summary>
	public GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// Inside this class, calls to Destroy with a GameObject resolve to this method. In play mode
	/// the object is detached first, because Object.Destroy only takes effect at the end of the
	/// frame. Outside play mode it is destroyed immediately.
	/// </summary>
	public void Destroy(GameObject obj)
	{
		if (obj != null)
		{
			if (Application.isPlaying)
			{
				if (obj is GameObject)
				{
					GameObject go = obj;
					go.transform.parent = null;
				}
				Object.Destroy(obj);
			}
			else Object.DestroyImmediate(obj);
		}
	}
}
