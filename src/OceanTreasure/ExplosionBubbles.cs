/*
 * Plays a burst of bubble sprites around this object each time it is enabled. The first enable
 * spawns 5 to 7 bubble effects through SourceManager, parents them here and stores them in
 * m_BubbleObjects. Later enables reactivate that same list instead of spawning again. Each run
 * hides a bubble, fades it in at a random size, places it near this object a frame later and
 * tweens it outward, then shrinks and fades it after a short wait.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

namespace OceanTreasure
{
    public class ExplosionBubbles : MonoBehaviour
    {
        private bool m_bBubbleCreated = false;

        //tmp parameters;
        [SerializeField]
        private float m_randomPos = 70f;
        [SerializeField]
        private float m_randomSizeMax = 50f;
        [SerializeField]
        private float m_randomSizeMin = 30f;
        [SerializeField]
        private float m_moveDisMin = 30f;
        [SerializeField]
        private float m_moveDisMax = 100f;
        [SerializeField]
        private float m_BubbleDuration = 1f;
        [SerializeField]
        private float m_BubbleScaleMinSize = 0.3f;
        [SerializeField]
        private float m_WaitToFade = 0.2f;
        [SerializeField]
        private float m_FadeIn = 0.2f;
        [SerializeField]
        private float m_MinimizeAndFadeOutTime = 0.8f;

        List<GameObject> m_BubbleObjects = new List<GameObject>();


        void OnEnable()
        {
            if (m_bBubbleCreated)
            {
                PlayAllBubbleEffect();
            }
            else
            {
                m_bBubbleCreated = true;
                CreateBubbles();
            }
        }
        
        void CreateBubbles()
        {
            // The integer overload of Random.Range excludes the upper bound, so 5, 6 or 7 bubbles
            // are requested.
            int createCount = Random.Range(5, 8);
            for (int i = 0; i < createCount; i++)
            {
                SourceManager.Instance.SpawnEffect("ExplosionBubble", (obj) =>
                {
                    if (obj == null)
                    {
                        Debug.LogError("Spawn ExplosionBubble fail");
                        return;
                    }
                    obj.transform.parent = gameObject.transform;
                    // A bubble is stored only when its spawn succeeds, so the replay list can hold
                    // fewer bubbles than were requested.
                    m_BubbleObjects.Add(obj);
                    PlayBubbleEffect(obj);
                });
            }
        }

        void PlayAllBubbleEffect()
        {
            foreach (var obj in m_BubbleObjects)
            {
                obj.SetActive(true);
                PlayBubbleEffect(obj);
            }
        }
        void PlayBubbleEffect(GameObject obj)
        {
            //prepare to play motion for bubble
            obj.transform.localScale = Vector3.one;
            // Parks the bubble far off-screen with zero alpha, because TransferBubblePos sets its
            // real position only a frame later.
            obj.transform.position = new Vector3(-5000,-5000,0);
            var sprite = obj.GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0f);
            }
            ShowBubblesAndFadeIn(obj);
            StartCoroutine(TransferBubblePos(obj));
            StartCoroutine(MinimizeAndFadeOut(obj)); 
        }
        void ShowBubblesAndFadeIn(GameObject obj)
        {
            // The float overload of Random.Range includes both ends, so with the default fields
            // the scale lands between 30 and 50.
            float randomSize = Random.Range(m_randomSizeMin, m_randomSizeMax);
            obj.transform.localScale = new Vector2(randomSize, randomSize);
            var sprite = obj.GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                sprite.DOColor(new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1f), m_FadeIn);
            }
        }
        private IEnumerator TransferBubblePos(GameObject obj)
        {
            yield return null;//must call another frame to update explosion position;
            //set one random init pos
            Vector3 initPos = gameObject.transform.position;
            initPos.x += Random.Range(-m_randomPos, m_randomPos);
            initPos.y += Random.Range(-m_randomPos, m_randomPos);
            obj.transform.position = initPos;
            //decide target pos by random value & current position
            float moveX = Random.Range(m_moveDisMin, m_moveDisMax);
            float moveY = Random.Range(m_moveDisMin, m_moveDisMax);
            Vector2 parentPos = gameObject.transform.position;
            // Each axis is flipped to point away from this object, so the bubble drifts outward.
            // Example: with the parent at (0,0), the bubble placed at (-20,40) and moves of 60 and
            // 80, the target is (-80,120). An offset of exactly zero keeps the positive direction.
            if (parentPos.x - obj.transform.position.x > 0)
            {
                moveX *= -1;
            }
            if(parentPos.y - obj.transform.position.y > 0)
            {
                moveY *= -1;
            }
            obj.transform.DOMove(new Vector3(
                obj.transform.position.x + moveX,
                obj.transform.position.y + moveY,
                obj.transform.position.z), m_BubbleDuration);
        }
        private IEnumerator MinimizeAndFadeOut(GameObject obj)
        {
            // With the defaults this 0.2 s wait equals m_FadeIn, so the fade-in finishes before
            // the fade-out starts. The scale is read after the wait, so the bubble shrinks from
            // its random size to 30 percent of that size.
            yield return new WaitForSeconds(m_WaitToFade);
            obj.transform.DOScale(new Vector3(
                obj.transform.localScale.x * m_BubbleScaleMinSize,
                obj.transform.localScale.y * m_BubbleScaleMinSize,1f),
                m_MinimizeAndFadeOutTime);

            var sprite = obj.GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                // Deactivation happens only when this fade completes, so a bubble without a
                // SpriteRenderer stays active after its run.
                sprite.DOColor(
                    new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0f), m_MinimizeAndFadeOutTime)
                    .OnComplete(() =>
                    {
                        obj.SetActive(false);
                    });
            }
        }
    }
}
