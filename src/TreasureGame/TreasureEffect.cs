/*
 * Spawns coin or gem icon prefabs under this object and flies them to targets stored by Set,
 * returning the flight time so callers can wait. The path is taken from child 0 for coins or child
 * 1 for gems.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace TreasureGame
{
    public class TreasureEffect : MonoBehaviour
    {
        /// <summary>
        /// Selects which iTweenPath component on the child is used, so it must hold a valid index
        /// before any fly call.
        /// </summary>
        [NonSerialized]
        public int PrizeIndex = -1;
        [SerializeField]
        private GameObject CoinFlyPrefabs;
        [SerializeField]
        private GameObject GemFlyPrefabs;

        private Vector3 m_CoinEnd;
        private Vector3 m_GemEnd;

        public void Set(Vector3 CoinEnd, Vector3 GemEnd)
        {
            m_CoinEnd = CoinEnd;
            m_GemEnd = GemEnd;
        }

        public float PlayCoinFly(Vector3 Start)
        {
            GameObject _Obj = NGUITools.AddChild(gameObject, CoinFlyPrefabs);
            return PlayIconFly(0, _Obj, Start, m_CoinEnd);
        }

        public float PlayGemFly(Vector3 Start)
        {
            GameObject _Obj = NGUITools.AddChild(gameObject, GemFlyPrefabs);
            return PlayIconFly(1, _Obj, Start, m_GemEnd);
        }

        float PlayIconFly(int Type, GameObject Obj, Vector3 StartPoint, Vector3 EndPoint)
        {
            // Computed but not read by the rest of this method.
            float _Distance = Mathf.Abs(EndPoint.x - StartPoint.x);
            IconFlyer _Flyer = Obj.GetComponent<IconFlyer>();
            if(_Flyer != null)
            {
                iTweenPath[] _PathGroup = transform.GetChild(Type).GetComponents<iTweenPath>();
                // The end point is added only while the path has fewer than three nodes, so the
                // first end point stays in the shared path for later calls.
                if(_PathGroup[PrizeIndex].nodes.Count < 3)
                {
                    _PathGroup[PrizeIndex].nodes.Add(EndPoint);
                }
                _Flyer.WaysAry.Add(_PathGroup[PrizeIndex].nodes.ToArray());
                _Flyer.Play(StartPoint, EndPoint);
                // Total time is the flight of one icon plus the stagger between icons, e.g. 0.5 +
                // 0.1 * 10 = 1.5 seconds.
                return _Flyer.OneFlyTime + _Flyer.SpacingTime * _Flyer.IconAmount;
            }
            return 0.0f;
        }

    }
}
