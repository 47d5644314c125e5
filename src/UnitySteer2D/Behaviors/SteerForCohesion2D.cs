using UnityEngine;

namespace UnitySteer2D.Behaviors
{
    /// <summary>
    /// SteerForCohesion is a <see cref="Steering2D"/> for <see cref="SteerForNeighborGroup2D"/> to steer towards/with the
    /// group depending on its proximity.
    /// </summary>
    [RequireComponent(typeof(SteerForNeighborGroup2D))]
    [AddComponentMenu("UnitySteer2D/Steer/... for Cohesion (Neighbour)")]
    public class SteerForCohesion2D : SteerForNeighbors2D
    {
        /// <summary>
        /// Implementation of <see cref="SteerForNeighbors2D.CalculateNeighborContribution"/>.
        /// Returns the position of a neighbour.
        /// </summary>
        /// <param name="other">The vehicle.</param>
        /// <returns></returns>
        public override Vector2 CalculateNeighborContribution(Vehicle2D other)
        {
            Vector2 steer = other.Position - Vehicle.Position;
            float f = steer.sqrMagnitude;
            // Dividing by the squared distance leaves a length of 1/distance, so nearer neighbours
            // pull harder. For example, offset (3,4) becomes (0.12,0.16), length 0.2.
            steer *= 1/f;

            return steer;
        }

        private void OnDrawGizmos()
        {
        }
    }
}
