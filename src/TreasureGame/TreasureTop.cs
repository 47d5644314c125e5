/*
 * Shows the lobby chest icon and animates changes to it. Set takes TopData, either built from JSON
 * or passed in directly. The first call draws the sprite at once; each later call compares the new
 * data with the stored chest to detect a level change, a level up or a newly opened chest. It then
 * starts DoChangeChest, which plays particles, sounds and a tip board before swapping the sprite.
 * An ERROR status hides the icon and latches m_IsServerClose, after which SetButtonEnable is
 * ignored and a click hides the icon instead of opening the game.
 */
using UnityEngine;
using System.Collections;
using FunctionExtend2D;
using SimpleJSON_ArkFixed;

namespace TreasureGame
{
    public class TreasureTop : MonoBehaviour
    {
        const float m_BOARD_SHOW_TIME = 3.5f;
        /// <summary>
        /// {i} is replaced with Level + 1, so level 0 uses UI_TreatureBox_01_open.
        /// </summary>
        const string c_OPEN = "UI_TreatureBox_0{i}_open";
        const string c_CLOSE = "UI_TreatureBox_0{i}";

        [SerializeField] private AudioManager m_AudioManager;

        [Header("Chest Sprite")]
        [SerializeField] private UISprite m_Sprite;
        [SerializeField] private ParticleSystem m_OpenParticle;
        [SerializeField] private ParticleSystem m_ChangeParticle;

        [Header("Tip")]
        [SerializeField] private GameObject m_TipBoard;
        [SerializeField] private GameObject m_TipTweenBoard;
        [SerializeField] private UILabel m_TipLabel;

        private TopData m_Chest;
        private Collider m_Collider;
        private Coroutine m_Coroutine;

        private TweenAlpha m_FadeTween;
        private TweenPosition m_PosTween;

        /// <summary>
        /// Remembers the requested clickable state so that Set and DoChangeChest enable the
        /// collider again only when it is allowed.
        /// </summary>
        private bool m_IsButtonEnable = true;
        private bool m_IsServerClose = false;
        private bool m_IsLevelChange = false;
        private bool m_IsChestOpen = false;
        /// <summary>
        /// Set on the first Set call when the status is ordered after CAN_DRAW; CallTreasureGame
        /// opens the game only when it is true.
        /// </summary>
        private bool m_IsAutoOpenInLobby = false;
        private bool m_IsLevelUp;

        private void Awake()
        {
            m_IsButtonEnable = true;
            m_IsServerClose = false;
            m_IsAutoOpenInLobby = false;
            m_IsLevelUp = false;
            m_Sprite.enabled = false;
            m_OpenParticle.gameObject.SetActive(false);
            m_ChangeParticle.gameObject.SetActive(false);

            m_Collider = GetComponentInChildren<BoxCollider>();
            m_Collider.enabled = false;

            if (m_TipBoard != null)
            {
                m_TipBoard.SetActive(false);
            }
        }

        public void SetButtonEnable(bool Flag)
        {
            // Once the server has reported ERROR, requests to enable or disable the button are
            // ignored.
            if (m_IsServerClose)
                return;

            m_IsButtonEnable = Flag;
            m_Collider.enabled = Flag;
        }

        public void SetTreasureIconShow(bool Flag)
        {
            m_Sprite.enabled = Flag;
            
            if (Flag == false)
            {
                SetButtonEnable(false);
            }
        }

        public void Set(JSON Data)
        {
            TopData _Data = new TopData(Data);
            Set(_Data);            
        }

        public void Set(TopData Data)
        {
            // ERROR keeps the stored m_Chest but disables the sprite and collider and latches the
            // closed flag.
            if (Data.Status == EGameStatus.ERROR)
            {
                m_Sprite.enabled = false;
                m_Collider.enabled = false;
                m_IsServerClose = true;   
                return;
            }

            //第一次初始化的時候 
            if (m_Chest == null)
            {
                m_Chest = Data;
                string _Close = m_Chest.IsOpen ? c_OPEN : c_CLOSE;
                _Close = _Close.Replace("{i}", (m_Chest.Level + 1).ToString());
                m_Sprite.enabled = true;
                m_Sprite.spriteName = _Close;

                if (m_IsButtonEnable)
                {
                    m_Collider.enabled = true;
                }

                m_IsServerClose = false;

                m_OpenParticle.gameObject.SetActive(m_Chest.IsOpen);

                // This relies on the order of EGameStatus: any state after CAN_DRAW means a game
                // is already in progress.
                m_IsAutoOpenInLobby = Data.Status > EGameStatus.CAN_DRAW;

                return;
            }

            // All flags compare the incoming data with the previous m_Chest, which is overwritten
            // only afterwards; a level drop sets m_IsLevelChange without m_IsLevelUp.
            m_IsLevelUp = false; 
            if (Data.Level != m_Chest.Level)
            {
                m_IsLevelChange = true;

                if (Data.Level > m_Chest.Level)
                {
                    m_IsLevelUp = true;
                }
            }
            else
            {
                m_IsLevelChange = false;
            }

            // m_IsChestOpen is true only on a change from closed to open, not when the chest was
            // already open.
            if (Data.IsOpen)
            {
                if (!m_Chest.IsOpen)
                {
                    m_IsChestOpen = true;
                }
                else
                {
                    m_IsChestOpen = false;
                }
            }
            else
            {
                m_IsChestOpen = false;
            }

            m_Chest = Data;
            m_Coroutine = StartCoroutine(DoChangeChest());
        }

