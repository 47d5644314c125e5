/*
 * Holds a treasure's point value and fades its label in over 0.5 s on first Show, disabling game
 * touch; negative values never show.
 */
using UnityEngine;

public class OceanScore : MonoBehaviour
{
	public int Point;
	
	void Awake()
	{
	}
	
	public void Show(int n)
	{
		Point = n;
		Show();
	}
	public void Show()
	{
		if (Point < 0)
			return;
		
		// An enabled label means it is already shown, so the fade is not restarted.
		if (GetComponent<UILabel>().enabled)
			return;
		
		GetComponent<UILabel>().enabled = true;
		GetComponent<UILabel>().text = Point.ToString();
		TweenAlpha a = GetComponent<TweenAlpha>();
		a.enabled = false;
		a.Reset();
		a.from = 0f;
		a.to = 1f;
		a.duration = 0.5f;
		a.enabled = true;
		OceanMain.Instance.GameDisableTouch();
	}
	
	public void Hide()
	{
		GetComponent<UILabel>().enabled = false;
	}
}
