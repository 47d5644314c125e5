/*
 * Abstract base for steering behaviours that caches the sibling Fish2D in Awake, so overrides of
 * Awake should call the base.
 */
using UnityEngine;

namespace UnitySteer2D.Behaviors
{
	public abstract class FishSteering2D : MonoBehaviour
	{
		private Fish2D _fish;

		public Fish2D Fish
		{
			get
			{
				return this._fish;
			}
		}

		protected virtual void Awake()
		{
			this._fish = base.GetComponent<Fish2D>();
		}

		protected virtual void Start()
		{
		}
	}
}
