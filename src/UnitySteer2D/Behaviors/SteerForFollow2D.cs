using UnityEngine;

namespace UnitySteer2D.Behaviors
{
    /// <summary>
    /// SteerForFollow is a <see cref="Steering2D"/> that enables <see cref="Vehicle2D"/> instances to follow a <see cref="Transform"/> 
    /// with a given distance offset.
    /// </summary>
    [AddComponentMenu("UnitySteer2D/Steer/... to Follow")]
    public class SteerForFollow2D : Steering2D
    {
        [SerializeField]
        private Transform _target;
        [SerializeField] 
        private Vector2 _distance;
        [SerializeField]
        private bool _considerVelocity = true;

        ///<summary>
        /// Get or set the target it shall follow.
        /// </summary>
        public Transform Target
        {
            get { return _target; }
            set
            {
                _target = value;
                // Changing the target clears ReportedArrival so arrival can be reported again for
                // the new target.
                ReportedArrival = false;
            }
        }

        /// <summary>
        /// Gets or set the instance's use of <see cref="Vehicle2D"/> predicted time of arrival
        /// (considers velocity when calculating steering force).
        /// </summary>
        public bool ConsiderVelocity
        {
            get { return _considerVelocity; }
            set { _considerVelocity = value; }
        }

        /// <summary>
        /// Calculates the force SteerForFollow2D applies.
        /// Implementation of <see cref="Steering2D.CalculateForce"/>
        /// </summary>
        /// <returns></returns>
        protected override Vector2 CalculateForce()
        {
            // _distance is in the target's local space, so the follow point turns with the target.
            // With no target, the force is zero.
            return Target == null ? Vector2.zero : Vehicle.GetSeekVector(Target.TransformPoint(_distance), _considerVelocity);
        }
    }
}
