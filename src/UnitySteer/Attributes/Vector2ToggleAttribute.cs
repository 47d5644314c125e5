/*
 * Carries no data; applying it only marks a field.
 */
using UnityEngine;

namespace UnitySteer.Attributes
{
	/// Simple resuable attribute
	public class Vector2ToggleAttribute : PropertyAttribute
	{
		public Vector2ToggleAttribute() {}
	}
}
