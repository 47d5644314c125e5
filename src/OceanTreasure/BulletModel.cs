/*
 * Base bullet behaviour. Init resets the per-shot state, and FixedUpdate moves the bullet each
 * physics step, bouncing it off the UI bounds and steering toward a locked fish while that fish is
 * targetable. A fish trigger calls OnHitFish, which by default calls Explode to stop movement, and
 * Finished returns the bullet to its pool or destroys it. Subclasses override these virtual hooks
 * to add hit reporting and effects.
 */
using UnityEngine;
using System.Collections.Generic;
using UnitySteer2D.Behaviors;
using ValriZo;
using System;

namespace OceanTreasure
{
    public class BulletModel : IPoolObeject
    {
        public int Type = 0;
        [NonSerialized]
        public string ID = String.Empty;
        [NonSerialized]
        public string FeatureID = String.Empty;
        protected BulletEffectHandler m_BulletEffectHandler;
         protected Vector3 m_MoveDirection;
        public float Speed = 100;
        [NonSerialized]
        public int PlayerID = -1;
        [NonSerialized]
        public int m_iSeatID = -1;
        protected bool m_IsExplode;
        [NonSerialized]
        public GameObject LockTarget;
        protected Animator m_Animator;
        public List<int> m_FishID = new List<int>();
        protected Fish2D m_Fish2D;

        void Start()
        {
        }

        /// <summary>
        /// Pooled bullets rely on this call to clear m_IsExplode and to replace the lock and
        /// direction left from an earlier use. The direction is normalized, so Speed alone sets the
        /// step length.
        /// </summary>
        public virtual void Init(string BulletID, int iBulletType, Vector3 Direction, int SeatID, float fBulletLifeTime, float SetSpeed = 30, GameObject Target = null, string SetFeatureID = "")
        {   
            ID = BulletID;
            FeatureID = SetFeatureID;
            Speed = SetSpeed;
            LockTarget = Target;
            // The fish is found by searching the target's parents, so the target can be a child
            // object of the fish.
            if (LockTarget != null)
            {
                m_Fish2D = LockTarget.GetComponentInParent<Fish2D>();
            }
            else
            {
                m_Fish2D = null;
            }

            m_Animator = gameObject.GetComponentInChildren<Animator>();
            m_MoveDirection = Direction;
            m_MoveDirection.Normalize();
            m_IsExplode = false;

            m_iSeatID = SeatID;
            InitBulletEffect();

        }
        private void InitBulletEffect() 
        {
            m_BulletEffectHandler = BulletEffectHandler.Instance;
        }
        public virtual void FixedUpdate()
        {
            Move();            
        }
        public virtual void Move()
        {
            if (m_IsExplode)
                return;

            CheckCollideBorder();
            // Steering happens only while a lock exists and the fish reports itself targetable.
            // When it is not targetable, the lock is kept and the bullet keeps its last direction.
            if (m_Fish2D != null && m_Fish2D.IsTargetable())
            {
                CorrectDirectionToTarget();
            }
            // Moves Speed units per physics step, not per second: at 30 units and a 0.02-second
            // fixed step, that is 1500 units per second.
            transform.localPosition += m_MoveDirection * Speed;
        }

        /// <summary>
        /// Aims the direction straight at the target every step and sets the Z rotation to minus
        /// the angle from +Y, matching the spawn orientation.
        /// </summary>
        void CorrectDirectionToTarget()
        {
            Vector3 v = LockTarget.transform.position;
            m_MoveDirection = v - transform.position;
            m_MoveDirection.Normalize();
            transform.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(m_MoveDirection.x,m_MoveDirection.y) * -Mathf.Rad2Deg);
        }

        /// <summary>
        /// The else-if chain handles only one side per step. A side flips its component only while
        /// the bullet moves outward, so a bullet still past the edge but already heading back is
        /// not flipped again. Example: direction (0.6, 0.8) beyond max.x becomes (-0.6, 0.8).
        /// </summary>
        protected void CheckCollideBorder()
        {
            Bounds mapBounds = BoundCalculater.UIBounds;
            if ((transform.localPosition.x > mapBounds.max.x) && (m_MoveDirection.x > 0)  )
            {
                m_MoveDirection.x *= -1;
                gameObject.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(m_MoveDirection.x, m_MoveDirection.y) * -Mathf.Rad2Deg);
                OnHitBorder();
            }
            else if ((transform.localPosition.x < mapBounds.min.x)&& (m_MoveDirection.x < 0))
            {
                m_MoveDirection.x *= -1;
                gameObject.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(m_MoveDirection.x, m_MoveDirection.y) * -Mathf.Rad2Deg);
                OnHitBorder();
            }
            else if ((transform.localPosition.y > mapBounds.max.y) && (m_MoveDirection.y > 0))
            {
                m_MoveDirection.y *= -1;
                gameObject.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(m_MoveDirection.x, m_MoveDirection.y) * -Mathf.Rad2Deg);
                OnHitBorder();
            }
            else if ((transform.localPosition.y < mapBounds.min.y) && (m_MoveDirection.y < 0))
            {
                m_MoveDirection.y *= -1;
                gameObject.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(m_MoveDirection.x, m_MoveDirection.y) * -Mathf.Rad2Deg);
                OnHitBorder();
            }
        }
        /// <summary>
        /// Any bounce drops the lock, so the bullet flies straight after bouncing.
        /// </summary>
        public virtual void OnHitBorder()
        {
            Distarget();
        }

        public virtual void Distarget()
        {
            LockTarget = null;
            m_Fish2D = null;
        }

        /// <summary>
        /// Setting the flag makes Move return at once, and the bullet stays in place until Finished
        /// removes it.
        /// </summary>
        public virtual void Explode()
        {
            m_IsExplode = true;
        }
        public virtual void Finished() 
        {
            Despawn();
        }
        /// <summary>
        /// Without a pool, the object is destroyed instead of being reused.
        /// </summary>
        protected void Despawn()
        {
            if (m_SpawnPool != null)
                m_SpawnPool.Despawn(this.transform);
            else
                GameObject.Destroy(gameObject);
        }

        /// <summary>
        /// OnHitFish runs before the fish's Hit, and this base version does not check whether the
        /// fish is attackable.
        /// </summary>
        public virtual void OnTriggerEnter2D(Collider2D Coll)
        {
            var f = Coll.GetComponentInParent<Fish2D>();
            
            if (f != null)
            {
                OnHitFish(Coll);
                f.Hit(m_iSeatID);
            }
        }

        public virtual void OnHitFish(Collider2D Coll) 
        {
            Explode();
        }

        public virtual void OnHitFish(Fish2D Fish) 
        {
            Explode();
        }


        /// <summary>
        /// Only a Collider2D on this object itself is changed, and nothing happens when there is
        /// none.
        /// </summary>
        public void EnableCollider2D(bool Enable)
        {
            Collider2D Coll = GetComponent<Collider2D>();
            if (Coll != null)
            {
                Coll.enabled = Enable;
            }
        }



    }
}
