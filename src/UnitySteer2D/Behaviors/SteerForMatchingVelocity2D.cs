using UnityEngine;

namespace UnitySteer2D.Behaviors
{
    /// <summary>
    /// SteerForMatchingVelocity is a <see cref="Steering2D"/> for 
    /// <see cref="SteerForNeighborGroup2D"/> to change its velocity according
    /// to the speed of other neighbors in the group.
    /// </summary>
    [AddComponentMenu("UnitySteer2D/Steer/... for Matching Velocity (Neighbour)")]
    [RequireComponent(typeof(SteerForNeighborGroup2D))]
    public class SteerForMatchingVelocity2D : SteerForNeighbors2D
    {
        /// <summary>
        /// Implementation of <see cref="SteerForNeighbors2D.CalculateNeighborContribution"/>
        /// Returns the velocity of a neighbour.
        /// </summary>
        /// <param name="other">The vehicle.</param>
        /// <returns></returns>
        public override Vector2 CalculateNeighborContribution(Vehicle2D other)
        {
            // Unlike alignment, the full velocity is returned, so faster neighbours weigh more.
            return other.Velocity;
        }
    }
}
