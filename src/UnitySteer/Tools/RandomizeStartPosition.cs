using UnitySteer.Attributes;
using UnityEngine;

namespace UnitySteer.Tools
{
	/// <summary>
	/// Randomly place the game object around it's start position.
	/// </summary>
	public class RandomizeStartPosition : MonoBehaviour
	{
		/// <summary>
		/// Size of the sphere that will be placed around the starting position.
		/// </summary>
		public Vector3 Radius = Vector3.one;

		/// <summary>
		/// Should the rotation also be set to a random value.
		/// </summary>
		public bool RandomizeRotation = true;

		/// <summary>
		/// Restrict placement along specific axes. Rotation will also be limited to axes.
		/// </summary>
		[Vector3Toggle]
		public Vector3 AllowedAxes = Vector3.one;

		/// <summary>
		/// Runs once, then removes this component so it costs nothing per frame.
		/// </summary>
		void Start()
		{
			var offset = Vector3.Scale(Random.insideUnitSphere, Radius);
			// Zero components of AllowedAxes cancel the offset on that axis.
			offset = Vector3.Scale(offset, AllowedAxes);

			transform.position += offset;

			if (RandomizeRotation)
			{
				var rot = Random.insideUnitSphere;

				// A blocked axis keeps only rotation about that axis, so the object stays in the
				// allowed plane.
				if (AllowedAxes.y == 0)
				{
					rot.x = 0;
					rot.z = 0;
				}
				if (AllowedAxes.x == 0)
				{
					rot.y = 0;
					rot.z = 0;
				}
				if (AllowedAxes.z == 0)
				{
					rot.x = 0;
					rot.y = 0;
				}

				// insideUnitSphere components lie in -1..1, so angles land in -360..360 degrees.
				transform.rotation = Quaternion.Euler(rot * 360);
			}

			// Does not need to be Update()'ed
			Destroy(this);
		}
	}
}
