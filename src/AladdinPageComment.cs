/*
 * Fills the bonus win and rule labels, for example 50 X $0.1 = $5. A press on the object forwards
 * OnMsgStartClick to _Main.
 */
using UnityEngine;

public class AladdinPageComment : MonoBehaviour {
	public UILabelPlus _BonusWin = null;
	public UILabelPlus _Rule = null;
	public GameObject _Main = null;
	public float fPerLineBet		= 0.1f;	// 0.1
	public float BonusBet			= 0.1f;	// 0.1

	public float SetScore(int n) {
		if(!_BonusWin || !_Rule) return 0;	// Debug, if..., if...

		float fWin = n * fPerLineBet;
		_BonusWin.text = "$" + fWin.ToString("N0");
		_Rule.text = n.ToString() + " X $" + fPerLineBet.ToString("#,0.##") + " = $" + fWin.ToString("N0");
		return fWin;
	}

	void OnPress (bool isDown){
		if(isDown == false) return;
		// Turning off the collider makes only the first press send the start message.
		GetComponent<Collider>().enabled = false;
		_Main.SendMessage("OnMsgStartClick");
	}
}
