using UnityEngine;

/// <summary>
/// G09 bonus: one treasure of the pick stage. A press asks PirateMain for it; once the host has set its points the
/// level opens it (OpenAnim): its score, or the ghost when it holds none.
/// </summary>
public class PirateSelect : MonoBehaviour
{
	public int ID;
	public PirateScore _Score;
	public PirateGhost _Ghost;

	private bool _bIsOpen = false;

	public bool IsOpen
	{
		get { return _bIsOpen; }
	}

	public void OpenAnim()
	{
		_bIsOpen = true;
		GetComponent<Collider>().enabled = false;
		if (_Score.Point > 0)
			_Score.Show(false);
		else
			_Ghost.Show();
	}

	/// <summary>
	/// A treasure the player did not pick, shown dimmed when the stage ends.
	/// </summary>
	public void ShowDraken()
	{
		if (_Score.Point > 0)
		{
			_Score.Show(true);
			_Score.GetComponent<UILabel>().color = new Color32(150, 150, 150, 255);
		}
		else
			_Ghost.ShowDraken();
	}

	void OnPress(bool isDown)
	{
		if (!isDown || IsOpen || !GetComponent<Collider>().enabled)
			return;
		PirateMain.Instance.GameDisableTouch();
		PirateMain.Instance.OnTouchItem(ID);
	}
}
