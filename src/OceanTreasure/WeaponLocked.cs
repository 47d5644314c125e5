/*
 * Lets the player pick and keep a fish target while the weapon manager's lock skill is on. On a
 * click that is not over UI, a downward raycast from the mouse locks a fish directly. If the
 * raycast finds no fish, a small trigger circle is turned on at the click for 0.1 s, and the
 * touched fish with the highest base sorting order is locked. Each frame the pivot collider then
 * follows the fish's lockable collider, and a lost or untargetable lock is replaced by
 * FishMaintainer's targetable odds fish. ChangeTargetCallbackEvent receives the pivot object, or
 * null, when the lock is set or its pivot changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnitySteer2D.Behaviors;

namespace OceanTreasure
{
    public class WeaponLocked : MonoBehaviour
    {
        private WeaponManager m_WeaponManager;
        private bool m_bPreviousMouseDown = false;
        private GameObject m_HitTestCollider;
        private Coroutine m_HitTestCoroutine;

        /// <summary>
        /// m_LockTarget is the locked fish, and m_LockPivot is the collider on it that is reported
        /// to listeners.
        /// </summary>
        private Fish2D m_LockTarget = null;
        private Collider2D m_LockPivot = null;
        /// <summary>
        /// Highest sorting order seen during the current circle sweep; 0 means no fish has been
        /// recorded yet.
        /// </summary>
        int m_iFishLayer;
        private Fish2D m_LockTargetTop = null;
        private Collider2D m_LockTopPivot = null;
        private TriggerEvent collScript;

        public Action<GameObject> ChangeTargetCallbackEvent = null;

        /// <summary>
        /// Half the camera view's width and height, each inset by 50 units. For example,
        /// orthographicSize 540 with aspect 16/9 gives 910 and 490.
        /// </summary>
        float m_HalfSizeW;
        float m_HalfSizeH;
        // Use this for initialization
        void Start()
        {
            m_WeaponManager = WeaponManager.Instance;
            m_HalfSizeH = Camera.main.orthographicSize;
            m_HalfSizeW = (Camera.main.aspect) * m_HalfSizeH;
            m_HalfSizeH -= 50;
            m_HalfSizeW -= 50;
            CreateCollider();
        }
        private void CreateCollider()
        {
            m_HitTestCollider = new GameObject("LockTargetCollider");
            m_HitTestCollider.layer = LayerMask.NameToLayer("WEAPON_ZORDER");
            CircleCollider2D circleCollider = m_HitTestCollider.AddComponent<CircleCollider2D>();
            Rigidbody2D rigidbody2D = m_HitTestCollider.AddComponent<Rigidbody2D>();
            // Unity reports 2D trigger contacts only when a Rigidbody2D is involved; making it
            // kinematic keeps physics from moving this collider.
            rigidbody2D.isKinematic = true;
            circleCollider.radius = 30;
            circleCollider.isTrigger = true;
            collScript = m_HitTestCollider.AddComponent<TriggerEvent>();
            // The circle stays off until a click needs a sweep; its trigger entries are handled in
            // ColliderOnHit.
            m_HitTestCollider.SetActive(false);
            collScript.TriggerEnteCallbackEvent += ColliderOnHit;
        }
        public Fish2D GetLockedFish()
        {
            return m_LockTarget;
        }
        /// <summary>
        /// Refreshes the lock before reading it, so a stale or untargetable fish is replaced first.
        /// </summary>
        public GameObject GetLockedTarget()
        {
            UpdateLockTarget();
            if (m_LockTarget != null)
            {
                return m_LockPivot.gameObject;
            }
            return null;
        }
        public Fish2D GetLockedTarget(int target)
        {
            // A specific fish id is tried first, falling back to the odds fish when the id is not
            // found. That fish is returned only if it has a lockable collider, and this path does
            // not change the current lock. Otherwise the current lock is refreshed and returned.
            if (target != -1)
            {
                Fish2D hitFish = FishMaintainer.Instance.GetFishBySID(target);
                if (hitFish == null)
                {
                    hitFish = FishMaintainer.Instance.GetTargetableOddsFish();
                }
                if (hitFish != null)
                {
                    if (hitFish.GetLockableCollider() != null)
                    {
                        return hitFish;
                    }
                }
                else
                {
                    Debug.LogWarning("GetTargetableOddsFish is null in GetLockedTarget");
                }
            }
            UpdateLockTarget();
            if (m_LockTarget != null)
            {
                return m_LockTarget;
            }
            return null;
        }

        // Update is called once per frame
        void Update()
        {
            if (m_WeaponManager.m_bLockSkill)
                HandleUsingSkill();
        }

        private void HandleUsingSkill()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Clicks on UI are ignored. A direct hit wins and cancels any sweep still running;
                // only a miss starts a new sweep.
                if (IsHoverUI(Input.mousePosition)) return;
                else if (RaycastMouseTarget()) StopColliderMouseTarget();
                else ColliderMouseTarget();
            }
            // The pivot is refreshed before the target check, so a pivot that has just become null
            // triggers a retarget in the same frame.
            UpdateLockPivot();
            UpdateLockTarget();
        }

        private void UpdateLockPivot()
        {
            if (m_LockTarget == null) return;
            if (m_LockPivot == null) return;

            var current = m_LockTarget.GetLockableCollider();
            // Keeps the pivot in step with the fish's lockable collider. When that collider
            // becomes null, the pivot is cleared without a callback, and UpdateLockTarget then
            // picks a new fish.
            if (current != null && m_LockPivot == current) return;

            m_LockPivot = current;
            if (m_LockPivot != null && ChangeTargetCallbackEvent != null)
            {
                ChangeTargetCallbackEvent.Invoke(m_LockPivot.gameObject);
            }
        }

        private void UpdateLockTarget()
        {
            var clean = false;

            if (m_LockTarget != null)
            {
                if (!m_LockTarget.IsTargetable()) clean = true;
            }

            // A null pivot also covers having no lock at all. While nothing lockable exists, each
            // call retargets and fires the change callback.
            if (m_LockPivot == null) clean = true;

            if (clean)
            {
                SetLockTarget(FishMaintainer.Instance.GetTargetableOddsFish());
            }
        }

        public bool IsHoverUI(Vector2 screenPosition)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = new Vector2(screenPosition.x, screenPosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);

            // EventSystem sorts its raycast results, so only the topmost hit decides. A hit on the
            // InputController's object does not count as UI.
            bool returnVal = results.Count > 0 && results[0].gameObject != InputController.Instance.gameObject;
            return returnVal;
        }

        private bool RaycastMouseTarget()
        {
            Vector2 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            int fishLayerMask = LayerMask.GetMask("FISH_ZORDER", "Default");

            // Casts 100 units downward from the mouse point on the fish and Default layers.
            // GetComponentInParent lets a hit on a child collider resolve to its fish.
            var hit = Physics2D.Raycast(mouseWorldPos, Vector2.down, 100, fishLayerMask);
            if (hit.collider != null)
            {
                Fish2D targetFish = hit.collider.GetComponentInParent<Fish2D>();
                if (targetFish != null)
                {
                    SetLockTarget(targetFish);
                    return true;
                }
            }
            return false;
        }
        private void StopColliderMouseTarget()
        {
            // The reset happens only if a sweep coroutine was started; m_HitTestCoroutine is not
            // cleared afterwards.
            if (m_HitTestCoroutine != null)
            {
                StopCoroutine(m_HitTestCoroutine);
                ResetCollider();
            }
        }
        private void ColliderMouseTarget()
        {
            m_HitTestCollider.SetActive(true);
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // z is set to 0 so the circle sits on the 2D plane rather than at the camera's depth.
            mousePos.z = 0f;
            m_HitTestCollider.transform.position = mousePos;
            m_HitTestCoroutine = StartCoroutine(DisableCollider());
        }
        /// <summary>
        /// Parent, when given, overrides the pivot. Otherwise the fish's lockable collider is used,
        /// and a fish without one is locked with a null pivot. The callback fires even when the
        /// lock is cleared.
        /// </summary>
        private void SetLockTarget(Fish2D Target, Collider2D Parent = null)
        {
            m_LockPivot = null;
            m_LockTarget = Target;
            string isnull = m_LockTarget == null ? " is null" : m_LockTarget.name;
            if (m_LockTarget != null)
            {
                if (Parent != null)
                {
                    m_LockPivot = Parent;
                }
                else
                {
                    var LockTargetCollider = m_LockTarget.GetLockableCollider();
                    if (LockTargetCollider != null)
                    {
                        m_LockPivot = LockTargetCollider;
                    }
                }
            }
            if (ChangeTargetCallbackEvent != null)
                ChangeTargetCallbackEvent.Invoke(m_LockPivot != null ? m_LockPivot.gameObject : null);
        }
        public void ColliderOnHit(Collider2D Coll)
        {
            Fish2D Fish = Coll.GetComponentInParent<Fish2D>();
            if (Fish == null)
            {
                return;
            }
            if (!Fish.IsTargetable())
            {
                return;
            }
            int FishSortingOrder = Fish.GetBaseSortingOrder();
            // Using strictly greater keeps the first fish on a tie, and a fish with sorting order
            // 0 or below is never recorded. Example: if fish at orders 3 and 7 both touch the
            // circle, the one at 7 is kept.
            if (m_iFishLayer < FishSortingOrder)
            {
                m_iFishLayer = FishSortingOrder;
                m_LockTargetTop = Fish;
                m_LockTopPivot = Coll;
            }
        }
        private IEnumerator DisableCollider()
        {
            yield return new WaitForSeconds(0.1f);
            OnColliderTimeUp();
        }
        private void OnColliderTimeUp()
        {
            // If no fish was recorded during the sweep, the current lock is left unchanged.
            if (m_iFishLayer > 0)
            {
                SetLockTarget(m_LockTargetTop);
            }
            ResetCollider();
        }
        private void ResetCollider()
        {
            m_iFishLayer = 0;
            m_LockTargetTop = null;
            m_LockTopPivot = null;
            m_HitTestCollider.SetActive(false);
        }
        private void OnDestroy()
        {
            // Unsubscribes the handler that CreateCollider added.
            collScript.TriggerEnteCallbackEvent -= ColliderOnHit;
        }
    }
}
