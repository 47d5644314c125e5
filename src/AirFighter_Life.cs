using UnityEngine;

/// <summary>
/// G15 bonus: the missiles left (one mark each, as Life's hit points), shown during the fight.
/// </summary>
public class AirFighter_Life : Life
{
	public GameObject _LifeUI;

	public void DisplayUI(bool bShow)
	{
		_LifeUI.SetActive(bShow);
	}

	/// <summary>The chosen fighter's missiles.</summary>
	public void InitHP(int value)
	{
		SetHP(value);
	}

	public void AddHP(int value)
	{
		SetHP(RemainLife + value);
	}
}
