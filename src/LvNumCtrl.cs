/*
 * Shows a level number on the UILabel of this object and keeps the value for GetLvNum. Outside the
 * main and bonus games the number is prefixed with "LV ". A private routine places the label and
 * toggles a star sprite according to the length of the text.
 */
using UnityEngine;

public class LvNumCtrl : MonoBehaviour {
	public static LvNumCtrl Instance=null;

	private UILabel LvNumLabel;//等級數字
	public UISprite LvStarSp;//星星

	private int CurrentLv;//當前等級

	// Use this for initialization
	void Start () 
	{
		Instance = this;
	}

	public void SetLvNum(int iLv)
	{
		if (LvNumLabel == null)
			LvNumLabel = GetComponent<UILabel> ();

		//設定當前等級
		CurrentLv = iLv;
		//換顯示方式
		switch (GameManager.Instance.Status) 
		{
		case GameManager.State.MainGame:
		case GameManager.State.BonusGame:
			LvNumLabel.text = iLv.ToString ();
			break;
		default:
			LvNumLabel.text = "LV " + iLv.ToString ();
			break;
		}
	}

	/// <summary>
	/// 取得當前等級
	/// </summary>
	public int GetLvNum()
	{
		if (LvNumLabel == null)
			LvNumLabel = GetComponent<UILabel> ();
		// Returns 0 until SetLvNum has run.
		return CurrentLv;
	}


	/// <summary>
	/// 調整位置
	/// </summary>
	private void AdjustmentPostion()
	{
		//數字兩位數以上 不顯示星星
		if (LvNumLabel.text.Length >= 2) {
			LvStarSp.enabled = false;
		} else {
			LvStarSp.enabled = true;
		}

		//調整位置
		if (LvNumLabel.text.Length <= 2) {
			if (LvNumLabel.text == "1" || LvNumLabel.text == "4") {
				gameObject.transform.localPosition = new Vector3 (94.0f, 288.0f, gameObject.transform.localPosition.z);
			} else {
				gameObject.transform.localPosition = new Vector3 (97.0f, 288.0f, gameObject.transform.localPosition.z);
			}
		} else if (LvNumLabel.text.Length == 3) {
			gameObject.transform.localPosition = new Vector3 (107.0f, 288.0f, gameObject.transform.localPosition.z);
		} else if (LvNumLabel.text.Length == 4) {
			gameObject.transform.localPosition = new Vector3 (114.0f, 288.0f, gameObject.transform.localPosition.z);
			gameObject.transform.localScale = new Vector3 (35.0f,50.0f,1.0f);
		}
	}
}
