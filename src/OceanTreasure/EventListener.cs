using UnityEngine;
using UnityEngine.EventSystems;

namespace OceanTreasure
{
    /// <summary>
    /// Pointer events of a uGUI object as delegates: Get adds the listener to an object (or returns the
    /// one there), and a click, press, enter or exit calls the delegate set for it with the object.
    /// </summary>
    public class EventListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public delegate void VoidDelegate(GameObject go);
        public delegate void BoolDelegate(GameObject go, bool state);

        public VoidDelegate onClick;
        public VoidDelegate onEnter;
        public VoidDelegate onExit;
        public BoolDelegate onPress;

        public static EventListener Get(GameObject go)
        {
            EventListener listener = go.GetComponent<EventListener>();
            if (listener == null)
                listener = go.AddComponent<EventListener>();
            return listener;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
                onClick(gameObject);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onPress != null)
                onPress(gameObject, true);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (onPress != null)
                onPress(gameObject, false);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (onEnter != null)
                onEnter(gameObject);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (onExit != null)
                onExit(gameObject);
        }
    }
}
