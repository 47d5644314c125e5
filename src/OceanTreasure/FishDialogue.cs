/*
 * Shows speech bubbles for a fish through the shared dialogue manager. Three seconds after each
 * enable it tries an intro line, and Hit tries a hit line on the third through tenth hits. End
 * closes the bubble and clears both the showing flag and the hit count.
 */
using System.Collections;
using UnityEngine;

namespace OceanTreasure
{
    /// <summary>
    /// 魚的說話
    /// </summary>
    public class FishDialogue : MonoBehaviour
    {
        /// <summary>
        /// 對話是否正在出現
        /// </summary>
        private bool isShowing;

        /// <summary>
        /// 捕捉過的次數
        /// </summary>
        private int m_HitCount;

        private void OnEnable()
        {
            isShowing = false;
            StartCoroutine( DelayShow() );
        }

        private IEnumerator DelayShow()
        {
            yield return new WaitForSeconds( 3f );
            if( !isShowing )
            {
                isShowing = PlayerUIManager.Instance.m_DialogueManager.ShowDialogue( gameObject, "FISHINTO_", 10 );
            }
        } 

        #region 事件

        public void Hit()
        {
            m_HitCount++;
            // For example, the fourth hit with no bubble showing calls ShowDialogue. isShowing
            // stores the result, so a false return allows the next qualifying hit to retry.
            if( !isShowing && m_HitCount >= 3 && m_HitCount <= 10 ) 
            {
                isShowing = PlayerUIManager.Instance.m_DialogueManager.ShowDialogue( gameObject, "FISHHIT_", 5 );
            }
        }
        public void End()
        {
            PlayerUIManager.Instance.m_DialogueManager.CloseDialogue( gameObject );
            isShowing = false;
            m_HitCount = 0;
        }
        #endregion
    }
}
