/*
 * Shows the bonus win and its rule text, and closes the pay table or the end table when pressed.
 */
using UnityEngine;

public class Comment : MonoBehaviour {
    public GameObject BgPayTable;
    public GameObject BgEndTable;
    public UILabelPlus _BonusWin;
    public UILabelPlus _Rule;

    public float PerLineBet = 0.1f;
    public float BonusBet = 0.1f;
    public int ComfortBet = 5;

    void OnPress(bool isDown) {
        if (!isDown) return;

        // After one press the collider stays disabled; this class never turns it back on.
        gameObject.GetComponent<Collider>().enabled = false;
        // The pay table takes priority when both tables are active, and only its closing plays
        // sound 0.
        if (BgPayTable.active){
            BgPayTable.GetComponent<TweenScale>().Reset();
            AudioManager.Instance.PlaySound(0);
            BgPayTable.GetComponent<WindowEffect>().PopOut();

        }else if (BgEndTable.active){
            BgEndTable.GetComponent<TweenScale>().Reset();
            BgEndTable.GetComponent<WindowEffect>().PopOut();
        }
    }

    public float SetScore(int n) {
        // Returns 0 and sets no text when either label is unassigned.
        if (!_BonusWin || !_Rule) return 0;
 
        // A zero result is paid as ComfortBet; example: n 0 becomes 5, and with PerLineBet 0.1 the
        // win is 0.5, shown as "$0.5".
        if(n == 0) n += ComfortBet;

        float fExpress = n * PerLineBet;
 
        // Format "#,0.##" groups thousands and drops trailing zeros, so 1234.5 shows as
        // "$1,234.5".
        _BonusWin.text = "$" + fExpress.ToString("#,0.##");
        _Rule.text = n.ToString() + " X $" + PerLineBet.ToString("#,0.##")  + " = $" + fExpress.ToString("#,0.##");

        return fExpress;
    }
}
