/*
 * Plays the chained-hits award effect. init places it, resets the Animator and sizes its
 * particles, with half speed and size for another player's award. A coroutine then waits one
 * second. For the main player it tweens to the position given by SetTargetPosition while shrinking
 * to 0.5 scale. It triggers the leave animation and despawns itself. SetTargetPosition has to be
 * called before init, because the target is captured when the coroutine starts.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using App.DataCenter;

namespace OceanTreasure {

  public class ShowAwardHits : ShowAwardModel {
    [SerializeField]
    GameObject AmazingObj;
    [SerializeField]
    Animator m_Animator;
    [SerializeField]
    GameObject Hits_2Obj;
    [SerializeField]
    GameObject Hits_3Obj;

    [SerializeField]
    ParticleSystem m_CoinParticle;

    [SerializeField]
    ParticleSystem m_LineParticle1;

    [SerializeField]
    ParticleSystem m_LineParticle2;

    Vector3 m_TargetPos = Vector3.zero;
    const float m_PullBackTime = 0.4f;
    const float m_MineScale = 1f;
    const float m_OtherScale = 0.5f;
    GameObject m_RootObj;

    public override void init(double _TargetCoin, Vector3 pos, bool isother, GameObject root) {
      m_RootObj = root;
      base.init(_TargetCoin, pos, isother);
      m_Animator.SetBool("IsLeave", false);

      // For example, the coin particles start at 1800 for the main player and at 900 for others.
      m_CoinParticle.startSpeed = isother ? 900f : 1800f;
      m_LineParticle1.startSpeed = isother ? 800f : 1600f;
      m_LineParticle2.startSpeed = isother ? 850f : 1700f;
      m_CoinParticle.startSize = isother ? 50f : 100f;
      StartCoroutine(DelayAnimatorPlay(m_TargetPos, isother));
    }
    public void SetTargetPosition(Vector3 TargetPos) {
      this.m_TargetPos = TargetPos;
    }

    /// <summary>
    /// 設定AMAZING文字圖片
    /// </summary>
    public void SetAmazingTextImage(Sprite SpriteImage) {
      SpriteRenderer AmazingObjSprite = AmazingObj.GetComponent<SpriteRenderer>();
      if (AmazingObjSprite != null) {
        AmazingObjSprite.sprite = SpriteImage;
      }
    }

    /// <summary>
    /// 連環Hits
    /// </summary>
    public void SetHitsText(int HitsCount) {
      // A count of 2 or less shows the two-hit label; 3 or more shows the three-hit label.
      Hits_2Obj.SetActive(HitsCount <= 2);
      Hits_3Obj.SetActive(HitsCount > 2);
    }

    /// <summary>
    /// Timeline for the main player: 1 s wait, a 0.4 s pull-back, 0.5 s, then leave, then 2 s
    /// before despawn, 3.9 s in total. Other players skip the pull-back, which takes it to 3.5 s.
    /// </summary>
    IEnumerator DelayAnimatorPlay(Vector3 TargetPos, bool isother) {
      yield return new WaitForSeconds(1f);
      if (!isother) {
        transform.DOMove(TargetPos, m_PullBackTime).SetEase(Ease.OutCubic);
        transform.DOScale(m_OtherScale, m_PullBackTime).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(m_PullBackTime);
      }
      yield return new WaitForSeconds(0.5f);
      m_Animator.SetBool("IsLeave", true);
      yield return new WaitForSeconds(2f);
      SourceManager.Instance.EffectDespawn(gameObject);
    }
  }
}
