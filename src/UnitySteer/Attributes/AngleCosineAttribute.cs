using UnityEngine;

namespace UnitySteer.Attributes
{
	/// Angle placed as a cosine between min and max
	public class AngleCosineAttribute : RangeAttribute
	{
		/// <summary>
		/// Default range is -360 to 360.
		/// </summary>
		public AngleCosineAttribute() : base(-360.0f, 360.0f) {}
		public AngleCosineAttribute(float min, float max) : base(min, max) {}
	}
}
