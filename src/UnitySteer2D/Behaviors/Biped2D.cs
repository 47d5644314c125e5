using UnityEngine;

namespace UnitySteer2D.Behaviors
{
    /// <summary>
    /// Biped2D encapsulates common information desired of bipedal steering game characters.
    /// </summary>
    [AddComponentMenu("UnitySteer2D/Objects/Biped Vehicle")]
    public class Biped2D : TickedVehicle2D
    {
        private float _speed;
        private Vector2 _velocity;

        /// <summary>
        /// Gets the speed of the instance.
        /// </summary>
        public override float Speed
        {
            // A Speedometer2D, when present, overrides the speed derived from Velocity.
            get { return Speedometer2D == null ? _speed : Speedometer2D.Speed; }
        }

        /// <summary>
        /// Gets the velocity of the instance.
        /// </summary>
        public override Vector2 Velocity
        {
            get { return _velocity; }

            protected set
            {
                // Every write clamps to MaxSpeed and updates speed, TargetSpeed and
                // OrientationVelocity together, so they always match the stored velocity.
                _velocity = Vector2.ClampMagnitude(value, MaxSpeed);
                _speed = _velocity.magnitude;
                TargetSpeed = _speed;
                // Near-zero speed leaves OrientationVelocity at zero instead of dividing by zero.
                // For example, velocity (3,4) gives speed 5 and orientation (0.6,0.8).
                OrientationVelocity = !Mathf.Approximately(_speed, 0.0f) ? _velocity/_speed : Vector2.zero;
            }
        }

        /// <summary>
        /// Called by Unity when the instance becomes enabled and active
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            // A re-enabled vehicle starts from rest.
            Velocity = Vector2.zero;
        }

        /// <summary>
        /// Implementation of <see cref="TickedObject.SetCalculatedVelocity"/>
        /// </summary>
        /// <param name="velocity">The velocity.</param>
        protected override void SetCalculatedVelocity(Vector2 velocity)
        {
            Velocity = velocity;
        }

        /// <summary>
        /// Implementation of <see cref="TickedObject.CalculatePositionDelta"/>
        /// </summary>
        /// <param name="deltaTime">The delta time.</param>
        /// <returns>Returns the positional delta given Velocity and a delta time.</returns>
        protected override Vector2 CalculatePositionDelta(float deltaTime)
        {
            return Velocity*deltaTime;
        }

        /// <summary>
        /// Implementation of <see cref="TickedObject.ZeroVelocity"/>
        /// </summary>
        protected override void ZeroVelocity()
        {
            Velocity = Vector2.zero;
        }
    }
}
