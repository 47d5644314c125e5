/*
 * Drives one seat's panel: money and gem labels with a pop tween, the bet label and bet buttons,
 * timed tips, auto-shoot icons, the bust and revive countdown, the special weapon button and a
 * PlayerProfileUI card for other players. InitPlayerUI stores the seat and the PlayerUIManager,
 * and must run before SetPlayerDate, SetPlayerVIPLv or a bet change, which use that manager. Money
 * and gem updates are mirrored into the profile card so both show the same totals. Start
 * subscribes to the player system's init event, which hooks right-click bet raising only for the
 * main player's seat, and OnDestroy removes those subscriptions.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ValriZo;
using System.Collections;
using System.Collections.Generic;
using System;

namespace OceanTreasure
{
    public class PlayerUICtrl : MonoBehaviour
    {
        Coroutine m_PlayerInfoCoroutine;
        private PlayerUIManager m_PlayerUIManager;
        private int m_SeatID;
        [SerializeField] BlockingPanel m_BlockingPanel;

        #region// Money & Coin
        [Header("Money & Coin")]
        [SerializeField]
        private Text m_MoneyText;

        [SerializeField]
        private Text m_DiamondText;

        [SerializeField]
        private GameObject m_JumpMoneyPrefab;

        /// <summary>
        /// Last value passed to UpdateMoneyText, clamped at zero; GetUiMoney returns it.
        /// </summary>
        private double m_UIMoney = 0;
        private int m_UIGem = 0;
        /// <summary>
        /// Recorded in Start before any pop tween, and used as the rest scale for both the money
        /// and the diamond label.
        /// </summary>
        private Vector3 OriginalMoneyTextScale;
        #endregion

        /// <summary>
        /// Passed on to AddMoneyText.init with each jump-money effect.
        /// </summary>
        [SerializeField]
        private bool IsTop;

        #region// Normal User Info
        [SerializeField]
        [Header("Normal User Info")]
        private Text m_Bet;

        [SerializeField]
        private Text m_PlayerName;

        [SerializeField]
        private Image m_Picture;

        [SerializeField]
        private Image m_VIP;

        [SerializeField]
        private Image m_Country;

        [SerializeField]
        private GameObject m_Blocker;

        /// <summary>
        /// Card this seat opens for other players; its close event is handled by OnProfileClose.
        /// </summary>
        [SerializeField]
        PlayerProfileUI m_ProfileBoard;
        #endregion


        #region// Tip

        [Header("Tip")]
        [SerializeField]
        private GameObject m_WaitingHint;
        [SerializeField]
        private GameObject m_main;
        [SerializeField]
        private GameObject m_PlayTip;
        [SerializeField]
        private GameObject m_AutoShootOn;    //自動發射啟動時，顯示此圖片於開炮鈕上
        [SerializeField]
        private GameObject m_AutoShootOff;  //自動發射關閉時，顯示此圖片於開炮鈕上
        [SerializeField]
        private Image m_BlockerBG;

        #endregion
        [Header("Anchor Objects")]
        [SerializeField]
        private Transform m_JumpPos;
        public GameObject SpecialDeclaredAnchor;
        public GameObject OtherHitsPos;
        public GameObject MoneyBackPos;

        private Coroutine m_AddBetCoroutine;
        private Coroutine m_MinusBetCoroutine;
        private Coroutine m_BetEnlargeEffectCoroutine;
        private Coroutine m_LockEnlargeEffectCoroutine;

        #region// Bet Button
        [Header("Bet Button")]
        [SerializeField]
        private GameObject m_BetBtnAdd;

        [SerializeField]
        private GameObject m_BetBtnMinus;

        [SerializeField]
        private GameObject m_BtnSpecialWeaponShoot;

        [SerializeField]
        private Text m_ShootBtnText;
        #endregion


        bool m_TipOpen = false;
        /// <summary>
        /// Seconds left before the tip closes, counted down in Update while m_TipOpen is set.
        /// </summary>
        float m_TipTime = 0;
        int m_BetValue;
        /// <summary>
        /// While true the auto-shoot icons stay hidden whatever the auto-shoot state.
        /// </summary>
        bool IsTempHideAutoBtn;


        public void Start()
        {
            // Captured before the first UpdateMoneyText or UpdateDiamonText call, since their pop
            // tweens scale back to this value.
            OriginalMoneyTextScale = m_MoneyText.transform.localScale;
            UpdateMoneyText(0);
            UpdateDiamonText(0);
            IsLockChangeBet = false;
            // Every seat starts empty: waiting hint on, main panel and blocker off, profile card
            // hidden.
            PlayerInOut(false);

            // Event
            GameClient.Instance.getPlayerSystem().OnInitPlayerAction += OnInitPlayerSetting;
            m_ProfileBoard.Event_CloseProfile += OnProfileClose;

            if (m_AutoShootOn != null)
            {
                m_AutoShootOn.SetActive(false);
                m_AutoShootOff.SetActive(false);
            }
        }


        public void InitWaitingImg(Sprite Img)
        {
            m_WaitingHint.GetComponent<Image>().sprite = Img;
        }



        public void JumpMoney(double Money, bool IsOther)
        {
            // The effect is spawned under m_JumpPos and initialised only while m_main is active in
            // the hierarchy, that is while the seat shows a player.
            SourceManager.Instance.SpawnEffect("AddMoneyText", Vector3.zero, transform.rotation, delegate (GameObject obj)
            {
                GameObject item = obj;
                if (m_main.activeInHierarchy)
                {
                    item.GetComponent<AddMoneyText>().init(Money, m_JumpPos.position, IsTop, IsOther);
                }
            }, m_JumpPos);
        }




        /// <summary>
        /// With isScale the label jumps to 1.5x and tweens back over 0.2 s. A negative amount
        /// stores 0 while the label still formats the raw value. "##,###" prints nothing for zero,
        /// hence the explicit "0", and rounds away decimals, e.g. 1234567.6 shows as 1,234,568
        /// under comma grouping.
        /// </summary>
        public void UpdateMoneyText(double Money, bool isScale = false)
        {
            if (isScale)
            {
                m_MoneyText.transform.localScale = Vector3.one * 1.5f;
                m_MoneyText.transform.DOScale(OriginalMoneyTextScale, 0.2f);
            }


            if (Money < 0)
            {
                m_UIMoney = 0;
            }
            else
            {
                m_UIMoney = Money;
            }

            if (Money != 0)
            {
                m_MoneyText.text = Money.ToString("##,###");
            }
            else
            {
                m_MoneyText.text = "0";
            }


            if (m_ProfileBoard != null)
            { m_ProfileBoard.SetUIMoney(m_UIMoney); }
        }



        /// <summary>
        /// Same rules as UpdateMoneyText for gems; the pop tween settles at the money label's
        /// recorded scale.
        /// </summary>
        public void UpdateDiamonText(int DiamonNum, bool isScale = false)
        {
            if (isScale)
            {
                m_DiamondText.transform.localScale = Vector3.one * 1.5f;
                m_DiamondText.transform.DOScale(OriginalMoneyTextScale, 0.2f);
            }


            if (DiamonNum < 0)
            {
                m_UIGem = 0;
            }
            else
            {
                m_UIGem = DiamonNum;
            }

            if (DiamonNum != 0)
            {
                m_DiamondText.text = DiamonNum.ToString("##,###");
            }
            else
            {
                m_DiamondText.text = "0";
            }

            if (m_ProfileBoard != null)
            { m_ProfileBoard.SetUIGem(m_UIGem); }
        }




        public double GetUiMoney()
        {
            return m_UIMoney;
        }




        public int GetUiGem()
        {
            return m_UIGem;
        }


        /// <summary>
        /// Falls back to the money label's position when no MoneyBackPos anchor is set.
        /// </summary>
        public Vector3 GetMoneyBackPos()
        {
            if (MoneyBackPos != null)
            {
                return MoneyBackPos.transform.position;
            }
            else
            {
                return this.m_MoneyText.transform.position;
            }
        }




        /// <summary>
        /// Each call resets the remaining time to ShowTime and swaps the sprite, so a new tip
        /// replaces and extends one already showing.
        /// </summary>
        public void UseTip(Sprite _Sprite, float ShowTime)
        {
            if (!m_TipOpen)
            {
                m_PlayTip.SetActive(true);
                m_TipOpen = true;
            }

            m_TipTime = ShowTime;
            m_PlayTip.GetComponent<Image>().sprite = _Sprite;
        }



        /// <summary>
        /// The tip closes on the first frame where the remaining time reaches zero or below.
        /// </summary>
        void Update()
        {
            if (m_TipOpen)
            {
                m_TipTime -= Time.deltaTime;

                if (m_TipTime <= 0)
                {
                    TipClose();
                }
            }
        }

        /// <summary>
        ///  隱藏時，自動發射不用用戶點選開炮鈕即可自動發射
        /// </summary>
        /// <param name="b">暫時是否隱藏</param>
        /// <param name="isAutoShoot">開啟狀態</param>
        public void SetHideAuto(bool b, bool isAutoShoot = false)
        {
            IsTempHideAutoBtn = b;
            if (IsTempHideAutoBtn)
            {
                HideAutoShootImage();
            }
            else
            {
                ActiveAutoShootImage(isAutoShoot);
            }
        }

        public bool GetHideAuto()
        {
            return IsTempHideAutoBtn;
        }

        public void TipClose()
        {
            m_TipOpen = false;
            m_PlayTip.SetActive(false);
        }



        /// <summary>
        /// Only logs when the manager is missing; methods using m_PlayerUIManager then fail later.
        /// </summary>
        public void InitPlayerUI(int _SeatID, int _MySeat)
        {
            m_PlayerUIManager = PlayerUIManager.Instance;

            if (m_PlayerUIManager == null)
            {
                Debug.LogError("PlayerUIManager.Instance = null");
            }


            m_SeatID = _SeatID;
            InitBetBtnsAndBase(_MySeat);
        }

        public void SetPlayerDate(Player player)
        {
            this.m_PlayerName.text = player.name;
            this.m_Country.sprite = LanguageManager.Instance.GetFlagStrite(player.country);
            this.m_VIP.sprite = m_PlayerUIManager.GetVIPSprite(player.vip_lv);
        }


        /// <summary>
        /// Writes the new VIP level into the game system's player for that seat as well as
        /// redrawing the icon.
        /// </summary>
        public void SetPlayerVIPLv(int seat, int viplv)
        {
            GameClient.Instance.getGameSystem().getPlayer(seat).vip_lv = viplv;
            this.m_VIP.sprite = m_PlayerUIManager.GetVIPSprite(viplv);
        }




        /// <summary>
        /// For the local player's seat the bet buttons are shown and the blocker uses sprite 0 with
        /// raycasts off, so clicks pass through; other seats use sprite 1, so m_BlockerSprite needs
        /// at least two entries.
        /// </summary>
        private void InitBetBtnsAndBase(int iPlayerSeatID)
        {
            if (iPlayerSeatID == m_SeatID)
            {
                if (m_BetBtnAdd)
                {
                    m_BetBtnAdd.SetActive(true);
                }
                if (m_BetBtnMinus)
                {
                    m_BetBtnMinus.SetActive(true);
                }

                m_BlockerBG.sprite = PlayerUIManager.Instance.m_BlockerSprite[0];
                m_BlockerBG.raycastTarget = false;
            }
            else
            {
                m_BlockerBG.sprite = PlayerUIManager.Instance.m_BlockerSprite[1];
            }
        }






        /// <summary>
        /// Ignored while IsLockChangeBet is set; otherwise changes the bet and pops the bet label.
        /// </summary>
        public void OnBtnClickAddBet()
        {
            if (IsLockChangeBet)
            {
                return;
            }

            OnChangeBet(true);
            BetEnlargeEffect();
        }

        public void OnBtnClickMinusBet(bool coinNotEnough = false)
        {
            if (IsLockChangeBet)
            {
                return;
            }

            OnChangeBet(false, coinNotEnough);
            BetEnlargeEffect();
        }

        /// <summary>
        /// GetNextBetValue returns an index into the game's BetList; the label is updated through
        /// PlayerUIManager before sendUpdateBetRequest, so the UI changes without waiting for a
        /// reply. The request is sent even when no main player is found.
        /// </summary>
        private void OnChangeBet(bool bAdd, bool coinNotEnough = false)
        {
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PlayOneShot("bet_switch");
            }

            Player player = GameClient.Instance.getGameSystem().getMainPlayer();

            int nextBetIndex = GameClient.Instance.getGameSystem().GetNextBetValue(bAdd);

            if (player != null)
            {
                WeaponManager.Instance.GunShootAnim();
                m_PlayerUIManager.UpdateUIBet(player.seat, (GameClient.Instance.getGameSystem().GameInfo().BetList[nextBetIndex]));
            }
            else
            {
                Debug.LogError("PlayerUICtrl: player = null");
            }

            // -1 for lowering, 1 for raising; only used to pick the sound below.
            int BetAdd = -1;


            if (bAdd)
            {
                BetAdd = 1;
            }

            GameClient.Instance.getPlayerSystem().sendUpdateBetRequest(nextBetIndex);

            if (player != null && AudioManager.Instance != null)
            {
                // Uses bet_value as it is at this point: at 200000 while raising or 200 while
                // lowering the max-bet clip plays, otherwise the normal switch clip.
                if ((player.bet_value == 200000 && BetAdd == 1)
                 || (player.bet_value == 200 && BetAdd == -1))
                {
                    AudioManager.Instance.PlayOneShot("02_maxbet");
                }
                else
                {
                    AudioManager.Instance.PlayOneShot("02_betswitch");
                }
            }
        }

        /// <summary>
        /// Values of 1000 and up are shown in thousands, e.g. 2000 becomes "2K"; smaller bets print
        /// as they are.
        /// </summary>
        public void SetBet(int iBet)
        {
            m_BetValue = iBet;

            if (iBet >= 1000)
            {
                m_Bet.text = (iBet * 0.001) + "K";
            }
            else
            {
                m_Bet.text = iBet.ToString();
            }

        }

        /// <summary>
        ///  押注放大與縮小效果
        /// </summary>
        public void BetEnlargeEffect()
        {
            // Stopping the running coroutine restarts the pop but does not stop a scale tween it
            // already started.
            if (m_BetEnlargeEffectCoroutine != null)
            {
                StopCoroutine(m_BetEnlargeEffectCoroutine);
            }
            m_BetEnlargeEffectCoroutine = StartCoroutine(PlayBetEnlargeEffect());
        }

        /// <summary>
        /// Grows to 1.2 over 0.05 s, waits until 0.1 s has passed, then settles at 0.7.
        /// </summary>
        IEnumerator PlayBetEnlargeEffect()
        {
            m_Bet.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.05f);
            yield return new WaitForSeconds(0.1f);
            m_Bet.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.05f);
        }


        /// <summary>
        /// Any running lock coroutine is stopped first; a new one starts only when active is true.
        /// </summary>
        private void LockEnlargeEffect(bool active)
        {
            if (m_LockEnlargeEffectCoroutine != null)
            {
                StopCoroutine(m_LockEnlargeEffectCoroutine);
            }

            if (active)
            {
                m_LockEnlargeEffectCoroutine = StartCoroutine(PlayLockEnlargeEffect());
            }
        }

        /// <summary>
        /// Each loop waits 0.2 s and then 2.2 s, 2.4 s per cycle, until stopped.
        /// </summary>
        IEnumerator PlayLockEnlargeEffect()
        {
            while (true)
            {
                yield return new WaitForSeconds(0.2f);
                yield return new WaitForSeconds(2.2f);
            }
        }




        /// <summary>
        /// Set on the first right-button down and cleared on release, so holding the button raises
        /// the bet only once.
        /// </summary>
        bool m_MouseRightBtnDownPrevious = false;

        private void OnMouseRightBtnDown()
        {
            if (m_MouseRightBtnDownPrevious == false)
            {
                OnBtnClickAddBet();
            }
            m_MouseRightBtnDownPrevious = true;
        }

        /// <summary>
        /// 滑鼠右鍵不支援長壓 耶~
        /// </summary>
        private void OnInitPlayerSetting()
        {
            // Only the main player's seat hooks the right mouse button; other seats ignore this
            // event.
            if (GameClient.Instance.getGameSystem().getMainPlayerSeat() == m_SeatID)
            {
                InputController.Instance.MouseRightBtnDown += OnMouseRightBtnDown;
                InputController.Instance.MouseRightBtnUp += OnMouseRightBtnUp;
            }
        }

        private void OnMouseRightBtnUp()
        {
            m_MouseRightBtnDownPrevious = false;
        }

        /// <summary>
        /// Checked by both bet buttons; reset to false in Start.
        /// </summary>
        [System.NonSerialized]
        public bool IsLockChangeBet;
        float m_fChangeBetTime = 1f;

        public void EnableBetLock(bool enable)
        {
        }

        /// <summary>
        /// true shows the player panel and blocker, false shows the waiting hint instead; the
        /// profile card is closed either way.
        /// </summary>
        public void PlayerInOut(bool IsPlayer)
        {
            if (m_main != null)
            { m_main.SetActive(IsPlayer); }

            if (m_Blocker != null)
            {
                m_Blocker.SetActive(IsPlayer);
                TigerCtrl.ShowGameObject(m_Blocker, IsPlayer);
            }

            if (m_WaitingHint != null)
            { m_WaitingHint.SetActive(!IsPlayer); }

            if (m_ProfileBoard != null)
            { m_ProfileBoard.Hide(); }
        }

        /// <summary>
        /// 接受本回合玩家是否破產
        /// </summary>
        public void PlayerBust(bool isShow = true)
        {
            AudioManager.Instance.PlayOneShot("bankrupt");
        }

        [SerializeField]
        GameObject m_ReviveCan;
        [SerializeField]
        GameObject m_ReviveCannot;
        Text m_ReviveCoolDownText;
        int ReviveColddownSec = 0;
        /// <summary>
        /// Child lookups and the revive button listener are set up on the first call only, so the
        /// listener is added once. The countdown runs only when revive is not allowed and the
        /// revive system is in coldDown, and CancelInvoke before InvokeRepeating keeps a single
        /// countdown running; otherwise the cannot-revive panel is hidden too.
        /// </summary>
        public void SetBustStatus(bool canRevive)
        {
            if (m_ReviveCoolDownText == null)
            {
                m_ReviveCoolDownText = m_ReviveCannot.FindChild("Text").GetComponent<Text>();

                m_ReviveCan.FindChild("coin").GetComponent<Button>().onClick.AddListener(onRevive);
            }

            m_ReviveCan.SetActive(canRevive);
            m_ReviveCannot.SetActive(!canRevive);

            if (!canRevive)
            {
                if (SignMgr.Instance.reviveSystem.Status == ReviveSystem.status.coldDown)
                {
                    m_ReviveCannot.SetActive(true);
                    m_ReviveCoolDownText.gameObject.SetActive(true);
                    CancelInvoke("ReviveColdDown");
                    ReviveColddownSec = SignMgr.Instance.reviveSystem.GetCoolDownTime();
                    InvokeRepeating("ReviveColdDown", 0, 1f);
                }
                else
                {
                    m_ReviveCannot.SetActive(false);
                }
            }

        }

        /// <summary>
        /// Called every second, the first time at once: 125 seconds shows 02:05, then 02:04 and so
        /// on. At zero it stops, hides the text and asks the revive system for a fresh status.
        /// </summary>
        void ReviveColdDown()
        {
            if (ReviveColddownSec > 0)
            {
                int min = (ReviveColddownSec) / 60;
                int sec = (ReviveColddownSec) % 60;

                m_ReviveCoolDownText.text = min.ToString("00") + ":" + sec.ToString("00");
                ReviveColddownSec--;
            }
            else
            {
                CancelInvoke("ReviveColdDown");
                m_ReviveCoolDownText.gameObject.SetActive(false);
                SignMgr.Instance.reviveSystem.get_revive_status();
            }
        }

        void onRevive()
        {
            SignMgr.Instance.reviveSystem.get_revive();
        }

        /// <summary>
        /// Blocks or unblocks bet changes, item pop-ups and bet upgrades together on the blocking
        /// panel.
        /// </summary>
        public void BlockUserFeaturesFunc(bool active)
        {
            m_BlockingPanel.BlockChangeBet(active);
            m_BlockingPanel.BlockPopItem(active);
            m_BlockingPanel.BlockBetUpgrade(active);
        }
        /// <summary>
        /// 同步顯示自動發射圖示與否
        /// </summary>
        /// <param name="b"></param>
        public void ActiveAutoShootImage(bool b)
        {
            m_AutoShootOn.SetActive(b);
            m_AutoShootOff.SetActive(!b);
        }
        public void HideAutoShootImage()
        {
            m_AutoShootOn.SetActive(false);
            m_AutoShootOff.SetActive(false);
        }

        SkillModel m_SpecialWeapon;

        /// <summary>
        /// Remembers the skill for SpecialShoot and shows its button with localised text.
        /// </summary>
        public void SetSpecialWeapon(SkillModel _skill)
        {
            m_SpecialWeapon = _skill;
            m_BtnSpecialWeaponShoot.SetActive(true);
            if (m_ShootBtnText != null)
            {
                m_ShootBtnText.text = LanguageManager.Instance.GetStaticString("SPECIALWEAPON_TEXT");
            }

        }

        public void CloseSpecialWeaponShootBtn()
        {
            m_SpecialWeapon = null;
            m_BtnSpecialWeaponShoot.SetActive(false);
        }

        /// <summary>
        /// Only SkillDrill and SkillElectric are dispatched; any other skill, or none, does
        /// nothing.
        /// </summary>
        public void SpecialShoot()
        {
            if (m_SpecialWeapon == null)
            {
                return;
            }

            if (m_SpecialWeapon is SkillDrill)
            {
                ((SkillDrill)m_SpecialWeapon).PlayerShoot();
            }
            else if (m_SpecialWeapon is SkillElectric)
            {
                ((SkillElectric)m_SpecialWeapon).PlayerShoot();
            }
        }

        public void SetPicture(Sprite S)
        {
            m_Picture.sprite = S;
        }




        #region Show, Hide Player Info,
        /// <summary>
        /// Other players only: opens the card for this seat with a relationship lookup and hides
        /// the blocker while it is open.
        /// </summary>
        public void ShowPlayerInfo()
        {

            int MainPlayerSeat = GameClient.Instance.getGameSystem().getMainPlayerSeat();

            if (m_SeatID == MainPlayerSeat)
            { return; }

            m_ProfileBoard.Show(m_SeatID, true);

            TigerCtrl.ShowGameObject(m_Blocker, false);
        }




        /// <summary>
        /// Hides the card and shows the blocker again.
        /// </summary>
        void OnProfileClose(string UserID)
        {
            m_ProfileBoard.Hide();
            TigerCtrl.ShowGameObject(m_Blocker, true);
        }

        #endregion


        /// <summary>
        /// InputController is null-checked before unsubscribing; removing a handler that was never
        /// added leaves the delegate unchanged.
        /// </summary>
        void OnDestroy()
        {
            if (InputController.Instance != null)
            {
                InputController.Instance.MouseRightBtnDown -= OnMouseRightBtnDown;
                InputController.Instance.MouseRightBtnUp   -= OnMouseRightBtnUp;
            }

            GameClient.Instance.getPlayerSystem().OnInitPlayerAction -= OnInitPlayerSetting;
            m_ProfileBoard.Event_CloseProfile -= OnProfileClose;
        }

    }
}
