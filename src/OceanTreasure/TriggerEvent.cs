using System;
using UnityEngine;

namespace OceanTreasure
{
    /// <summary>Passes the 2D trigger contacts of its object on to TriggerEnteCallbackEvent.</summary>
    public class TriggerEvent : MonoBehaviour
    {
        public event Action<Collider2D> TriggerEnteCallbackEvent;

        private void OnTriggerEnter2D(Collider2D coll)
        {
            if (TriggerEnteCallbackEvent != null)
                TriggerEnteCallbackEvent(coll);
        }
    }
}
