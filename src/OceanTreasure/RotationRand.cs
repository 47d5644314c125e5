/*
 * Gives the object a random whole-degree Z rotation from 0 to 359 each time it is enabled.
 */
using UnityEngine;

namespace OceanTreasure
{
    public class RotationRand : MonoBehaviour
    {

        int rotation;
        // Use this for initialization
        void OnEnable()
        {
            rotation = Random.Range(0, 360);
            transform.rotation = Quaternion.Euler(0, 0, rotation);
        }
    }
}
