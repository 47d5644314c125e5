using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace OceanTreasure
{
    /// <summary>
    /// The coins that burst out of a win and fly to the winner's balance: DropCoins spawns coin
    /// effects (one per CoinValue of the win, at most the given count) around pos after delay
    /// seconds, and each flies to the seat's money position and goes back to the effect pool. It only
    /// shows the win; the balance is paid by the systems that received it.
    /// </summary>
    public class DropItemManager : MonoBehaviour
    {
        public static DropItemManager Instance;

        public string CoinEffectName = "Coin";
        public double CoinValue = 1000;
        public float SpreadRadius = 60f;
        public float FlyTime = 0.8f;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        public void DropCoins(int maxCoins, double win, int winType, int seat, Vector3 pos = default(Vector3), int odds = -1, int fishType = -1, int gem = 0, float delay = 0f)
        {
            if (win <= 0 || maxCoins <= 0)
                return;
            int count = Mathf.Clamp((int)(win / CoinValue), 1, maxCoins);
            StartCoroutine(Drop(count, seat, pos, delay));
        }

        private IEnumerator Drop(int count, int seat, Vector3 pos, float delay)
        {
            if (delay > 0f)
                yield return new WaitForSeconds(delay);

            Vector3 target = pos;
            if (PlayerUIManager.Instance.GetPlayerUICtrl(seat) != null)
                target = PlayerUIManager.Instance.GetPlayerUICtrl(seat).GetMoneyBackPos();

            for (int i = 0; i < count; ++i)
            {
                Vector2 spread = Random.insideUnitCircle * SpreadRadius;
                Vector3 from = pos + new Vector3(spread.x, spread.y, 0f);
                SourceManager.Instance.SpawnEffect(CoinEffectName, from, Quaternion.identity, (GameObject coin) =>
                {
                    coin.transform.DOMove(target, FlyTime).SetEase(Ease.InQuad).OnComplete(() => SourceManager.Instance.EffectDespawn(coin));
                });
            }
        }
    }
}
