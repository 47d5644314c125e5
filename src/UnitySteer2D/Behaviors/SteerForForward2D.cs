using UnityEngine;

namespace UnitySteer2D.Behaviors
{
    /// <summary>
    /// SteerForForward is a <see cref="Steering2D"/> that steers towards the forward 
    /// vector of the Vehicle/>. 
    /// </summary>
    [AddComponentMenu("UnitySteer2D/Steer/... for Forward")]
    public class SteerForForward2D : Steering2D
    {
        private bool _overrideForward;
        private Vector2 _desiredForward = Vector2.zero;

        ///<summary>
        /// Get or set the forward. Set to desired forward to Vector2.zero for the original forward to resume.
        /// </summary>
        public Vector2 DesiredForward
        {
            get { return _overrideForward ? _desiredForward : Vehicle.Forward; }
            set
            {
                _desiredForward = value;
                // Assigning Vector2.zero turns the override off, so zero can never serve as a
                // desired forward.
                _overrideForward = value != Vector2.zero;
            }
        }

        /// <summary>
        /// Calculates the force SteerForForward applies. (Actually equal to forward...)
        /// Implementation of <see cref="Steering2D.CalculateForce"/>
        /// </summary>
        /// <returns></returns>
        protected override Vector2 CalculateForce()
        {
            // The force is a direction returned unscaled; its length is whatever was assigned, or
            // that of Forward.
            return _overrideForward ? DesiredForward : Vehicle.Forward;
        }
    }
}
