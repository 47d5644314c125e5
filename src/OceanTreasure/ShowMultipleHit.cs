/*
 * Plays the big-win effect for a hit. init resets the two animators and the particles, picks
 * lighter settings when the hit belongs to another player, and starts a coroutine. For the local
 * player, that coroutine moves and shrinks the effect toward a target; in every case it then plays
 * the leave animations and hands the object back to SourceManager. SetTargetPosition must be
 * called before init, because the coroutine takes the position when it starts.
 */
namespace OceanTreasure
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;

    public class ShowMultipleHit : ShowAwardModel
    {
        private GameObject m_RootObj;

        //異常大獎
        const float m_PullBackTime = 0.4f;
        Vector3 m_TargetPos = Vector3.zero;

        [SerializeField]
        GameObject AmazingObj;

        [SerializeField]
        Animator m_IntoAnimator;
        [SerializeField]
        Animator m_WaveAnimator;

        [SerializeField]
        List<GameObject> m_LoopAnimObjList;

        [SerializeField]
        ParticleSystem m_StartParticle;

        [SerializeField]
        ParticleSystem m_EndParticle; 

        /// <summary>
        /// 設定目標擊殺魚位置
        /// </summary>
        public override void init(double _TargetCoin, Vector3 pos, bool isother, GameObject root)
        {
            m_RootObj = root;
            base.init(_TargetCoin, pos, isother, null);

            // Clearing m_IsLeave undoes the true that the previous run's coroutine set.
            m_IntoAnimator.SetBool("m_IsLeave", false);
            m_WaveAnimator.SetBool("m_IsLeave", false);
            // Another player's hit gets slower start particles, an earlier end burst and no loop
            // animations.
            m_StartParticle.startSpeed = isother ? 450 : 1200;
            m_EndParticle.startDelay = isother ? 1.3f : 2.8f;
            m_EndParticle.startSpeed = 450;
            for (int i = 0; i < m_LoopAnimObjList.Count; i++)
            {
                if (isother)
                {
                    m_LoopAnimObjList[i].SetActive(false);
                }
                else
                {
                    m_LoopAnimObjList[i].SetActive(true);
                }
            }
            StartCoroutine(DelayAnimatorPlay(m_TargetPos, isother));
        }

        /// <summary>
        /// 設定擊殺魚應跑到的位置
        /// </summary>
        public void SetTargetPosition(Vector3 TargetPos)
        {
            m_TargetPos = TargetPos;
        }

        /// <summary>
        /// 設定異常大獎名稱應顯示之圖片
        /// </summary>
        public void SetAmazingTextImage(Sprite SpriteImage)
        {
            Image AmazingObj_Image = AmazingObj.GetComponent<Image>();
            if (AmazingObj_Image != null)
            {
                AmazingObj_Image.sprite = SpriteImage;
            }

        }

        /// <summary>
        /// animation播放2Steup Condition
        /// 1s 結算特效跑到數值位置並開始動畫
        /// </summary>
        IEnumerator DelayAnimatorPlay(Vector3 TargetPos, bool isother)
        {

            // Local player's timeline: wait 1 s, move and scale to 0.375 over 0.4 s with OutCubic,
            // then wave leave, wait 1 s, entry leave, wait 2 s, despawn, 4.4 s in all. Another
            // player's hit skips the move and takes 3 s.
            if (!isother)
            {
                yield return new WaitForSeconds(1);
                transform.DOMove(TargetPos, m_PullBackTime).SetEase(Ease.OutCubic);
                transform.DOScale(0.375f, m_PullBackTime).SetEase(Ease.OutCubic);
                yield return new WaitForSeconds(m_PullBackTime);
            }
            m_WaveAnimator.SetBool("m_IsLeave", true);
            yield return new WaitForSeconds(1);
            m_IntoAnimator.SetBool("m_IsLeave", true);
            yield return new WaitForSeconds(2);
            SourceManager.Instance.EffectDespawn(this.gameObject, false);
        }
    }
}
