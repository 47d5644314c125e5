// Stand-in for the Unity engine: colliders and 2D rigidbodies; there is no physics engine: they hold their values; 2D triggers
// and 2D ray casts work on the 2D colliders' shapes (Runtime/Contacts2D.cs).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Colliders without an override here report a zero-size box at the transform's position,
        /// unlike Unity, which bounds the collider's shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); } }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds
        {
            get { float r = radius * Mathf.Max(transform.lossyScale.x, transform.lossyScale.y); return new Bounds(transform.TransformPoint(offset), new Vector3(r * 2f, r * 2f, 0f)); }
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return Runtime.Contacts2D.Raycast(origin, direction, distance, layerMask); }
    }
}
