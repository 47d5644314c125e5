/*
 * Hides or shows an object by shifting its local X or Z by MoveValue, so a coordinate at or above
 * MoveValue counts as hidden; each call shifts at most once, so repeating a call with the same
 * flag changes nothing.
 */
using UnityEngine;

public class MoveObject
{
	public static void ShowGameObjectWithX(GameObject Target, bool IsShow, int MoveValue = 10000)
	{
		Transform _Transform = Target.transform;
		Vector3 _Position = _Transform.localPosition;

		// Example: x = 10050 with IsShow true becomes 50; x = 50 with IsShow false becomes 10050.
		if(_Position.x >= MoveValue && IsShow)
		{
			_Position -= new Vector3(MoveValue, 0.0f, 0.0f);
		}
		else if(_Position.x < MoveValue && !IsShow)
		{
			_Position += new Vector3(MoveValue, 0.0f, 0.0f);
		}

		_Transform.localPosition = _Position;
	}

	public static void ShowGameObjectWithZ(GameObject Target, bool IsShow, int MoveValue = 10000)
	{
		Transform _Transform = Target.transform;
		Vector3 _Position = _Transform.localPosition;

		if(_Position.z >= MoveValue && IsShow)
		{
			_Position -= new Vector3(0.0f, 0.0f, MoveValue);
		}
		else if(_Position.z < MoveValue && !IsShow)
		{
			_Position += new Vector3(0.0f, 0.0f, MoveValue);
		}

		_Transform.localPosition = _Position;
	}
}
