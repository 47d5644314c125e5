using UnityEngine;

namespace UnitySteer2D.Behaviors
{
    /// <summary>
    /// A fish's body as a 2D rigid body in ocean coordinates (OceanKingGameData: x right, y down from
    /// the top-left, Fish2D.unity2Cocos). The body's forward is its local +y; fOrientation, in degrees,
    /// turns body axes into ocean axes counter-clockwise. Each UpdateBodyEuler step adds up the loads
    /// in body axes: the thrust along forward at CT, the water's drag against the body velocity at CD
    /// (quadratic in the speed, scaled by ProjectedArea, off when dragForceFlag is set), the steering
    /// force Fa at Pa (the head, so a sideways Fa turns the fish) and a burst set by SetAddForce; then
    /// it integrates velocity, position, turn rate and heading. vShiftPosition and fConvertOrientation
    /// are the same position and heading in the scene's world axes.
    /// </summary>
    public class FishRigidBody2D : MonoBehaviour
    {
        /// <summary>Half the water density times the drag coefficient of a fish body.</summary>
        const float HalfRhoCd = 0.005f;
        /// <summary>The water's resistance to turning: the moment that holds a turn of one radian a second.</summary>
        const float TurnResistance = 10000f;
        /// <summary>How fast a turn settles to the one its moment holds (per second).</summary>
        const float TurnDamping = 10f;
        /// <summary>How long a burst (SetAddForce) pushes, in seconds of its force.</summary>
        const float BurstSeconds = 0.1f;

        public float fMass;
        public float fInertia;
        public float fInertiaInverse;
        public float fLength;
        public float fWidth;

        public Vector3 vPosition;
        public Vector3 vVelocity;
        public Vector3 vVelocityBody;
        public float fSpeed;
        /// <summary>Heading in degrees, 0 = moving along the ocean's +y.</summary>
        public float fOrientation;
        /// <summary>Turn rate in degrees per second.</summary>
        public float fAngularVelocity;

        public Vector3 vForces;
        public float fMoment;

        public float ThrustForce;
        /// <summary>Steering force in body axes, acting at Pa; rebuilt by the fish every step.</summary>
        public Vector3 Fa;
        public Vector3 Pa;
        /// <summary>Where drag, thrust and the port and starboard thrusters act, in body axes.</summary>
        public Vector3 CD;
        public Vector3 CT;
        public Vector3 CPT;
        public Vector3 CST;
        public float ProjectedArea;
        /// <summary>True turns the water's drag off.</summary>
        public bool dragForceFlag;

        float m_fAddForce;

        public static float RadiansToDegrees(float rad)
        {
            return rad * 180f / Mathf.PI;
        }

        public static float DegreesToRadians(float deg)
        {
            return deg * Mathf.PI / 180f;
        }

        /// <summary>The position in the scene's world axes (Fish2D.cocos2Unity of vPosition).</summary>
        public Vector3 vShiftPosition
        {
            get
            {
                return new Vector3(vPosition.x - OceanKingGameData.conOceanWidth / 2f, OceanKingGameData.conOceanHeight / 2f - vPosition.y, vPosition.z);
            }
        }

        /// <summary>The heading as a rotation about the world z axis (the ocean's y axis points the other way).</summary>
        public float fConvertOrientation
        {
            get { return 180f - fOrientation; }
        }

        /// <summary>Everything back to zero, as a new body before its sizes are set.</summary>
        public void memset0()
        {
            fMass = fInertia = fInertiaInverse = fLength = fWidth = 0f;
            vPosition = vVelocity = vVelocityBody = vForces = Vector3.zero;
            fSpeed = fOrientation = fAngularVelocity = fMoment = 0f;
            ThrustForce = ProjectedArea = 0f;
            Fa = Pa = CD = CT = CPT = CST = Vector3.zero;
            dragForceFlag = false;
            m_fAddForce = 0f;
        }

        /// <summary>Stops the motion (velocity, turn, burst) and keeps where the body is and how it faces.</summary>
        public void reset()
        {
            vVelocity = vVelocityBody = vForces = Vector3.zero;
            fSpeed = fAngularVelocity = fMoment = 0f;
            m_fAddForce = 0f;
        }

        /// <summary>A burst of forward force for the next step; 0 cancels one not yet spent.</summary>
        public void SetAddForce(float force)
        {
            m_fAddForce = force;
        }

        void CalcLoads()
        {
            Vector3 force = Vector3.zero;
            float moment = 0f;

            // thrust along the body's forward, at CT
            Vector3 thrust = new Vector3(0f, ThrustForce, 0f);
            force += thrust;
            moment += Cross(CT, thrust);

            // drag against the body velocity, at CD
            if (!dragForceFlag && fSpeed > 0f)
            {
                Vector3 drag = -vVelocityBody.normalized * (HalfRhoCd * fSpeed * fSpeed * ProjectedArea);
                force += drag;
                moment += Cross(CD, drag);
            }

            // steering, at the head
            force += Fa;
            moment += Cross(Pa, Fa);

            vForces = Rotate(force, fOrientation);
            fMoment = moment;
        }

        /// <summary>One Euler step of dt seconds.</summary>
        public void UpdateBodyEuler(float dt)
        {
            if (dt <= 0f)
                return;

            CalcLoads();

            float mass = fMass > 0f ? fMass : 1f;
            Vector3 forward = Rotate(Vector3.up, fOrientation);
            if (m_fAddForce != 0f)
            {
                vVelocity += forward * (m_fAddForce * BurstSeconds / mass);
                m_fAddForce = 0f;
            }
            vVelocity += vForces / mass * dt;
            vPosition += vVelocity * dt;
            vPosition.z = 0f;
            fSpeed = vVelocity.magnitude;

            // the turn rate eases toward the one the moment holds against the water's damping
            float inertiaInverse = fInertiaInverse > 0f ? fInertiaInverse : 1f;
            float steady = RadiansToDegrees(fMoment * inertiaInverse / TurnResistance);
            fAngularVelocity = steady + (fAngularVelocity - steady) * Mathf.Exp(-TurnDamping * dt);
            fOrientation += fAngularVelocity * dt;
            fOrientation %= 360f;
            if (fOrientation < 0f)
                fOrientation += 360f;

            vVelocityBody = Rotate(vVelocity, -fOrientation);
        }

        static float Cross(Vector3 a, Vector3 b)
        {
            return a.x * b.y - a.y * b.x;
        }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            float r = DegreesToRadians(degrees);
            float c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector3(c * v.x - s * v.y, s * v.x + c * v.y, v.z);
        }
    }
}
