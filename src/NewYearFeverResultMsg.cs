/*
 * Closes the fever start message with a one-second ease-in-back shrink to zero, then hides it and
 * the dark backdrop once the tween ends. The end message has a matching handler that hides it and
 * the backdrop.
 */
using UnityEngine;

public class NewYearFeverResultMsg : MonoBehaviour
{
	public GameObject FeverStartMsg;
	public GameObject FeverEndMsg;
	public GameObject DarkObj;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void SetFeverStartMsg()
	{
		
	}
	
	void SetFeverEndMsg()
	{
		
	}
	
	void OnMsgStartClick()
	{
		Vector3 v3Size = Vector3.zero;
		
		// Resetting the scale first makes the shrink always start from full size.
		FeverStartMsg.transform.localScale = Vector3.one;
		TweenScale tween = TweenScale.Begin(FeverStartMsg, 1.0f, v3Size);
		tween.method = UITweener.Method.EaseInBack;
		tween.callWhenFinished = "OnStartClose";
		tween.eventReceiver = gameObject;
	}
	
	void OnStartClose()
	{
		
		DarkObj.SetActive(false);
		FeverStartMsg.SetActive(false);
	}
	
	/// <summary>
	/// Hides FeverEndMsg.
	/// </summary>
	void OnEndClose()
	{
		
		DarkObj.SetActive(false);
		FeverEndMsg.SetActive(false);
	}
}
