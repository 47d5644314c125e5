using UnityEngine;

namespace UnitySteer2D.Behaviors
{
    /// <summary>
    /// SteerForAlignment is a <see cref="Steering2D"/> for <see cref="SteerForNeighborGroup2D"/> to align itself according
    /// to the other neighbors in the group.
    /// </summary>
    [AddComponentMenu("UnitySteer2D/Steer/... for Alignment (Neighbour)")]
    [RequireComponent(typeof (SteerForNeighborGroup2D))]
    public class SteerForAlignment2D : SteerForNeighbors2D
    {
        /// <summary>
        /// Implementation of <see cref="SteerForNeighbors2D.CalculateNeighborContribution"/>
        /// Returns the forward vector of a neighboring vehicle. 
        /// </summary>
        /// <param name="other">The vehicle.</param>
        /// <returns></returns>
        public override Vector2 CalculateNeighborContribution(Vehicle2D other)
        {
            // Only the heading is used, so a fast neighbour and a slow one count the same.
            return other.Forward;
        }
    }
}
