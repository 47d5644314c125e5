using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 时间轴自动销毁
/// </summary>
public class AutoDestory : MonoBehaviour {


	/// <summary>
	/// 自动销毁时间
	/// </summary>
	public float m_AutoDestorySec = 3.0f;


	// Use this for initialization
	void Start ()
	{

		//如果设置自动销毁时间大于0，则执行协程等待销毁
		if (m_AutoDestorySec > 0)
		{
			// A zero or negative time disables the timer; the object then stays until DestorySelf
			// is called.
			StartCoroutine(IDestorySelf());
		}

	}

	/// <summary>
	/// 等待自动销毁时间，然后销毁自己
	/// </summary>
	IEnumerator IDestorySelf()
	{
		yield return new WaitForSeconds(m_AutoDestorySec);
		// Destroying the GameObject also stops this coroutine, so nothing runs after this line.
		Destroy(gameObject);
	}
	/// <summary>
	///销毁自己 
	/// </summary>
	public void DestorySelf()
	{
		Destroy(gameObject);
	}
	

	// Update is called once per frame
	void Update () {
	
	}

}
