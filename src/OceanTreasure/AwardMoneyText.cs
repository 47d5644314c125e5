/*
 * Shows a floating win amount for a seat: init formats the amount, picks a font by whose win it is
 * and how it was won, places it in the sibling order, then fades it out and despawns it on timers.
 * SetFeatureKill and SetStayTime only take effect on the next init.
 */
using DG.Tweening;
using LanreBex;
using UnityEngine;
using UnityEngine.UI;

namespace OceanTreasure
{

    public class AwardMoneyText : ShowAwardModel
    {

        [SerializeField]
        private Font m_myFont;
        [SerializeField]
        private Font m_otherFont;
        [SerializeField]
        private Font m_featureFont;
        private bool m_IsFeatureKill = false;
        private Animator m_Animator;
        private float m_StayTime = 0.5F;

        public override void init(double _TargetCoin, Vector3 pos, bool isother, GameObject obj = null)
        {
            // The base class receives null for the object argument whatever the caller passes.
            base.init(_TargetCoin, pos, isother, null);
            GetComponent<Text>().color = new Color(1, 1, 1, 1);
            // The "##,###" format adds group separators and rounds away decimals, for example
            // 12345.6 shows as "12,346".
            GetComponent<Text>().text = _TargetCoin.ToString("##,###");
            if (m_Animator == null)
            {
                m_Animator = GetComponent<Animator>();
            }
            m_Animator.SetBool("FadeOut", false);
            // Other seats' amounts go to sibling index 1, while the local player's amounts are
            // moved last so they draw above the rest.
            if (isother)
            {
                GetComponent<Text>().font = m_otherFont;
                transform.SetSiblingIndex(1);
            }
            else
            {
                // m_IsFeatureKill must be set through SetFeatureKill before this call to choose
                // the feature font.
                GetComponent<Text>().font = m_IsFeatureKill ? m_featureFont : m_myFont;
                transform.SetSiblingIndex(2);
                transform.SetAsLastSibling();
            }
            if (m_Animator != null)
            {
                // The fade starts after m_StayTime seconds, independent of time scale, and the
                // object is despawned one second after that, so the default 0.5 gives a 1.5 second
                // lifetime.
                DOVirtual.DelayedCall(m_StayTime, delegate
           {
               m_Animator.SetBool("FadeOut", true);
           }, true);
            }
            SourceManager.Instance.EffectDespawn(gameObject, m_StayTime + 1, false);
        }

        public void SetFeatureKill(bool isFeatureKill)
        {
            m_IsFeatureKill = isFeatureKill;
        }

        public void SetStayTime(float stayTime)
        {
            m_StayTime = stayTime;
        }

        public void SetFlyUp()
        {

            // Moves the text 250 units up over 2.5 seconds, slowing toward the end.
            Vector3 vec = transform.position + new Vector3(0, 250, 0);

            transform.DOMove(vec, 2.5F).SetEase(Ease.OutCubic);
        }
    }
}
