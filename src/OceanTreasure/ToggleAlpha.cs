/*
 * Cross-fades two groups of Images with DOTween. TriggerToggle(true) fades m_TargetFadeIn from
 * From alpha to To alpha and m_TargetFadeOut from To to From; false swaps the two groups. State
 * records the last requested side, and the overload without arguments flips it. With the defaults
 * From 1 and To 0, FadeIn takes alpha down to zero, so the method names mark direction between
 * From and To, not visibility.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
namespace OceanTreasure
{
    public class ToggleAlpha : MonoBehaviour
    {
         public bool State = false;
         public float From = 1f;
         public float To = 0f;
         public float Duration = 1f;
         [SerializeField] private Image[] m_TargetFadeIn;
         [SerializeField] private Image[] m_TargetFadeOut;

         public void TriggerToggle()
         {
             TriggerToggle(!State);
         }


         public void TriggerToggle(bool bTo)
         {
             State = bTo;
             if (bTo)
             {
                 FadeIn(m_TargetFadeIn);
                 FadeOut(m_TargetFadeOut);
             }
             else
             {
                 FadeOut(m_TargetFadeIn);
                 FadeIn(m_TargetFadeOut);
             }
         }
          void FadeIn(Image[] target) 
         {
             for (int i = 0; i < target.Length; i++)
             {
                     // A null entry is logged and skipped, so one missing reference does not stop
                     // the rest of the group.
                     if (target[i] == null)
                     {
                         Debug.Log("TpggleAlpha: m_Target["+i+"] = null");
                         continue;
                     }
                     // Alpha snaps to the start value before tweening, so a toggle during a fade
                     // restarts from From instead of the current alpha. Earlier tweens on the
                     // image are not killed here.
                     Color AlphaColor = target[i].color;
                     AlphaColor.a = From;
                     target[i].color = AlphaColor;
                     target[i].DOFade(To, Duration);
             }
         }

          void FadeOut(Image[] target) 
         {
              for (int i = 0; i < target.Length; i++)
             {
                     if (target[i] == null)
                     {
                         Debug.Log("TpggleAlpha: m_Target[" + i + "] = null");
                         continue;
                     }
                     Color AlphaColor = target[i].color;
                     AlphaColor.a = To;
                     target[i].color = AlphaColor;
                     target[i].DOFade(From, Duration);
             }
         }
    }
}
