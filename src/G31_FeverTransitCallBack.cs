using UnityEngine;

/// <summary>
/// Receives animation events from the car transit clip and forwards them to the controller.
/// </summary>
public class G31_FeverTransitCallBack : MonoBehaviour {

	public G31_FeverTransitCtrl m_Ctrl;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OriginCallBack()
	{

		if(m_Ctrl != null)
		{
			m_Ctrl.CarAnimCallBackToFadeOutOriginBG();
		}
	
	}
	
	/// <summary>
	/// Lets the fever background appear at the point in the car animation where this event fires.
	/// </summary>
	public void ChangeCallBack()
	{

		if(m_Ctrl != null)
		{
			m_Ctrl.CarAnimCallBackToFadeInFeverBG();
		}
	}
}
