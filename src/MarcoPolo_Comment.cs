/*
 * Fills the result labels and reports the win back to the game core. SetScore turns a point count
 * into dollars with PerLineBet and returns that amount. A press disables the collider, so only the
 * first press calls OnOkay.
 */
using UnityEngine;

public class MarcoPolo_Comment : MonoBehaviour {

	public	UILabelPlus	_BonusWin;
	public	UILabelPlus	_Rule;
	
	public float PerLineBet = 0.1f;
	
	// Use this for initialization
	void Start () {
		GetComponent<Collider>().enabled = true;
	}
	
	public float SetScore( int n ){
		if( !_BonusWin || !_Rule) return 0.0f;
		
		float fScore = n * PerLineBet;
		_BonusWin.text = "$" + fScore.ToString("#,0.##");
		int Mpl = MarcoPolo_GameCore.Instance.Multiple;
		if(Mpl==0){
			_Rule.text = n.ToString() + " X $" + PerLineBet.ToString("#,0.##") + " = $" + fScore.ToString("#,0.##");
		}else{
			// Integer division shows the base count, e.g. n 60, Mpl 3, bet 0.1 gives "20 X 3 X
			// $0.1 = $6".
			n/=Mpl;
			_Rule.text = n.ToString()+"[ff0000] X "+Mpl+"[-] X $" + PerLineBet.ToString("#,0.##") + " = $" + fScore.ToString("#,0.##");
		}
		return fScore;
		
	} // func
	
	void OnPress( bool isDown ) {
		if( !isDown) return;
		GetComponent<Collider>().enabled = false;
		MarcoPolo_GameCore.Instance.OnOkay();
		AudioManager.Instance.PlaySound(0);
	} // func
	
	
} // class
