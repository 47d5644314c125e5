using UnityEngine;

/// <summary>
/// G03 bonus: the points label under a cover, shown when the cover is lifted (greyed for a cover the player did not
/// lift).
/// </summary>
public class Food_Score : MonoBehaviour
{
	public int Point;

	public void Show(bool bDark)
	{
		if (Point < 0)
			return;
		UILabel label = GetComponent<UILabel>();
		label.enabled = true;
		label.text = Point.ToString();
		label.color = bDark ? new Color32(110, 110, 110, 255) : new Color32(255, 255, 255, 255);
	}

	public void Hide()
	{
		GetComponent<UILabel>().enabled = false;
	}
}
