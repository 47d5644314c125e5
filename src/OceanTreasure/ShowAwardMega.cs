/*
 * Shows the mega-win award. It counts a ScrollingNumber from its reset value up to the win, plays
 * a result sound, and despawns the root object passed to init when ShowClose is called.
 */
using UnityEngine;
using DG.Tweening;
using App.DataCenter;

namespace OceanTreasure {
  public class ShowAwardMega : ShowAwardModel {

    GameObject m_RootObj;
    public override void init(double _TargetCoin, Vector3 pos, bool isother, GameObject root) {
      m_RootObj = root;
      base.init(_TargetCoin, pos, isother);
      GetComponent<ScrollingNumber>().resetCurrent();
      // The cast to int drops any fractional part of the win.
      GetComponent<ScrollingNumber>().TargetNum = (int)_TargetCoin;
      AudioManager.Instance.PlayOneShot("result_02");
    }

    public void ShowClose() {
      SourceManager.Instance.EffectDespawn(m_RootObj);
    }
  }

}
