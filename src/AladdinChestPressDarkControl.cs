/*
 * Readies the dark overlay for an unopened chest: Start shows the parent and hides the revealed
 * content. Dark then tweens the parent's colour to m_DarkColor over half a second. Dark relies on
 * Start having fetched the tween first.
 */
using UnityEngine;

public class AladdinChestPressDarkControl : MonoBehaviour
{
	public GameObject m_ChestPressDarkParentObj = null;	
	public GameObject m_ChestNormalObj = null;	
	public UILabel m_ChestScoreLabel = null;
	public GameObject m_ChestTakeAllObj = null;

	private TweenColorAll _twcaOpenAll = null;
	public Color32 m_DarkColor; // Color for Dark
	
	// Use this for initialization
	void Start () {
		m_ChestPressDarkParentObj.SetActive(true);
		m_ChestNormalObj.SetActive(false);
		m_ChestScoreLabel.gameObject.SetActive(false);
		m_ChestTakeAllObj.SetActive(false);
		
		_twcaOpenAll = m_ChestPressDarkParentObj.GetComponent<TweenColorAll>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Dark(){
		_twcaOpenAll.Reset();
		_twcaOpenAll.to = m_DarkColor;
		_twcaOpenAll.duration = 0.5f;
		_twcaOpenAll.enabled = true;
	}
}
