/*
 * Readies a bottle's dark overlay: Start hides the black layer, score label, exit and next
 * objects. Dark tweens the parent's colour to m_DarkColor over one second, using the tween that
 * Start fetched.
 */
using UnityEngine;

public class AladdinPressDarkControl : MonoBehaviour
{
	public GameObject m_BottlePressDarkParentObj = null;	
	public GameObject m_BottleBlackObj = null;	
	public UILabel m_BottleScoreLabel = null;
	public GameObject m_BottleExitObj = null;
	public GameObject m_BottleNextObj = null;

	private TweenColorAll _twcaOpenAll = null;
	public Color32 m_DarkColor; // Color for Dark
	
	// Use this for initialization
	void Start () {
		m_BottlePressDarkParentObj.SetActive(true);
		m_BottleBlackObj.SetActive(false);
		m_BottleScoreLabel.gameObject.SetActive(false);
		m_BottleExitObj.SetActive(false);
		m_BottleNextObj.SetActive(false);
		
		_twcaOpenAll = m_BottlePressDarkParentObj.GetComponent<TweenColorAll>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Dark(){
		_twcaOpenAll.Reset();
		_twcaOpenAll.to = m_DarkColor;
		_twcaOpenAll.duration = 1f;
		_twcaOpenAll.enabled = true;
	}
}
