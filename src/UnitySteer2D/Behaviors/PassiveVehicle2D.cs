using UnityEngine;

namespace UnitySteer2D.Behaviors
{
    /// <summary>
    /// A Vehicle that has no Steering2Ds and simply retains its forward.
    /// </summary>
    [AddComponentMenu("UnitySteer2D/Objects/Passive Vehicle")]
    public class PassiveVehicle2D : Vehicle2D
    {
        [SerializeField]
        private bool _isBiped;

        private float _speed;

        private Vector2 _velocity = Vector2.zero;
        private Vector2 _lastPosition = Vector2.zero;

        /// <summary>
        /// Gets the speed of the instance.
        /// </summary>
        public override float Speed
        {
            get { return Speedometer2D == null ? _speed : Speedometer2D.Speed; }
        }

        /// <summary>
        /// Gets the velocity of the instance.
        /// </summary>
        public override Vector2 Velocity
        {
            // Biped mode reports the displacement measured in Update; otherwise Velocity is
            // Forward scaled by _speed.
            get { return _isBiped ? _velocity : Forward*_speed; }

            protected set { throw new System.NotSupportedException("Cannot set the velocity directly on PassiveVehicle2D"); }
        }

        /// <summary>
        /// Called once per frame by Unity.
        /// </summary>
        private void Update()
        {
            // Velocity reads zero while the vehicle cannot move or has not moved since the last
            // recorded position.
            if (!CanMove)
            {
                _velocity = Vector2.zero;
            }
            else if (Position != _lastPosition)
            {
                // This is displacement per frame, not divided by time: a 0.1 unit move gives
                // magnitude 0.1 whatever the frame length.
                _velocity = Position - _lastPosition;
                _lastPosition = Position;
            }
            else
                _velocity = Vector2.zero;
            _speed = _velocity.magnitude;
        }
    }
}
