using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace OceanTreasure
{
    /// <summary>
    /// The "+amount" that floats up from a seat's balance when coins come in: it shows the amount at
    /// pos, rises away from the table's edge (down for a seat at the top) and goes back to its
    /// pool. Another player's amount is drawn smaller; a feature kill's larger.
    /// </summary>
    public class AddMoneyText : IPoolObeject
    {
        public float RiseDistance = 60f;
        public float ShowTime = 1f;

        public void init(double money, Vector3 pos, bool isTop, bool isOther, bool isFeature = false)
        {
            Text text = GetComponent<Text>();
            if (text != null)
            {
                text.text = "+" + money.ToString("N0");
                text.color = Color.white;
            }
            transform.position = pos;
            transform.localScale = Vector3.one * (isOther ? 0.7f : isFeature ? 1.3f : 1f);
            transform.DOMove(pos + new Vector3(0f, isTop ? -RiseDistance : RiseDistance, 0f), ShowTime);
            DespawnTimer(ShowTime, true);
        }
    }
}
