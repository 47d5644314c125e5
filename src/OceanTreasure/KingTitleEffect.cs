/*
 * Plays a title banner animation each time the pooled object is enabled, then despawns it. Play
 * first makes every child image opaque. It then sets the start states: the background and king
 * image are transparent, the rate and event images sit at x = +m_Range, the name sits at -m_Range,
 * and the king image is raised by 100 units. Next it slides the pieces to x = 0 in a short stagger
 * while fading in, drops the king image back to its original y, and pulses the name. It holds for
 * two seconds, fades every image out over two seconds and despawns.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace OceanTreasure
{
    public class KingTitleEffect : IPoolObeject
    {
        [SerializeField] private Image m_Event;

        [SerializeField] private Image m_Rate;

        [SerializeField] private Image m_OceanKingName;

        [SerializeField] private Image m_BackGround;

        [SerializeField] private Image m_OceanKing;

        [SerializeField] private float m_MoveTime = 1.0f;

        [SerializeField] private float m_StayTime = 1.0f;

        [SerializeField] private float m_Range = 300.0f;

        private IEnumerator Play()
        {
            // Alpha is restored first because the previous run ended by fading every image to 0.
            foreach (var _Image in GetComponentsInChildren<Image>())
            {
                var _C = _Image.color;
                _C.a = 1;
                _Image.color = _C;
            }

            var _Color = m_BackGround.color;
            _Color.a = 0;
            m_BackGround.color = _Color;

            var _Pos = m_Rate.rectTransform.localPosition;
            _Pos.x = m_Range;
            m_Rate.rectTransform.localPosition = _Pos;

            _Pos = m_OceanKingName.rectTransform.localPosition;
            _Pos.x = -m_Range;
            m_OceanKingName.rectTransform.localPosition = _Pos;

            _Pos = m_Event.rectTransform.localPosition;
            _Pos.x = m_Range;
            m_Event.rectTransform.localPosition = _Pos;

            _Color = m_OceanKing.color;
            _Color.a = 0;
            m_OceanKing.color = _Color;
            _Pos = m_OceanKing.rectTransform.localPosition;
            // The resting y is saved before the image is raised, so the drop tween returns it to
            // its layout position.
            var _Target = _Pos.y;
            _Pos.y += 100f;
            m_OceanKing.rectTransform.localPosition = _Pos;

            m_BackGround.DOFade(1, 2.0f);
            m_Rate.rectTransform.DOLocalMoveX(0f, m_MoveTime);
            yield return new WaitForSeconds(0.02f);
            m_OceanKingName.rectTransform.DOLocalMoveX(0f, m_MoveTime);
            yield return new WaitForSeconds(0.02f);
            m_Event.rectTransform.DOLocalMoveX(0f, m_MoveTime);

            m_OceanKing.DOFade(1, 1.5f);
            yield return m_OceanKing.rectTransform.DOLocalMoveY(_Target, m_MoveTime).WaitForCompletion();

            // Four yoyo loops grow the name to 1.6 and back twice, ending at its starting scale.
            m_OceanKingName.rectTransform.DOScale(new Vector3(1.6f, 1.6f, 1), 0.3f).SetLoops(4, LoopType.Yoyo);

            yield return new WaitForSeconds(2.0f);

            var _Images = GetComponentsInChildren<Image>();
            for (var i = 0; i < _Images.Length; ++i)
            {
                _Images[i].DOFade(0, 2.0f);
            }

            yield return new WaitForSeconds(2.0f);

            Despawn(false);
        }

        /// <summary>
        /// Starts on every enable, so each reuse from the pool replays the whole sequence.
        /// </summary>
        private void OnEnable()
        {
            StartCoroutine(Play());
        }
    }
}
