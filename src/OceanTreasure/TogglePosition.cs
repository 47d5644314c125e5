/*
 * Slides a UI panel between the anchored positions From and To. It opens when the game is entered
 * and closes again on its own. Start places the panel at From and subscribes to MainGameHandler's
 * OpenFishScreenction and InputController's left mouse down, and OnDestroy removes both. Opening
 * schedules a coroutine that flips position and ToggleAlpha back after 3 seconds unless the
 * pointer is over the panel. Leaving the panel shortens that delay to 0.5 seconds, and a left
 * click triggers it at once. One coroutine field keeps at most one pending close.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
namespace OceanTreasure
{
    public class TogglePosition : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
    {
         public bool State = false;
         public Vector2 From;
         public Vector2 To;
         public float Duration = 0.5f;
         /// <summary>
         /// When true, opening schedules the automatic close unless the pointer is already over the
         /// panel.
         /// </summary>
         public bool m_bAutoChangeToInitState = true;
         private bool m_MouseEnter = false;
         private Coroutine m_InitStateCoroutine;
         private ToggleAlpha m_ToggleAlpha;
        // Use this for initialization
        void Start ()
        {
            // A ToggleAlpha is required on the same GameObject, because the game-entry and delayed
            // toggles flip it alongside the position.
            m_ToggleAlpha = this.gameObject.GetComponent<ToggleAlpha>();
            MainGameHandler.Instance.OpenFishScreenction += OpenWhenEnterGame;
            InputController.Instance.MouseLeftBtnDown += OnMouseDown;

            // Starts at From, matching State false.
            gameObject.GetComponent<RectTransform>().anchoredPosition = From;
        }

        void OnDestroy()
        {
            if (MainGameHandler.Instance != null)
            {
                MainGameHandler.Instance.OpenFishScreenction -= OpenWhenEnterGame;
            }

            if (InputController.Instance != null)
            {
                InputController.Instance.MouseLeftBtnDown -= OnMouseDown;
            }
        }

        void OpenWhenEnterGame()
        {
            TriggerToggle();
            // The alpha component is flipped here and in DelaySwitchState, but not by the public
            // TriggerToggle overloads.
            m_ToggleAlpha.TriggerToggle();
        }

        //Use this for tocuh screen

         public void TriggerToggle()
         {
             TriggerToggle(!State);
         }

         public void TriggerToggle(bool bTo)
         {
             // Any pending automatic close is cancelled first, so each toggle restarts the timer.
             if (m_InitStateCoroutine != null)
             {
                 StopCoroutine(m_InitStateCoroutine);
             }
             if (AudioManager.Instance !=null)
             {
                 AudioManager.Instance.PlayOneShot("02_betswitch", 1.0f);
             }
             State = bTo;
             if (bTo)
             {
                // Jumping to the start position before tweening makes each slide cover the full
                // From-To path, even if a previous slide was midway.
                gameObject.GetComponent<RectTransform>().anchoredPosition = From;
                 gameObject.GetComponent<RectTransform>().DOAnchorPos(To, Duration);

                 if (m_bAutoChangeToInitState && m_MouseEnter == false)
                 {
                     m_InitStateCoroutine = StartCoroutine(DelaySwitchState());
                 }
             }
             else
             {

                 gameObject.GetComponent<RectTransform>().anchoredPosition = To;
                 gameObject.GetComponent<RectTransform>().DOAnchorPos(From,Duration);
             }
         }

         IEnumerator DelaySwitchState(float delay = 3f)
         {
             yield return new WaitForSeconds(delay);
             // Plays the switch sound, then flips the position and the alpha together.
             TriggerToggle();
             m_ToggleAlpha.TriggerToggle();
         }

        public void OnPointerExit(PointerEventData eventData)
        {
            m_MouseEnter = false;
            // Only an open panel schedules a close; the 0.5-second delay replaces any pending one.
            if(State == true)
            {
                if (m_InitStateCoroutine != null)
                {
                    StopCoroutine(m_InitStateCoroutine);
                }
                m_InitStateCoroutine = StartCoroutine(DelaySwitchState(0.5f));
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Entering cancels the pending close; the panel stays open until the pointer leaves or
            // the mouse is clicked.
            m_MouseEnter = true;
            if(m_InitStateCoroutine != null)
            {
                StopCoroutine(m_InitStateCoroutine);
            }

        }
        void OnMouseDown()
        {
            // A left click closes an open panel through the coroutine, not directly, so the alpha
            // flips as well.
            if (State == true)
            {
                if (m_InitStateCoroutine != null)
                {
                    StopCoroutine(m_InitStateCoroutine);
                }
                m_InitStateCoroutine = StartCoroutine(DelaySwitchState(0));
            }
        }
    }
}
