/*
 * Inspector attribute carrying a float Min and Max, settable only through its constructor.
 */
using UnityEngine;

/// Simple resuable attribute
namespace UnitySteer.Attributes
{
	public class RangeAttribute : PropertyAttribute
	{
		public float Min {get;private set;}
		public float Max {get;private set;}

		public RangeAttribute(float min, float max)
		{
			Min = min;
			Max = max;
		}
	}
}
