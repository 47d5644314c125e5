/*
 * A net-style bullet that reports hits. On contact it gathers fish ids, shows an explosion effect
 * sized by the player's bet, sends a hit request through WeaponManager in Explode, and then
 * despawns. A locked bullet reacts only to its own target collider.
 */
using ValriZo;
using UnityEngine;
using System;
using UnitySteer2D.Behaviors;

namespace OceanTreasure
{
    public class BulletNormal : BulletModel
    {
        private string m_bulletID;
        private int m_iExplosionType;
        private int m_SeatID;
        private float m_NetSize = 1.15f;

        public override void Init(string BulletID, int BulletIndex, Vector3 Direction, int SeatID, float fBulletLifeTime, float SetSpeed = 20, GameObject Target = null, string SetFeatureID = "")
        {
            base.Init(BulletID,BulletIndex, Direction, SeatID,  fBulletLifeTime, SetSpeed, Target,SetFeatureID);
            m_SeatID = SeatID;
            // The bullet index doubles as the explosion effect type passed to CreateEffect.
            m_iExplosionType = BulletIndex;
        }


        public override void Explode()
        {
            base.Explode();
            // Sends whatever ids were gathered, possibly none, then clears the list so a reused
            // bullet starts empty.
            WeaponManager.Instance.HitFishRequest(ID, Type, m_FishID, m_iSeatID);
            m_FishID.Clear();
        }

        public override void OnHitFish(Collider2D Coll)
        {
            // Only the main player's bullets gather ids within HIT_RANGE of the bullet, with z
            // flattened to 0. If the range query finds nothing, the collided fish's sid is used
            // instead.
            if (m_iSeatID == GameClient.Instance.getGameSystem().getMainPlayerSeat())
            {
                m_FishID = FishMaintainer.Instance.GetHitFishsID(new Vector3(transform.position.x, transform.position.y, 0), Global.Instance.HIT_RANGE);
                if (m_FishID.Count <= 0)
                {
                    Fish2D fish = Coll.GetComponentInParent<Fish2D>();
                    int iFishid = 0;
                    iFishid = fish.sid;
                    if (!m_FishID.Contains(iFishid))
                        m_FishID.Add(iFishid);
                }
            }


            // Example: a bet_value of 200000 gives a 1.4 net, while 100000 or less gives 1.15, and
            // so does a missing player.
            if (GameClient.Instance.getGameSystem().getPlayer(m_SeatID) != null)
                m_NetSize = GameClient.Instance.getGameSystem().getPlayer(m_SeatID).bet_value > 100000 ? 1.4f : 1.15f;
            else
                m_NetSize = 1.15f;

            m_BulletEffectHandler.CreateEffect(m_iExplosionType, gameObject, m_NetSize);
            Explode();
            Finished();
        }
        /// <summary>
        /// Handles locked hits. It reuses the current m_NetSize without recomputing it and adds the
        /// fish id whatever the seat.
        /// </summary>
        public override void OnHitFish(Fish2D Fish)
        {
            m_BulletEffectHandler.CreateEffect(m_iExplosionType, gameObject, m_NetSize);
            int iFishid = Fish.sid;
            if (!m_FishID.Contains(iFishid))
                m_FishID.Add(iFishid);
            Explode();
            Finished();
        }
        public override void OnTriggerEnter2D(Collider2D Coll)
        {
            Fish2D f = Coll.GetComponentInParent<Fish2D>();
            if (f == null)
                return;
            // A fish that is not attackable lets the bullet pass through without exploding.
            if (!f.IsAttackable())
                return;
            if (LockTarget == null)
            {
                f.HitPostion(this.m_MoveDirection);
                f.Hit(m_iSeatID);
                OnHitFish(Coll);                
            }
            else if (m_Fish2D == f)
            {
                if (LockTarget != Coll.gameObject)
                    return;

                f.HitPostion(this.m_MoveDirection);
                f.Hit(m_iSeatID);
                OnHitFish(Coll.GetComponentInParent<Fish2D>());                    
            }
        }

    }
}