        private IEnumerator DoChangeChest()
        {
            float _WaitTipClose = 0;
            // The target sprite name is fixed from m_Chest before any wait, so it reflects the
            // data from the Set call that started this coroutine.
            string _Name = m_Chest.IsOpen ? c_OPEN : c_CLOSE;
            _Name = _Name.Replace("{i}", (m_Chest.Level + 1).ToString());

            yield return new WaitForEndOfFrame();

            if (m_IsLevelChange)
            {
                m_ChangeParticle.gameObject.SetActive(true);
                m_ChangeParticle.Play();

                // Waits half the particle duration plus its start delay; e.g. a duration of 2 and
                // a delay of 0.5 give 1.5 s, which leaves 3.5 - 1.5 = 2 s for the level-up tip.
                float _WaitTime = m_ChangeParticle.duration * 0.5f + m_ChangeParticle.startDelay;

                // The level-up tip appears only when the chest is not opening in the same update,
                // so the open tip takes its place.
                if (m_IsLevelUp && !m_IsChestOpen)
                {
                    ShowTipBoard(0);
                    _WaitTipClose = m_BOARD_SHOW_TIME - _WaitTime;
                }

                m_AudioManager.PlaySound(2);

                yield return new WaitForSeconds(_WaitTime);
                
            }

            if (m_IsChestOpen)
            {
                m_AudioManager.PlaySound(0);
                ShowTipBoard(1);
                // 0.7 s before the second sound plus this 2.8 s wait keeps the open tip visible
                // for 3.5 s, the same as m_BOARD_SHOW_TIME.
                _WaitTipClose = 2.8f;

                yield return new WaitForSeconds(0.7f);
                m_AudioManager.PlaySound(1);
            }

            // The collider comes back only if SetButtonEnable has not turned the button off.
            if (m_IsButtonEnable)
            {
                m_Collider.enabled = true;                
            }

            m_Sprite.enabled = true;
            m_Sprite.spriteName = _Name;
            m_OpenParticle.gameObject.SetActive(m_Chest.IsOpen);

            // The tip fades from 1 to 0 while moving up by 10, and OnFinishedHideBoard then
            // deactivates the board.
            if (_WaitTipClose > 0)
            {
                yield return new WaitForSeconds(_WaitTipClose);
                FadeBoard(m_TipTweenBoard, 1.0f, 0f, 10.0f, new EventDelegate(OnFinishedHideBoard));
            }
        }

        public void PlayClickAudio()
        {
            if (MainGameAudioManager.Instance != null)
            {
                MainGameAudioManager.Instance.PlayDoUISound(true);
            }
        }

        public void CallTreasureGame()
        {
            if (m_IsAutoOpenInLobby == false)
                return;

            OnCallTreasureGame();
        }

        /// <summary>
        /// 首頁入口按下
        /// </summary>
        public void OnCallTreasureGame()
        {
            // After an ERROR status, a click hides the icon instead of opening the game.
            if (m_IsServerClose)
            {
                m_Sprite.enabled = false;
                m_Collider.enabled = false;
                return;
            }

            Caller _Caller = gameObject.GetComponentInChildren<Caller>();
            _Caller.ShowTarget();
        }

        private void ShowTipBoard(int Status)
        {
            if (m_TipBoard == null)
                return;

            // Status 0 picks text 720 (level up) and status 1 picks text 721 (opened); {i} is
            // filled with the coupon's maximum key count.
            int _TextId = 720 + Status;
            m_TipBoard.SetActive(true);
            
            string _Text = MultLang.GetText(MultLangSet._Lobby, _TextId);
            _Text = _Text.Replace("{i}", GameData.Instance.CouponMaxKeys.ToString());
            m_TipLabel.text = _Text; 
            // The board starts 20 units up and slides down to 0 while fading in from 0.2 to 1.
            m_TipTweenBoard.transform.localPosition = new Vector3(0, 20, 0);

            FadeBoard(m_TipTweenBoard, 0.2f, 1.0f, -20.0f, null);
        }

        private void OnFinishedHideBoard()
        {
            m_TipBoard.SetActive(false);
        }

        private void FadeBoard(GameObject Target, float StartAlpha, float EndAlpha, float MoveY, EventDelegate FinishedEvent)
        {
            m_FadeTween = null;
            // from and to are set explicitly after Begin so the fade starts at StartAlpha; the
            // finished handler is added as one-shot, so it fires once.
            m_FadeTween = TweenAlpha.Begin(Target, 0.5f, EndAlpha);
            m_FadeTween.from = StartAlpha;
            m_FadeTween.to = EndAlpha;
            
            if (FinishedEvent != null)
            {
                EventDelegate.Add(m_FadeTween.onFinished, FinishedEvent, true);
            }
                

            m_FadeTween.PlayForward();

            // The move starts from the current local position, so callers place the board before
            // fading it.
            var _StartPos = Target.transform.localPosition;
            var _EndPos = _StartPos + new Vector3(0, MoveY);

            m_PosTween = null;
            m_PosTween = TweenPosition.Begin(Target, 0.5f, _EndPos);
            m_PosTween.from = _StartPos;
            m_PosTween.to = _EndPos;
            m_PosTween.PlayForward();
        }
    }
}
