/*
 * Forwards an Animator state's enter and exit callbacks to serialized events, passing on the
 * animator, state info and layer index unchanged, so listeners need no StateMachineBehaviour of
 * their own.
 */
using UnityEngine;

namespace OceanTreasure
{
    /// <summary>
    /// 觀察Unity狀態機
    /// </summary>
    /// 
    public class StateMachineObserver : StateMachineBehaviour
    {
        public StateMachineUnityEvent StateEnterEvent;
        public StateMachineUnityEvent StateExitEvent;

        /// <summary>
        /// An unassigned event is skipped rather than invoked.
        /// </summary>
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (StateEnterEvent != null)
            {
                StateEnterEvent.Invoke(animator, stateInfo, layerIndex);
            }
        }

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (StateExitEvent != null)
            {
                StateExitEvent.Invoke(animator, stateInfo, layerIndex);
            }
        }
    }
}
