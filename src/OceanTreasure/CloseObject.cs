/*
 * Deactivates or destroys every non-null object in the inspector-assigned array. Destroy takes
 * effect at the end of the frame, so the objects still exist for the rest of the current one.
 */
using UnityEngine;

namespace OceanTreasure
{
    public class CloseObject : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] obj;

        public void DisActiveObj()
        {
            for (int i = 0; i < obj.Length; i++)
            {
                if (obj[i] != null)
                {
                    obj[i].SetActive(false);
                }
            }
        }

        public void DestroyObj()
        {
            for (int i = 0; i < obj.Length; i++)
            {
                if (obj[i] != null)
                {
                    Destroy(obj[i]);
                }
            }
        }
    } 
}
