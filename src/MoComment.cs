/*
 * Shows a bonus win and a rule line worked out from a count times PerLineBet, looking up its child
 * labels by name when none are assigned. Start enables the collider; the first press then disables
 * it, reports to MoGameCore and plays sound 0.
 */
using UnityEngine;

public class MoComment : MonoBehaviour
{
	public GameObject		_BonusWinObj;
	public GameObject		_RuleObj;
	
	public float			PerLineBet = 0.1f;

	void Awake() {
		if (!_BonusWinObj) {
			Transform	t = transform.Find("BonusWin");
			if (t) {
				_BonusWinObj = t.gameObject;
			}
		}
		if (!_RuleObj) {
			Transform	t = transform.Find("Rule");
			if (t) {
				_RuleObj = t.gameObject;
			}
		}
	}
	
	void Start()
	{
		GetComponent<Collider>().enabled = true;
	 }

	/// <summary>
	/// Returns the point calculated from pointIndex
	/// </summary>
	public float SetScore(int n)
	{
		// For n 50 and PerLineBet 0.1, f is 5, giving "$5" and "50 X $0.1 = $5"; N0 shows no
		// decimals.
		float	f = (float)(n) * PerLineBet;
		if (_BonusWinObj) {
        _BonusWinObj.GetComponent<UILabelPlus>().text = "$" + f.ToString("N0");
		}
		
		if (_RuleObj) {
        _RuleObj.GetComponent<UILabelPlus>().text = n.ToString() + " X $" + PerLineBet.ToString("#,0.##") + " = $" + f.ToString("N0");
    }
		
		return f;
	}

	void OnPress(bool isDown)
    {
		if (!isDown) return;
        // Disabling the collider ignores further presses until something enables it again.
        GetComponent<Collider>().enabled = false;

        MoGameCore.Instance.OnOkay();

        AudioManager.Instance.PlaySound(0);
    }
}
