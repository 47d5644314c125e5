/*
 * Hides and shows GameObjects by shifting their local position by a fixed offset rather than
 * deactivating them. ShowGameObject shifts along z and MoveGameObject along y.
 */
using UnityEngine;

public class TigerCtrl
{
	public TigerCtrl() {}

	/// <summary>
	/// With the default 10000, hiding an object at z 50 moves it to 10050 and showing it returns it
	/// to 50. Repeating the current state changes nothing.
	/// </summary>
	public static void ShowGameObject(GameObject Target, bool IsShow, int MoveValue = 10000)
	{
		Transform Tag = Target.transform;
		Vector3 pos = Tag.localPosition;
		if (pos.z >= MoveValue && IsShow)
		{
			pos -= new Vector3(0, 0, MoveValue);
		}
		else if (pos.z < MoveValue && !IsShow)
		{
			pos += new Vector3(0, 0, MoveValue);
		}

		Tag.localPosition = pos;
	}

	/// <summary>
	/// Same rule as ShowGameObject, applied to the y axis.
	/// </summary>
	public static void MoveGameObject(GameObject Target, bool IsShow, int MoveValue = 10000)
	{
		Transform Tag = Target.transform;
		Vector3 pos = Tag.localPosition;
		if (pos.y >= MoveValue && IsShow)
		{
			pos -= new Vector3(0, MoveValue, 0);
		}
		else if (pos.y < MoveValue && !IsShow)
		{
			pos += new Vector3(0, MoveValue, 0);
		}
		
		Tag.localPosition = pos;
	}
}
