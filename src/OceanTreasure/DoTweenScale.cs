/*
 * Pulses the object's scale in a loop. Each cycle shrinks it to 0.95 over five seconds, grows it
 * back over five more as the second yoyo loop, then pauses three seconds, and the cycles repeat
 * while the component is active and enabled.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace OceanTreasure
{
    public class DoTweenScale : MonoBehaviour
    {
        // Use this for initialization
        IEnumerator Start()
        {
            while (isActiveAndEnabled)
            {
                yield return transform.DOScale(new Vector3(0.95f, 0.95f, 1f), 5f).SetLoops(2, LoopType.Yoyo).WaitForCompletion();
                yield return new WaitForSeconds(3f);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
