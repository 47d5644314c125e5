/*
 * Runs a row of six prize chests: it creates them, opens and closes them, takes player picks and
 * animates the draw sequence. Init must run first, since it creates the root object that GetPrizes
 * later caches from. Clicks only count once IsPrepareDrawFinished is set by the before-draw or
 * next-draw coroutines. They are queued in m_SelectedPrizes and taken in click order by
 * PlayAndSetPrizeSelected. Between draws, the prizes are packed to one point, reordered so the
 * opened one sorts last, then spread back out. The two Is…Finished flags let outside code poll
 * when these timed sequences end.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System.Linq;

namespace TreasureGame
{
    public class TreasurePrizeBoard : MonoBehaviour
    {
        public Action<int> Event_SelectedPrize;

        /// <summary>
        /// Gates OnClickPrize; false from Init until a before-draw or next-draw sequence completes.
        /// </summary>
        [NonSerialized]
        public bool IsPrepareDrawFinished;
        /// <summary>
        /// False only while DoChangeChest runs; StopPlay sets it back to true.
        /// </summary>
        [NonSerialized]
        public bool IsChangePrizesFinished = true;

        public float PrizeWidth = 138.0f;

        private TreasurePrize[] m_Prizes;

        /// <summary>
        /// Clicked prizes waiting for their result, oldest first.
        /// </summary>
        List<TreasurePrize> m_SelectedPrizes = new List<TreasurePrize>();

        [SerializeField]
        GameObject m_Pivot;
        [SerializeField]
        GameObject m_PrizePrefabs;

        private GameObject m_Root;

        void OnDestroy()
        {
            Exit();
        }

        public void Init()
        {
            IsChangePrizesFinished = true;
            IsPrepareDrawFinished = false;
            // Every prize is parented under this root, so GetPrizes and RemovePrizes only see
            // prizes made here.
            m_Root = NGUITools.AddChild(gameObject);
            m_Root.name = "Prizes";
            InitPrizes();
        }

        public void Exit()
        {
            StopAllCoroutines();
            // Needs m_Root, so Exit depends on Init having run.
            GetPrizes();
            for(int i = m_Prizes.Length, j = 0; j < i; j++)
            {
                TreasurePrize _Prize = m_Prizes[j];
                _Prize.Exit();
            }
        }

        public void RemovePrizes()
        {
            for(int i = m_Root.transform.childCount, j = 0; j < i; j++)
            {
                Destroy(m_Root.transform.GetChild(j).gameObject);
            }
        }

        private void GetPrizes()
        {
            // The array is filled once and reused. SwitchCollectedPrizes later re-sorts it, so its
            // order stops matching the hierarchy order.
            if(m_Prizes == null)
            {
                m_Prizes = m_Root.GetComponentsInChildren<TreasurePrize>();
            }
        }

        private void OnClickPrize(TreasurePrize Prize)
        {
            // Clicks during an animation or before a draw is ready are ignored, not queued.
            if(!IsPrepareDrawFinished)
            {
                return;
            }
            m_SelectedPrizes.Add(Prize);
            if(Event_SelectedPrize != null)
            {
                Event_SelectedPrize(Prize.Index);
            }
        }

        #region Open Prizes

        public void OpenPrize(int Index, bool IsAnimation = false)
        {
            GetPrizes();
            var _Prize = Array.Find(m_Prizes, p => p.Index == Index);
            if(IsAnimation)
            {
                _Prize.OpenWithAnimation(0.0f);
            }
            else
            {
                _Prize.Open();
            }
            
        }

        public void OpenPirzes(bool IsAnimation = false, float AnimationIntervals = 0.0f)
        {
            GetPrizes();
            int _Length = m_Prizes.Length;
            // Walks backwards so the last prize opens first. With an interval of 0.1, prize 5
            // waits 0 and prize 0 waits 0.5 seconds.
            for (int i = _Length - 1; i >= 0; i--)
            {
                TreasurePrize _TreasurePrize = m_Prizes[i];                
                if (IsAnimation)
                {
                    _TreasurePrize.OpenWithAnimation(AnimationIntervals * (_Length - i - 1));
                }
                else
                {
                    _TreasurePrize.Open();
                }
            }
        }

        public void ClosePrizes(bool IsAnimation = false, float AnimationIntervals = 0.0f)
        {
            GetPrizes();
            for(int i = m_Prizes.Length, j = 0; j < i; j++)
            {
                TreasurePrize _Prize = m_Prizes[j];
                if(IsAnimation)
                {
                    // Delays grow left to right. With the default interval of 0, all prizes close
                    // together.
                    _Prize.CloseWithAnimation(AnimationIntervals * j);
                }
                else
                {
                    _Prize.Close();
                }
            }
        }

        public void OpenOtherPrizes()
        {
            GetPrizes();
            for (int i = m_Prizes.Length, j = 0; j < i; j++)
            {
                TreasurePrize _Prize = m_Prizes[j];
                // Only prizes that the player neither clicked nor already opened are shown, in the
                // darker style.
                if (!_Prize.IsClicked && !_Prize.IsOpen)
                {
                    _Prize.OpenWithDarker(0f);
                }
            }
        }

        public void CloseNotCollectPrizes(bool IsAnimation = false, float AnimationIntervals = 0.0f)
        {
            GetPrizes();
            for(int i = m_Prizes.Length, j = 0; j < i; j++)
            {
                TreasurePrize _Prize = m_Prizes[j];
                if(_Prize.IsClicked)
                {
                    // Collected prizes stay open and are raised in depth so they draw above the
                    // closing ones. SetAllRestoreDepth undoes this after the next draw.
                    _Prize.AddDepth();
                }
                else
                {
                    if(IsAnimation)
                    {
                        _Prize.CloseWithAnimation(AnimationIntervals * j);
                    }
                    else
                    {
                        _Prize.Close();
                    }
                }
            }
        }

        private void SetAllRestoreDepth()
        {
            GetPrizes();
            foreach(TreasurePrize _Prize in m_Prizes)
            {
                _Prize.RestoreDepth();
            }
        }

        #endregion

        public void StopPlay()
        {
            // Leaves IsPrepareDrawFinished as it was; only the chest-change flag is reset.
            StopAllCoroutines();
            IsChangePrizesFinished = true;            
        }

        public void SetAllPrizeLock()
        {
            GetPrizes();
            for(int i = m_Prizes.Length, j = 0; j < i; j++)
            {
                TreasurePrize _Prize = m_Prizes[j];
                _Prize.IsCanClick = false;
            }
        }

        public void SetOpenPrizesCanSelect()
        {
            GetPrizes();
            for (int i = m_Prizes.Length, j = 0; j < i; j++ )
            {
                TreasurePrize _Prize = m_Prizes[j];
                // A prize can be clicked only if it is neither open nor already picked.
                _Prize.IsCanClick = !(_Prize.IsOpen || _Prize.IsClicked);
            }
        }

        public void ChangeChest(PrizeInfo[] Prizes, BoxSpritesData Style)
        {
            StartCoroutine(DoChangeChest(Prizes, Style));
        } 

        #region Before Draw

        public void PlayBeforeDraw()
        {
            StartCoroutine(DoBeforeDraw());
        }

        /// <summary>
        /// Closes all prizes and waits one second for the animation before clicks are accepted.
        /// </summary>
        IEnumerator DoBeforeDraw()
        {
            IsPrepareDrawFinished = false;
            ClosePrizes(true);
            yield return new WaitForSeconds(1.0f);
            IsPrepareDrawFinished = true;
            SetOpenPrizesCanSelect();
        }

        #endregion

        #region Next Draw

        public void PlayNextBeforeDraw()
        {
            StartCoroutine(DoNextDraw());
        }

        /// <summary>
        /// Closes the uncollected prizes, gathers all prizes to one point, moves the opened prize
        /// to the last slot, then spreads them out again. Each wait uses the time PackUp or PackOut
        /// returns, plus a margin.
        /// </summary>
        IEnumerator DoNextDraw()
        {
            IsPrepareDrawFinished = false;
            float _Delay = 0.0f;
                        
            CloseNotCollectPrizes(true);
            yield return new WaitForSeconds(1.0f);
            _Delay = PackUp() + 0.5f;
            yield return new WaitForSeconds(_Delay);
            SwitchCollectedPrizes();
            _Delay = PackOut() + 0.7f;
            yield return new WaitForSeconds(_Delay);
            SetAllRestoreDepth();
            IsPrepareDrawFinished = true;
            SetOpenPrizesCanSelect();
        }

        #endregion  
        
        public TreasurePrize PlayAndSetPrizeSelected(PrizeInfo Data)
        {
            if(m_SelectedPrizes.Count <= 0)
            {
                Debug.LogError("No Prize!");
                return null;
            }
            // Takes the oldest pending click, so results match picks in the order they were made.
            TreasurePrize _Prize = m_SelectedPrizes[0];
            m_SelectedPrizes.RemoveAt(0);
            _Prize.SetAndShow(Data, null);
            _Prize.StopWait();
            return _Prize;
        }

        #region Drawing Animation

        public float PackUp()
        {
            float _Delay = 0.0f;
            // The target is the position of root child 5, read before the prize array is cached.
            Vector3 _PackPosition = m_Root.transform.GetChild(5).localPosition;
            GetPrizes();
            for (int i = m_Prizes.Length, j = 0; j < i; j++)
            {
                TreasurePrize _Prize = m_Prizes[j];
                float _Duration = 0.2f - (float)j * 0.01f;
                float _Interval = 0.03f * (float)j;
                // The value from the last loop pass is returned. For six prizes, j = 5 gives 0.15
                // + 0.15 = 0.3 seconds.
                _Delay = _Duration + _Interval;
                _Prize.Move(_PackPosition.x, _Duration, _Interval, Ease.Linear);
            }
            TreasureAudio.Instance.PlaySound("Receive", false, 0f, 5f);
            return _Delay;
        }

        public float PackOut()
        {
            float _Delay = 0.0f;
            Vector3 _StartPoint = m_Pivot.transform.localPosition;
            GetPrizes();
            for (int i = m_Prizes.Length, j = 0; j < i; j++)
            {
                TreasurePrize _Prize = m_Prizes[j];
                float _Duration = 0.2f - (float)j * 0.01f;
                // The stagger reverses here, so the rightmost prize leaves first. For six prizes,
                // j = 0 waits 0.05 and j = 5 waits 0.
                float _Interval = 0.01f * (float)(i - 1- j);
                // Puts prizes back on their slots, e.g. j = 5 lands at pivot x + 690 with the
                // default width.
                float _PosX = _StartPoint.x + PrizeWidth * (float)j;
                // The returned value comes from j = 5, which is 0.15 for six prizes. DoNextDraw
                // adds 0.7 on top of it.
                _Delay = _Duration + _Interval;
                _Prize.Move(_PosX, _Duration, _Interval, Ease.Linear);
            }
            TreasureAudio.Instance.PlaySound("Go", false, 0f, 5f);
            return _Delay;
        }

        #endregion

        #region Reset Prizes

        void InitPrizes()
        {
            Vector3 _StartPoint = m_Pivot.transform.localPosition;
            // The row size of six is fixed here. ResetPrizes and SwitchCollectedPrizes also rely
            // on indices 0 to 5.
            for(int i = 0; i < 6; i++)
            {
                GameObject Prize = NGUITools.AddChild(m_Root, m_PrizePrefabs);
                Prize.transform.localPosition = new Vector3(_StartPoint.x + PrizeWidth * i, _StartPoint.y, _StartPoint.z);
                TreasurePrize _Prize = Prize.GetComponent<TreasurePrize>();
                _Prize.Init(i);
                // Routes every prize click through the IsPrepareDrawFinished gate.
                _Prize.Event_Click = OnClickPrize;         
                _Prize.Close();
            }
        }

        public void ResetPrizesWithOpen(PrizeInfo[] Prizes, BoxSpritesData Style)
        {
            Vector3 _StartPoint = m_Pivot.transform.localPosition;
            GetPrizes();
            for(int i = m_Prizes.Length, j = 0; j < i; j++)
            {
                TreasurePrize _Prize = m_Prizes[j];
                PrizeInfo _Data = Prizes == null ? null : Prizes[j];
                // With no data, only the back style is applied. Otherwise data and style are
                // applied together, and a null Style is passed in DoChangeChest.
                if(Prizes == null)
                {
                    _Prize.SetBackStyle(Style);
                }
                else
                {
                    _Prize.SetAndShow(_Data, Style);
                }
            }
        }

        public void ResetPrizes(PrizeInfo[] Prizes)
        {
            GetPrizes();
            int _Length = m_Prizes.Length;
            // Always touches six prizes, so a non-null Prizes array needs at least six entries.
            for (int i = 0; i < 6; i++)
            {
                TreasurePrize _TreasurePrize = m_Prizes[i];
                PrizeInfo _TreasurePrizeData = Prizes == null ? null : Prizes[i];
                _TreasurePrize.Set(_TreasurePrizeData);
            }
        }

        #endregion

        public void SetPrizesCollectStatus()
        {
            GetPrizes();
            foreach(TreasurePrize _Prize in m_Prizes)
            {
                if(_Prize.IsClicked)
                {
                    _Prize.ShowCollect(false);
                }
            }
        }

        private void SwitchPrizesIndex(int AIndex, int BIndex)
        {
            GetPrizes();
            var APrize = Array.Find(m_Prizes, p => p.Index == AIndex);
            var BPrize = Array.Find(m_Prizes, p => p.Index == BIndex);
            if(APrize != null && BPrize != null)
            {
                APrize.Index = BIndex;
                BPrize.Index = AIndex;
            }
            else
            {
                Debug.LogError("[Treasure][Prize Board] Switch Prizes Index : Prize is NULL!");
            }
        }

        /// <summary>
        /// CollectedPrizes At Last
        /// </summary>
        private void SwitchCollectedPrizes()
        {
            GetPrizes();
            int _CollectedPrizesIndex = -1;
            for(int i = 0, j = m_Prizes.Length; i < j; i++)
            {
                TreasurePrize _Prize = m_Prizes[i];
                // Only the first open prize in array order is moved.
                if(_Prize.IsOpen)
                {
                    _CollectedPrizesIndex = _Prize.Index;
                    _Prize.Index = 5;
                    break;
                }
            }
            m_Prizes[5].Index = _CollectedPrizesIndex;
            // The sort places the opened prize at index 5, so PackOut lays it in the rightmost
            // slot.
            Array.Sort(m_Prizes, (a, b) => a.Index.CompareTo(b.Index));
        }

        IEnumerator DoChangeChest(PrizeInfo[] Prizes, BoxSpritesData Style)
        {
            IsChangePrizesFinished = false;
            // Sets the new back style on all prizes, then closes them.
            ResetPrizesWithOpen(null, Style);
            ClosePrizes(true);
            yield return new WaitForSeconds(0.5f);
            ResetPrizesWithOpen(Prizes, null);
            yield return new WaitForSeconds(0.1f);
            // The interval is left at 0, so all prizes open at once. The 0.6 second wait then
            // covers that animation.
            OpenPirzes(true);
            yield return new WaitForSeconds(0.6f);
            IsChangePrizesFinished = true;
        }

    }
}
