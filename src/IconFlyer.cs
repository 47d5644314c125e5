/*
 * Spawns IconAmount copies of a prefab under this object and tweens each from a start point,
 * either along a WaysAry path or straight to the end point, with staggered starts. A shared
 * counter of finished icons lets the last completion destroy this object, and that destruction
 * kills the stored tweens.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;


public class IconFlyer : MonoBehaviour
{
	public GameObject IconPrefabs;

	public int IconAmount;
	public float OneFlyTime = 1;
	public float SpacingTime = 0.1f;

	public List<Vector3[]> WaysAry = new List<Vector3[]>();

	private float m_DiffTime;
	private DG.Tweening.Tweener[] m_Tweener;
	private int m_FinishedIcon;

	void OnDestroy()
	{
		if(m_Tweener != null)
		{
			for(int i = 0; i < IconAmount; ++i)
			{
				m_Tweener[i].Kill();
			}
		}
	}

	public void Play( Vector3 EndPoint )
	{
		Play(transform.position, EndPoint);
	}

	public void Play(Vector3 StartPoint, Vector3 EndPoint)
	{
		m_FinishedIcon = 0;

		int WaysAryIndex = 0;
		int _AryLen = WaysAry.Count;

		m_Tweener = new DG.Tweening.Tweener[IconAmount];

		for(int i = 0; i < IconAmount; ++i)
		{
			GameObject _Obj = NGUITools.AddChild(gameObject, IconPrefabs);
			_Obj.name = _Obj.name + "_" + i;
			_Obj.transform.position = StartPoint;

			if(_AryLen > 0)
			{
				m_Tweener[i] = _Obj.transform.DOPath(WaysAry[WaysAryIndex], OneFlyTime, PathType.CatmullRom, PathMode.Full3D);

				// Paths are used round-robin, so 3 icons with 2 paths take paths 0, 1, 0.
				++ WaysAryIndex;
				if(WaysAryIndex >= _AryLen)
					WaysAryIndex = 0;
			}
			else
			{
				m_Tweener[i] = _Obj.transform.DOMove(EndPoint, OneFlyTime, false);
			}
			// The delay is SpacingTime*i, so with 0.1 the icons start at 0, 0.1 and 0.2 s.
			m_Tweener[i].SetEase(Ease.OutCirc).
				SetDelay(SpacingTime * i).
				OnPlay(() => {
					_Obj.SetActive(true);
			}).
				OnComplete(() => {
					_Obj.SetActive(false);
					GameObject.Destroy(_Obj);
					++m_FinishedIcon;
					if(m_FinishedIcon == IconAmount)
					{
						Kill();
					}
			});

		}

	}

	public void Kill()
	{
		GameObject.Destroy(gameObject);
	}
}
