/*
 * Passes its own GameObject to the event's listeners and then removes the listeners added in code,
 * so each of those fires only once. Nothing fires while the object is inactive.
 */
using UnityEngine;
using UnityEngine.Events;

namespace OceanTreasure
{
    public class CoinNumEventTrigger : MonoBehaviour
    {
        public GameObejectUnityEvent GameObjectEvent;

        private void OnSubmit()
        {
            if (GameObjectEvent != null && gameObject.activeInHierarchy)
            {
                GameObjectEvent.Invoke(this.gameObject);
                GameObjectEvent.RemoveAllListeners();
            }
        }
    }
}
