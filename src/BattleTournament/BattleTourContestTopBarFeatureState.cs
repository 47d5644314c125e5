/*
 * Slides win-type banners and a separate free-game banner in and out, with the motion shaped by
 * one animation curve. Start indexes the inspector's FeatureSign entries by type; each entry holds
 * its banner object, its slide positions and duration, and its stay time. The two kinds are
 * tracked apart in m_CurFeatureSign and m_CurFreeGameSign, which the slide coroutines set and
 * clear, and each kind keeps its own slide-out coroutine handle so a newer request can cancel it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BattleTournament
{
    [System.Serializable]
    public class FeatureSign
    {
        public FeatureSignType m_sFeatureSignType;
        public GameObject m_FeatureSignGO;
        public float m_fStayTime;
        public float m_fSlideInDuration;
        public Vector3 m_SlideInStartPos;
        public Vector3 m_SlideInEndPos;
        /// <summary>
        /// Holds the elapsed time of whichever slide is running on this sign; both slide coroutines
        /// reset it to 0 when they start.
        /// </summary>
        public float m_fShowCountTime;
    }

    public class BattleTourContestTopBarFeatureState : MonoBehaviour
    {
        enum Sound { OTHER_WIN = 6 }

        public FeatureSign[] m_FeatureSignAry;
        public AnimationCurve m_AnimaCurve;

        // Parameter
        [Header("Parameter Settings")]
        private Dictionary<FeatureSignType, FeatureSign> m_FeatureSignDict;
        private FeatureSign m_CurFeatureSign;
        private FeatureSign m_CurFreeGameSign;
        private Coroutine m_FeatureSlideOutCo;
        private Coroutine m_FreeGameSlideOutCo;

        // Use this for initialization
        public void Start()
        {
            m_CurFeatureSign = null;
            m_FeatureSignDict = new Dictionary<FeatureSignType, FeatureSign>();
            for (int i = 0; i < m_FeatureSignAry.Length; i++)
            {
                m_FeatureSignAry[i].m_FeatureSignGO.SetActive(false);
                // Dictionary.Add throws on a repeated key, so each type may appear only once in
                // the array.
                m_FeatureSignDict.Add(m_FeatureSignAry[i].m_sFeatureSignType, m_FeatureSignAry[i]);
            }
        }

        /// <summary>
        /// For a type with no entry, the current sign slides out at once. For a known type, the new
        /// sign slides in unless it is already the one shown.
        /// </summary>
        public void SetFeatureSign(FeatureSignType _type)
        {
            FeatureSign _featureSign = null;
            m_FeatureSignDict.TryGetValue(_type, out _featureSign);

            SlideOutSignWithNonDefineType(_featureSign);
            if (_featureSign != null)
            {
                SlideInSignWithDifferentType(_featureSign);
            }
        }

        private void SlideOutSignWithNonDefineType(FeatureSign targetSign)
        {
            // Only a missing sign triggers this, and only while a sign is showing.
            if (targetSign == null)
            {
                if (m_CurFeatureSign == null)
                {
                    return;
                }
                else
                {
                    if (m_FeatureSlideOutCo != null) StopCoroutine(m_FeatureSlideOutCo);
                    m_FeatureSlideOutCo = StartCoroutine(SlideOutSign(m_CurFeatureSign, 0f));
                }
                return;
            }
        }

        private void SlideInSignWithDifferentType(FeatureSign targetSign)
        {
            // A request for the sign already shown does nothing, so the banner and its sound are
            // not restarted.
            if (m_CurFeatureSign == null || m_CurFeatureSign.m_sFeatureSignType != targetSign.m_sFeatureSignType)
            {
                if (m_CurFeatureSign != null)
                {
                    // The previous banner is hidden at once instead of sliding out.
                    m_CurFeatureSign.m_FeatureSignGO.SetActive(false);
                }

                StartCoroutine(SlideInSign(targetSign));
                if (m_FeatureSlideOutCo != null) StopCoroutine(m_FeatureSlideOutCo);
                // Schedules the slide-out after m_fStayTime and replaces any slide-out still
                // pending.
                m_FeatureSlideOutCo = StartCoroutine(SlideOutSign(targetSign, targetSign.m_fStayTime));

                BattleTourCtrl.Instance.PlaySound(BattleTourDefine.SOUND.OTHER_WIN);
            }
        }

        public void SetFreeGameSign(bool isVisible)
        {
            if (isVisible)
            {
                // Showing is ignored while a free-game banner is current. The banner has no timed
                // slide-out, so it stays until this method is called with false.
                if (m_CurFreeGameSign != null)
                {
                    return;
                }

                FeatureSign _freeGameSign = null;
                m_FeatureSignDict.TryGetValue(FeatureSignType.FREE_GAME, out _freeGameSign);
                // Set right away, not only inside SlideInSign, so a second show in the same frame
                // returns early.
                m_CurFreeGameSign = _freeGameSign;
                if (m_FreeGameSlideOutCo != null) StopCoroutine(m_FreeGameSlideOutCo);
                StartCoroutine(SlideInSign(m_CurFreeGameSign, true));
            }
            else
            {
                if (m_CurFreeGameSign == null)
                {
                    return;
                }
                else
                {
                    m_FreeGameSlideOutCo = StartCoroutine(SlideOutSign(m_CurFreeGameSign, 0f, true));
                    // Cleared at once, so a new show can begin during the slide-out; the show path
                    // stops this coroutine.
                    m_CurFreeGameSign = null;
                }
            }
        }

        /// <summary>
        /// Eases the banner from its start to its end position over m_fSlideInDuration. For a 0.5 s
        /// duration, at 0.25 s it sits at start + curve(0.5) × (end − start).
        /// </summary>
        IEnumerator SlideInSign(FeatureSign targetSign, bool isFreeTag = false)
        {
            targetSign.m_FeatureSignGO.SetActive(true);
            targetSign.m_fShowCountTime = 0f;
            if (isFreeTag)
            {
                m_CurFreeGameSign = targetSign;
            }
            else
            {
                m_CurFeatureSign = targetSign;
            }

            while (targetSign.m_fShowCountTime < targetSign.m_fSlideInDuration)
            {
                targetSign.m_fShowCountTime += Time.deltaTime;
                float eva = m_AnimaCurve.Evaluate(targetSign.m_fShowCountTime / targetSign.m_fSlideInDuration);
                Vector3 startPos = targetSign.m_SlideInStartPos;
                Vector3 endPos = targetSign.m_SlideInEndPos;
                targetSign.m_FeatureSignGO.transform.localPosition = startPos + eva * (endPos - startPos);
                yield return null;
            }
            
        }

        IEnumerator SlideOutSign(FeatureSign targetSign, float delayTime, bool isFreeTag = false)
        {
            if (delayTime > 0)
            {
                yield return new WaitForSeconds(delayTime);
            }

            targetSign.m_fShowCountTime = 0f;
            while (targetSign.m_fShowCountTime < targetSign.m_fSlideInDuration)
            {
                targetSign.m_fShowCountTime += Time.deltaTime;
                // Evaluating the curve at 1 − t plays the slide-in backwards, so the banner
                // returns from end to start over the same duration.
                float eva = m_AnimaCurve.Evaluate(1 - (targetSign.m_fShowCountTime / targetSign.m_fSlideInDuration));
                Vector3 startPos = targetSign.m_SlideInStartPos;
                Vector3 endPos = targetSign.m_SlideInEndPos;
                targetSign.m_FeatureSignGO.transform.localPosition = startPos + eva * (endPos-startPos);
                yield return null;
            }
            targetSign.m_FeatureSignGO.SetActive(false);

            // Clears only the reference of the kind that slid out.
            if (isFreeTag)
            {
                m_CurFreeGameSign = null;
            }
            else
            {
                m_CurFeatureSign = null;
            }
        }
    }
}
