/*
 * Turns UI pointer enter and exit on this object into plain Action callbacks, skipping either one
 * when nothing is assigned.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace OceanTreasure
{
    public class TriggerEnterEvent : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
    {
        /// <summary>
        /// Plain delegate fields, so assigning one with = replaces any earlier handler.
        /// </summary>
        public Action OnMouseEnter;
        public Action OnMouseExit;
        
        
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (OnMouseEnter != null)
            {
                OnMouseEnter();
            }
            
        }
        
        public void OnPointerExit(PointerEventData eventData)
        {
            if (OnMouseExit != null)
            {
                OnMouseExit();
            }
        }
    }
}
