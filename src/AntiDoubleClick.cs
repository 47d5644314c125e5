/*
 * Blocks repeated button presses: each click disables the object's BoxCollider after the next
 * physics step and re-enables it after m_fReactiveTime seconds. Disabling the component re-enables
 * the collider at once.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// ==============================
/// DoubleTouchPropectionTimer
/// 避免快速按按鈕  
/// ==============================
/// </summary>
[RequireComponent(typeof(UIButton))]
public class AntiDoubleClick : MonoBehaviour
{
	private BoxCollider m_ButtonCollider;
	//重新啟動掃鈕的時間
	public float m_fReactiveTime = 2f;

	void Start()
	{
		m_ButtonCollider = gameObject.GetComponent<BoxCollider>();


	}
	void OnClick()
	{
		if( isActiveAndEnabled )
			StartCoroutine( ReactiveButtonInTime() );
	}
	IEnumerator ReactiveButtonInTime()
	{
		yield return new WaitForFixedUpdate();
		// With no BoxCollider on the object, clicks are never blocked.
		if(m_ButtonCollider != null)
		{
			m_ButtonCollider.enabled = false;
			yield return new WaitForSeconds(m_fReactiveTime);
			ReactiveButton();
		}
	}
	/// <summary>
	/// 重啟按鈕
	/// </summary>
	public void ReactiveButton()
	{
		StopCoroutine( ReactiveButtonInTime() );
		if(m_ButtonCollider != null)
		{
			m_ButtonCollider.enabled = true;
		}
	}

	public void OnDisable()
	{
		// Turns the collider back on so a button disabled during the wait does not come back
		// unclickable.
		ReactiveButton();
	}
}
