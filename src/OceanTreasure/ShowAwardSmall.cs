/*
 * Shows a small-win label, then counts the win up in one to three tweened steps, depending on how
 * the odds compare with the two thresholds in DOUBLE_FISH_RANGE. Each step pulses the text scale
 * and plays a coin sound. CheckJump picks the next target and DelayChange starts the next step,
 * until the last one hands off to DelayScale and DelayClose. The pooled object is then despawned.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using App.DataCenter;
using ValriZo;

namespace OceanTreasure {
  public class ShowAwardSmall : MonoBehaviour {
    [SerializeField]
    Text m_text;
    [SerializeField]
    Image m_WordImg;
    [SerializeField]
    Image m_WordImgLight;
    [SerializeField]
    GameObject[] m_HitObjs;
    [SerializeField]
    GameObject m_CountEffectJump;

    ScrollingNumber m_ScrollNum;

    int JumpMoneyCount = 0;
    int CurrentCount = 0;

    /// <summary>
    /// Full win that the final counting step ends on.
    /// </summary>
    double TotleCoint = 0;
    double JumpMoney = 0;
    double CurrentMoney = 0;
    /// <summary>
    /// Text scale carried across steps. Each step adds 0.1, then 0.3 on completion, then removes
    /// 0.2, so it grows by 0.2 per step: 0.9, 1.2 and 1.0 after the first step.
    /// </summary>
    float DoubleCountScale = 0;

    public Animator TextAni;
    double bet = 0;
    private void Awake() {
    }

    public void init(double _TargetCoin, Vector3 pos, bool isother, Sprite _WordSprite) {
      // A null sprite returns before any counters are reset or a close is scheduled.
      if (_WordSprite == null) {
        return;
      }
      for (int i = 0; i < m_HitObjs.Length; i++) {
        m_HitObjs[i].SetActive(false);
      }

      transform.position = pos;
      m_WordImg.sprite = m_WordImgLight.sprite = _WordSprite;

      // With this all-# custom format, zero renders as an empty string.
      m_text.text = _TargetCoin.ToString("##,###");

      // Only a non-zero win schedules the 4 s close here. The count-up path schedules its own
      // close when it ends.
      if (_TargetCoin != 0) {
        StartCoroutine(DelayClose(4f));
      }
      AudioManager.Instance.PlayOneShot("result_01");

      CurrentCount = 0;
      CurrentMoney = 0;
      JumpMoneyCount = 0;
      DoubleCountScale = 0.8f;
      m_text.transform.localScale = Vector3.one;
    }

    public void ScrollingCoin(double _TargetCoin, int odds, int count) {
      // Hit markers begin at count 2, so count 2 activates m_HitObjs[0].
      if (count > 1) {
        m_HitObjs[count - 2].SetActive(true);
      }
      TotleCoint = _TargetCoin;
      // bet is the win per unit of odds, and each intermediate step is bet times a threshold. For
      // example, with thresholds 10 and 30, a win of 5000 at odds 50 gives bet 100 and steps 1000,
      // 3000 and 5000.
      bet = _TargetCoin / odds;
      JumpMoney = bet * ValriZo.Global.Instance.DOUBLE_FISH_RANGE[0];

      if (odds > ValriZo.Global.Instance.DOUBLE_FISH_RANGE[1]) {
        JumpMoneyCount = 2;
      } else if (odds > ValriZo.Global.Instance.DOUBLE_FISH_RANGE[0]) {
        JumpMoneyCount = 1;
      } else {
        // Odds at or below the first threshold count straight to the full win in one step;
        // JumpMoneyCount stays at the 0 set by init.
        JumpMoney = TotleCoint;
      }
      ChangeCoin();
    }

    void ChangeCoin() {
      CurrentCount++;
      DoubleCountScale += 0.1f;
      DOTween.To(() => CurrentMoney, x => CurrentMoney = x, JumpMoney, 0.65f).OnUpdate(UpdateCoin).OnComplete(CheckJump).SetEase(Ease.InCubic);
      m_text.transform.DOScale(DoubleCountScale, 0.65f).SetEase(Ease.Linear);
    }

    void UpdateCoin() {
      m_text.text = CurrentMoney.ToString("##,###");
      if (AudioManager.Instance != null) {
        AudioManager.Instance.PlayOneShot("coinin");
      }
    }

    void CheckJump() {
      StartCoroutine(ShowCountEffect());
      if (AudioManager.Instance != null) {
        AudioManager.Instance.PlayOneShot("coinin");
      }
      DoubleCountScale += 0.3f;
      m_text.transform.DOScale(DoubleCountScale, 0.15f).SetEase(Ease.OutCubic);
      m_text.text = CurrentMoney.ToString("##,###");
      // CurrentCount has already been raised by ChangeCoin. Below JumpMoneyCount the next target
      // is the second threshold, at JumpMoneyCount it is the full win, and past it counting ends.
      // With JumpMoneyCount 1 the targets are bet times the first threshold, then the full win.
      if (CurrentCount < JumpMoneyCount) {
        JumpMoney = bet * ValriZo.Global.Instance.DOUBLE_FISH_RANGE[1];
      } else if (CurrentCount == JumpMoneyCount) {
        JumpMoney = TotleCoint;
      } else {
        StartCoroutine(DelayScale());
        return;
      }
      StartCoroutine(DelayChange());
    }

    IEnumerator DelayChange() {
      yield return new WaitForSeconds(0.15f);
      DoubleCountScale -= 0.2f;
      m_text.transform.DOScale(DoubleCountScale, 0.08f).SetEase(Ease.InBack);
      // The pause after the first step is shorter, 0.5 s against 0.85 s for later steps.
      if (CurrentCount == 1) {
        yield return new WaitForSeconds(0.5f);
      } else {
        yield return new WaitForSeconds(0.85f);
      }
      ChangeCoin();
    }

    IEnumerator DelayScale() {
      yield return new WaitForSeconds(0.15f);
      DoubleCountScale -= 0.2f;
      m_text.transform.DOScale(DoubleCountScale, 0.08f).SetEase(Ease.InBack);
      StartCoroutine(DelayClose(1.5f));
    }

    /// <summary>
    /// The close trigger fires first, and the object is despawned 0.5 s later so the close
    /// animation can play.
    /// </summary>
    IEnumerator DelayClose(float _time) {
      yield return new WaitForSeconds(_time);
      if (TextAni != null) {
        TextAni.SetTrigger("isClose");
      }
      yield return new WaitForSeconds(0.5f);
      SourceManager.Instance.EffectDespawn(gameObject);
    }

    IEnumerator ShowCountEffect() {
      m_CountEffectJump.SetActive(true);
      yield return new WaitForSeconds(1);
      m_CountEffectJump.SetActive(false);
    }
  }
}
