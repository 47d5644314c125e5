using UnityEngine;

public class LostPageComment : MonoBehaviour {

	public UILabelPlus _BonusWin;
	public UILabelPlus _Rule;
    
    public GameObject _Main;                // main system object

    public float PerLineBet = 0.1f;         // betting point from I Grid 
    public float BonusBet   = 0.1f;

    #region ---------- << Response Method >> ----------
    /// <summary>
    /// Returns the payout n × PerLineBet and shows it as the rule line, e.g. "1200 X $0.1 = $120"
    /// when PerLineBet is 0.1. Returns 0 if either label is
    /// missing.
    /// </summary>
    public float SetScore(int n)
    {
        if (!_BonusWin || !_Rule) return 0;

        float fTotal = n * PerLineBet;
        
        _BonusWin.text  = "$" + fTotal.ToString("N0");
        _Rule.text = n.ToString() + " X $" + PerLineBet.ToString("#,0.##") + " = $" + fTotal.ToString("N0");

		return fTotal;
    }
    #endregion

    #region ---------- << Event Method >> ----------
    private void OnPress(bool isDown) 
    {
        if (!isDown) return;

        // Touches are ignored until a star event has been picked, so the screen cannot be
        // dismissed before the round is set up.
        if (LostMain.Instance.sEvent < 0) return;

        GetComponent<Collider>().enabled = false;
        _Main.SendMessage("OnOkay");
        AudioManager.Instance.PlaySound(0);
    }
    #endregion

}
