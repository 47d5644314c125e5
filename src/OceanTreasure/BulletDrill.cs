/*
 * Drives a drill bullet through three timed phases: flight that reports fish hits, a slowed
 * spinning wind-up, and an area explosion. Init forces the speed, extends the base lifetime and
 * starts Shooting, which calls PrepareExplode after the flight time, waits the explosion time,
 * then runs CheckExplodeBounding until the body is near screen centre or a timeout passes, and
 * finally calls Explode. Update and OnHitFish share m_HitFishTime as a throttle on hit reports,
 * and m_IsReadyToExplode turns off hit handling and turns on spinning. Only the bullet of the main
 * player's seat sends hit and explosion messages.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System.Collections;
using EntityLibrary;

namespace OceanTreasure
{
    public class BulletDrill : BulletModel
    {
        #region Variables / Properties
        /// <summary>
        /// Fixed flight speed; Init overwrites the caller's SetSpeed with it.
        /// </summary>
        private const float m_SPEED = 45f;
        private const float m_EXPLOSION_TIME = 2f;
        private const float m_FLYING_MAX_TIME = 4f;
        private const float m_EXPLOSION_RADIUS = 500f;
        private const int m_MAX_CHECK_DIE_FISH = 20;

        public Animator m_MainAnimator;
        public SpriteRenderer BodySprite;
        public Animator BoomEffect;
        public GameObject HitEffectPrefab;
        public TrailRenderer TailEffect;

        [SerializeField]
        Collider2D m_Collider;
        private bool m_IsReadyToExplode = false;
        Vector3 m_RotateAngle;
        /// <summary>
        /// Minimum seconds between two hit reports; Init replaces this default with the table
        /// value.
        /// </summary>
        private float m_HIT_FISH_INTERVAL = 0.3f;
        /// <summary>
        /// Seconds since the last hit report, advanced by Update only while the collider is enabled
        /// and the wind-up has not started.
        /// </summary>
        private float m_HitFishTime = 0f;
        private Vector3 m_OriginScaleBody;
        private Coroutine m_Coroutine;
        private Coroutine m_PrepareExplode;
        SkillSystem m_SkillSys;


        private int m_SeatID;
        private int m_MainPlayerSeatID;
        private int m_HitSendCount;
        #endregion
       /// <summary>
       /// Fish IDs hit within the last 0.1 seconds, so a fish that keeps touching the collider does
       /// not get a new effect or report each time.
       /// </summary>
       List<int> HitFishIDList = new List<int>();
        public override void Init(string BulletID, int iBulletType, Vector3 Direction, int SeatID, float fBulletLifeTime, float SetSpeed = 30, GameObject Target = null, string SetFeatureID = "")
        {
            InintHitFishInterval();

            m_SeatID = SeatID;
            m_MainPlayerSeatID = ValriZo.GameClient.Instance.getGameSystem().getMainPlayerSeat();

            //Spec
            SetSpeed = m_SPEED;
            // Two explosion times are added so the base lifetime covers the wind-up and the search
            // for the explosion spot, e.g. a flight time of 3 gives 3 + 2 + 2 = 7 seconds.
            float _TotalLifeTime = fBulletLifeTime + m_EXPLOSION_TIME + m_EXPLOSION_TIME;

            base.Init(BulletID, iBulletType, Direction, SeatID, _TotalLifeTime, SetSpeed, Target, SetFeatureID);

            TailEffect.sortingLayerName = BodySprite.sortingLayerName;
            TailEffect.sortingOrder = BodySprite.sortingOrder - 1;

            // Saved so Explode can undo the 1.5x enlargement made by PrepareExplode.
            m_OriginScaleBody = BodySprite.transform.localScale;

            //SetVariables
            BodySprite.gameObject.SetActive(true);
            BoomEffect.gameObject.SetActive(false);
            m_Collider.enabled = true;
            m_IsReadyToExplode = false;
            BodySprite.transform.localRotation = Quaternion.identity;
            m_SkillSys = ValriZo.GameClient.Instance.getSkillSystem();
            m_HitFishTime = 0;

            //Animator
            m_Animator.SetInteger("State", 0);

            //Coroutine
            m_Coroutine = StartCoroutine(Shooting(fBulletLifeTime));
        }

        private void InintHitFishInterval()
        {
            m_HIT_FISH_INTERVAL = TableManager.GetParameterData().DrillHitFishInterval;
        }

        IEnumerator Shooting(float fBulletLifeTime)
        {
            m_HitSendCount = 0;
            m_Animator.SetInteger("State", 0);

            //RemainingTime
            yield return new WaitForSeconds(fBulletLifeTime);
            PrepareExplode();

            //WaitingExplode
            yield return new WaitForSeconds(m_EXPLOSION_TIME);

            StartCoroutine(CheckExplodeBounding());

        }

        IEnumerator CheckExplodeBounding()
        {
            // The body's world x and y must lie within plus or minus a quarter of the screen's
            // pixel width and height; for a 1920x1080 screen that is x within ±480 and y within
            // ±270.
            float explodeBoundingWidth = Screen.width / 4f;
            float explodeBoundingHeight = Screen.height / 4f;

            bool _IsArrived = false;
            float _FlyingTime = 0f;

            while (!_IsArrived)
            {
                if ((BodySprite.transform.position.x > -explodeBoundingWidth) && (BodySprite.transform.position.x < explodeBoundingWidth))
                    if ((BodySprite.transform.position.y > -explodeBoundingHeight) && (BodySprite.transform.position.y < explodeBoundingHeight))
                    {
                        _IsArrived = true;
                        break;
                    }

                // If the centre area is never reached, the bullet explodes anyway after 4 seconds
                // of searching.
                _FlyingTime += Time.deltaTime;
                if (_FlyingTime > m_FLYING_MAX_TIME)
                {
                    _IsArrived = true;
                    break;
                }

                yield return null;
            }

            Explode();
        }

        public override void OnHitFish(Collider2D Coll)
        {
            if (m_IsReadyToExplode || m_IsExplode)
            {
                return;
            }
            var _Fish = Coll.GetComponentInParent<UnitySteer2D.Behaviors.Fish2D>();

            // A fish reported within the last 0.1 seconds is skipped entirely, with no effect or
            // sound.
            if (_Fish != null && HitFishIDList.Contains(_Fish.sid))
            {
                return;
            }

            // The effect and sound play on every accepted contact, even when the throttle below
            // holds back the report.
            GameObject _EffObj = Instantiate(HitEffectPrefab);
            _EffObj.transform.SetParent(transform.parent, false);
            _EffObj.transform.position = Coll.transform.position;
            _EffObj.name = "DrillHit_" + Coll.transform.parent.name;
            _EffObj.transform.localRotation = transform.localRotation;

            if (m_SeatID == m_MainPlayerSeatID)
            {
                AudioManager.Instance.PlayOneShot("drill_hit");
            }
            else
            {
                AudioManager.Instance.PlayOneShot("drill_hit_other", 0.5f);
            }

            // With an interval of 0.3, a contact 0.2 seconds after the last report shows the
            // effect but sends nothing.
            if (m_HitFishTime < m_HIT_FISH_INTERVAL)
            {
                return;
            }

            // The timer is set to 0 again after a report; if the fish component is missing it
            // stays at -100, so Update must add back over 100 seconds before another report passes
            // the check.
            m_HitFishTime = -100;
            if (_Fish == null)
            {
                Debug.LogWarning("Hit Fish2D is null return!");
                return;
            }

            int _FishID = 0;
            _FishID = _Fish.sid;

           
            // The delayed call removes the ID after 0.1 seconds, ending the block on this fish.
            HitFishIDList.Add(_FishID);
            DOVirtual.DelayedCall(0.1f, () =>
            {
                HitFishIDList.Remove(_FishID);
            });

            // Only the bullet of the main player's seat sends the hit to the skill system; drills
            // of other seats only show effects.
            if (m_SeatID == m_MainPlayerSeatID)
            {
                m_HitSendCount++;
                Debug.LogWarning("SendHit:" + m_HitSendCount);
                m_SkillSys.SendHit(ESkillType.Drill, _FishID);
            }
            m_HitFishTime = 0;

        }

        /// <summary>
        /// Starts the wind-up: spinning through Update, no collisions, an enlarged body, a looping
        /// sound that Explode stops, and speed cut to 60%, e.g. 45 to 27.
        /// </summary>
        public void PrepareExplode()
        {
            m_Animator.SetInteger("State", 1);

            m_IsReadyToExplode = true;
            m_Collider.enabled = false;

            BodySprite.transform.localScale *= 1.5f;


            if (m_SeatID == m_MainPlayerSeatID)
            {
                AudioManager.Instance.PlaySound("drill_uncon", true, 1f);
            }
            else
            {
                AudioManager.Instance.PlaySound("drill_uncon_other", true, 0.5f);
            }

            Speed *= 0.6f;

        }

        private IEnumerator SetSpeedDown()
        {
            Speed -= 15;
            yield return new WaitForSeconds(1f);
            Speed -= 15;
            yield return new WaitForSeconds(1f);
            Speed -= 15;
        }

        /// <summary>
        /// Hides the body, plays the blast and collects up to 20 fish IDs within a radius of 500 of
        /// the bullet, sent as one explosion message.
        /// </summary>
        public override void Explode()
        {
            base.Explode();

            if (m_SeatID == m_MainPlayerSeatID)
            {
                // Stops the loop started by PrepareExplode; the sound name must match the one used
                // there for the same seat.
                AudioManager.Instance.StopSound("drill_uncon");
                AudioManager.Instance.PlayOneShot("drill_bomb");
            }
            else
            {
                AudioManager.Instance.StopSound("drill_uncon_other");
                AudioManager.Instance.PlayOneShot("drill_bomb_other", 0.5f);
            }

            BodySprite.transform.localRotation = Quaternion.identity;
            BodySprite.transform.localScale = this.m_OriginScaleBody;
            BodySprite.gameObject.SetActive(false);
            m_FishID.Clear();
            BoomEffect.gameObject.SetActive(true);
            BoomEffect.Play("Explosion");
            m_FishID=UnitySteer2D.Behaviors.FishMaintainer.Instance.GetRangeAttackableID(this.transform.position, m_EXPLOSION_RADIUS, m_MAX_CHECK_DIE_FISH,true);
            if (m_SeatID == m_MainPlayerSeatID)
            {
                m_SkillSys.SendExplosion(ESkillType.Drill, m_FishID.ToArray());
            }
            // ToArray copied the IDs for the message, so clearing the list does not change what
            // was sent.
            m_FishID.Clear();
            //搖晃 
            Camera.main.DOShakePosition(1f, new Vector3(30, 30, 0), 25, 90, false).SetEase(Ease.OutExpo).OnComplete(UnityExtensionMethods.ResetMainCameraPositionXY);;

        }


        public override void Finished()
        {
            Despawn();
        }

        void Update()
        {

            // While winding up, the body turns 5 degrees every frame, so the spin speed depends on
            // the frame rate.
            if (m_IsReadyToExplode)
            {

                m_RotateAngle += new Vector3(0f, 0f, 5f);
                BodySprite.transform.localRotation = Quaternion.Euler(m_RotateAngle);
            }
            else if (m_Collider.enabled)
            {

                m_HitFishTime += Time.deltaTime;
            }
        }

        void OnDestroy()
        {
            StopAllCoroutines();
        }

        public override void OnHitBorder()
        {
            base.OnHitBorder();
            // A short vertical shake for a border bounce, weaker than the explosion's.
            Camera.main.DOShakePosition(0.25f, new Vector3(0, 10, 0), 30, 90, false).SetEase(Ease.OutExpo).OnComplete(UnityExtensionMethods.ResetMainCameraPositionXY); ;
        }
    }
}
