// Stand-in for UnitySteer 2D: the base types the game's steering behaviours (src/UnitySteer2D/Behaviors) build on.
// A vehicle moves on the XY plane facing its local up; a ticked vehicle, each engine frame, adds up the weighted
// forces of its enabled Steering2D behaviours (capped at MaxForce), turns them into a new velocity (capped at
// MaxSpeed by the vehicle), moves by it and turns to face where it goes. A neighbour group asks its radar for the
// vehicles around and averages what each SteerForNeighbors2D behaviour makes of them.
using System.Collections.Generic;
using UnityEngine;

namespace UnitySteer2D.Behaviors
{
    public abstract class Vehicle2D : MonoBehaviour
    {
        [SerializeField] float _maxSpeed = 1f;
        [SerializeField] float _maxForce = 10f;
        [SerializeField] bool _canMove = true;

        Speedometer2D _speedometer;
        bool _lookedForSpeedometer;

        public bool CanMove { get { return _canMove; } set { _canMove = value; } }
        public float MaxSpeed { get { return _maxSpeed; } set { _maxSpeed = Mathf.Max(0f, value); } }
        public float MaxForce { get { return _maxForce; } set { _maxForce = Mathf.Max(0f, value); } }

        /// <summary>The speed the vehicle aims at.</summary>
        public float TargetSpeed { get; set; }

        /// <summary>Unit direction of the last velocity (zero when still): where the vehicle turns to face.</summary>
        public Vector2 OrientationVelocity { get; protected set; }

        public Vector2 Position { get { Vector3 p = transform.position; return new Vector2(p.x, p.y); } }

        /// <summary>The way the vehicle faces: its local up.</summary>
        public Vector2 Forward { get { Vector3 up = transform.up; return new Vector2(up.x, up.y); } }

        public abstract float Speed { get; }
        public abstract Vector2 Velocity { get; protected set; }

        /// <summary>The speedometer on the vehicle's object, if it has one.</summary>
        public Speedometer2D Speedometer2D
        {
            get
            {
                if (!_lookedForSpeedometer) { _lookedForSpeedometer = true; _speedometer = GetComponent<Speedometer2D>(); }
                return _speedometer;
            }
        }

        /// <summary>The force that steers toward a point: the offset to it, less the current velocity when asked.</summary>
        public Vector2 GetSeekVector(Vector2 target, bool considerVelocity = false)
        {
            Vector2 force = target - Position;
            if (considerVelocity) force -= Velocity;
            return force;
        }
    }

    public abstract class TickedVehicle2D : Vehicle2D
    {
        protected virtual void OnEnable() { }

        void Update() { Tick(Time.deltaTime); }

        /// <summary>One step of the steering: weighted forces to velocity, velocity to movement.</summary>
        protected void Tick(float deltaTime)
        {
            if (deltaTime <= 0f) return;
            if (!CanMove) { ZeroVelocity(); return; }

            Vector2 force = Vector2.zero;
            foreach (Steering2D s in GetComponents<Steering2D>())
                if (s.enabled) force += s.WeighedForce;
            force = Vector2.ClampMagnitude(force, MaxForce);

            SetCalculatedVelocity(Velocity + force * deltaTime);
            Vector2 delta = CalculatePositionDelta(deltaTime);
            transform.position = transform.position + new Vector3(delta.x, delta.y, 0f);

            Vector2 face = OrientationVelocity;
            if (face.sqrMagnitude > 0f)
                transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(face.y, face.x) * Mathf.Rad2Deg - 90f);
        }

