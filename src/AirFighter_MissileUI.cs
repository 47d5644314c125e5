using UnityEngine;

/// <summary>
/// G15 bonus: the fire button of the fight; a press fires a missile at the locked enemy.
/// </summary>
public class AirFighter_MissileUI : MonoBehaviour
{
	public AirFighter_FlightController _Control;

	void OnPress(bool isDown)
	{
		if (isDown)
			_Control.Fire();
	}
}
