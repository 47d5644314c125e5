using DG.Tweening;
using UnityEngine;

namespace OceanTreasure
{
    /// <summary>
    /// The whirl that carries the fish of a multi-hit to the player's side: Init places it at the
    /// seat's pull-back point; each appended fish spins and shrinks into it over Duration seconds,
    /// starting from its own angle, and its win then jumps up at the whirl (the seat's pull-back point 3).
    /// </summary>
    public class TornadoByDoTween : MonoBehaviour
    {
        public float Duration = 1f;

        private int m_Seat;

        public int Seat { get { return m_Seat; } }

        public void Init(Vector3 worldPos, int seat)
        {
            m_Seat = seat;
            transform.position = worldPos;
        }

        public void AppendTweenObject(MultiHItFishArgs args, int angle)
        {
            if (args == null)
                return;
            for (int i = 0; i < args.fishObj.Count; ++i)
            {
                GameObject fish = args.fishObj[i];
                if (fish == null)
                    continue;
                Transform t = fish.transform;
                t.DOMove(transform.position, Duration).SetEase(Ease.InCubic);
                t.DORotate(new Vector3(0f, 0f, angle * 360f), Duration).SetEase(Ease.InCubic);
                int index = i;
                t.DOScale(Vector3.zero, Duration).SetEase(Ease.InCubic).OnComplete(() =>
                    ShowAwardsManager.Instance.ShowJumpMoney(args.Wins[index], args.Odds[index], index, m_Seat, args.StayTimeList[index], 3));
            }
        }
    }
}