        protected abstract void SetCalculatedVelocity(Vector2 velocity);
        protected abstract Vector2 CalculatePositionDelta(float deltaTime);
        protected abstract void ZeroVelocity();
    }

    /// <summary>A behaviour that pushes its vehicle with a force, scaled by Weight.</summary>
    public abstract class Steering2D : MonoBehaviour
    {
        [SerializeField] float _weight = 1f;

        Vehicle2D _vehicle;

        /// <summary>Set once the behaviour has reported reaching its goal.</summary>
        public bool ReportedArrival { get; protected set; }

        public Vehicle2D Vehicle
        {
            get { if (_vehicle == null) _vehicle = GetComponent<Vehicle2D>(); return _vehicle; }
        }

        public Vector2 WeighedForce { get { return CalculateForce() * _weight; } }

        protected abstract Vector2 CalculateForce();
    }

    /// <summary>What one neighbour adds to a neighbour group's force (alignment, cohesion, matching velocity...).</summary>
    public abstract class SteerForNeighbors2D : MonoBehaviour
    {
        [SerializeField] float _weight = 1f;

        Vehicle2D _vehicle;

        public float Weight { get { return _weight; } set { _weight = value; } }

        public Vehicle2D Vehicle
        {
            get { if (_vehicle == null) _vehicle = GetComponent<Vehicle2D>(); return _vehicle; }
        }

        public abstract Vector2 CalculateNeighborContribution(Vehicle2D other);
    }

    /// <summary>
    /// Steers by the vehicles its radar sees between MinRadius and MaxRadius: for each enabled SteerForNeighbors2D on
    /// the object, the average of its contributions, weighted, all added up.
    /// </summary>
    [RequireComponent(typeof(Radar2D))]
    public class SteerForNeighborGroup2D : Steering2D
    {
        [SerializeField] float _minRadius = 0f;
        [SerializeField] float _maxRadius = 5f;

        Radar2D _radar;

        protected override Vector2 CalculateForce()
        {
            if (_radar == null) _radar = GetComponent<Radar2D>();
            if (_radar == null || Vehicle == null) return Vector2.zero;

            var neighbours = new List<Vehicle2D>();
            foreach (Vehicle2D other in _radar.Vehicles)
            {
                if (other == Vehicle) continue;
                float d = (other.Position - Vehicle.Position).magnitude;
                if (d >= _minRadius && d <= _maxRadius && d > 0f) neighbours.Add(other);
            }
            if (neighbours.Count == 0) return Vector2.zero;

            Vector2 total = Vector2.zero;
            foreach (SteerForNeighbors2D behaviour in GetComponents<SteerForNeighbors2D>())
            {
                if (!behaviour.enabled) continue;
                Vector2 sum = Vector2.zero;
                foreach (Vehicle2D other in neighbours) sum += behaviour.CalculateNeighborContribution(other);
                total += sum / neighbours.Count * behaviour.Weight;
            }
            return total;
        }
    }

    /// <summary>Sees the active vehicles within DetectionRadius of its object (looked up at most once a frame).</summary>
    public class Radar2D : MonoBehaviour
    {
        [SerializeField] float _detectionRadius = 5f;

        readonly List<Vehicle2D> _vehicles = new List<Vehicle2D>();
        int _frame = -1;

        public List<Vehicle2D> Vehicles
        {
            get
            {
                if (_frame != Time.frameCount)
                {
                    _frame = Time.frameCount;
                    _vehicles.Clear();
                    Vector3 p = transform.position;
                    var here = new Vector2(p.x, p.y);
                    foreach (Vehicle2D v in FindObjectsOfType<Vehicle2D>())
                        if (v.gameObject != gameObject && v.isActiveAndEnabled && (v.Position - here).magnitude <= _detectionRadius)
                            _vehicles.Add(v);
                }
                return _vehicles;
            }
        }
    }

    /// <summary>Measures how fast its object moves, from its movement over the last frame.</summary>
    public class Speedometer2D : MonoBehaviour
    {
        Vector3 _last;
        bool _haveLast;

        public float Speed { get; private set; }

        void Update()
        {
            Vector3 p = transform.position;
            if (_haveLast && Time.deltaTime > 0f) Speed = (new Vector2(p.x - _last.x, p.y - _last.y)).magnitude / Time.deltaTime;
            _last = p;
            _haveLast = true;
        }
    }
}
