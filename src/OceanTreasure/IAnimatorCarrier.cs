/*
 * Invokes a callback with this GameObject after the first child Animator's current layer 0 state
 * has played once. If no Animator is found, the callback runs immediately.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

namespace OceanTreasure
{

    public class IAnimatorCarrier : MonoBehaviour
    {

      
        public void OnAnimationEnd(UnityAction<GameObject> CallBack)
        {
            Animator _Anim = GetComponentInChildren<Animator>();
            if(_Anim == null) {
				Debug.LogError(GetType().Name+" OnAnimationEnd Animator not found");
				CallBack (gameObject);
				return;
			}
			StartCoroutine(_TriggerEventAsync(_Anim,CallBack));
        }

        private IEnumerator _TriggerEventAsync(Animator Anim, UnityAction<GameObject> CallBack)
        {
            // Waiting until the end of the frame lets the animator settle into its state before
            // its length is read. For example, a 1.2 second state delays the callback by about 1.2
            // seconds.
            yield return new WaitForEndOfFrame();
            AnimatorStateInfo _State = Anim.GetCurrentAnimatorStateInfo(0);
            float _Second = _State.length;


            yield return new WaitForSeconds(_Second);
			Debug.Log(GetType().Name+" _TriggerEventAsync wait :"+_Second,Debug.PrintLevel.all);
            CallBack(gameObject);

        }




    }
}
