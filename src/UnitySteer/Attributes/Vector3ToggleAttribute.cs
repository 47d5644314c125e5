/*
 * Carries no data; RandomizeStartPosition tags its AllowedAxes field with it.
 */
using UnityEngine;

/// Simple resuable attribute
namespace UnitySteer.Attributes
{
	public class Vector3ToggleAttribute : PropertyAttribute
	{
		public Vector3ToggleAttribute() {}
	}
}
