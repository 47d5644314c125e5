using System;
using System.Collections;
using UnityEngine;
using ValriZo;

namespace OceanTreasure
{
    /// <summary>
    /// The four seat panels of the table (PlayerUICtrl, by seat) and what they share: the pictures
    /// (VIP badges, blockers, the default and Facebook faces), the profile card opened from the rank
    /// and jackpot lists, and the dialogue bubbles. The balance shown on a panel moves by the amounts
    /// the systems hand in (Update*), or is set outright (Set*); a change for the local seat pops.
    /// </summary>
    public class PlayerUIManager : MonoBehaviour
    {
        public static PlayerUIManager Instance;

        [SerializeField]
        private PlayerUICtrl[] m_PlayerUICtrls = new PlayerUICtrl[4];

        public Transform m_CanvasRoot;
        public Sprite m_defaultPic;
        public Sprite[] m_BlockerSprite = new Sprite[2];
        [SerializeField]
        private Sprite[] m_VIPSprites = new Sprite[0];
        public DialogueManager m_DialogueManager;
        public GameObject m_JackPotPanel;
        [SerializeField]
        private PlayerProfileUI m_PlayerInfo;

        /// <summary>Set once the jackpot panel has its first data (JackpotManager).</summary>
        [NonSerialized]
        public bool IsInitForJP;
        /// <summary>Raised with the local player's new VIP level.</summary>
        public event Action<int> OnVIPLvUPAction;

        private int m_MySeat = -1;
        private bool m_IsMuteVoice;

        private void Awake()
        {
            Instance = this;
            if (m_PlayerUICtrls.Length == 0)
                m_PlayerUICtrls = GetComponentsInChildren<PlayerUICtrl>(true);
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        public PlayerUICtrl GetPlayerUICtrl(int seat)
        {
            if (seat < 0 || seat >= m_PlayerUICtrls.Length)
                return null;
            return m_PlayerUICtrls[seat];
        }

        /// <summary>Binds every panel to its seat once the local seat is known.</summary>
        public void InitPlayerUI(int mySeat)
        {
            m_MySeat = mySeat;
            for (int i = 0; i < m_PlayerUICtrls.Length; ++i)
                m_PlayerUICtrls[i].InitPlayerUI(i, mySeat);
        }

        public void PlayerJoin(Player player)
        {
            PlayerUICtrl ctrl = GetPlayerUICtrl(player.seat);
            ctrl.PlayerInOut(true);
            ctrl.SetPlayerDate(player);
            ctrl.UpdateMoneyText(player.coin);
            ctrl.UpdateDiamonText(player.gem);
            ctrl.SetBet(player.bet_value);
            GetFBSprite(player.FBID, ctrl.SetPicture);
        }

        public void PlayerLeft(int seat)
        {
            PlayerUICtrl ctrl = GetPlayerUICtrl(seat);
            if (ctrl != null)
                ctrl.PlayerInOut(false);
        }

        public void UpdateUIBet(int seat, int bet)
        {
            GetPlayerUICtrl(seat).SetBet(bet);
        }

        /// <summary>Moves the panel's balance by creditDiff.</summary>
        public void UpdateUIPlayerMoney(int seat, double creditDiff, bool isScale = true)
        {
            PlayerUICtrl ctrl = GetPlayerUICtrl(seat);
            ctrl.UpdateMoneyText(ctrl.GetUiMoney() + creditDiff, isScale && seat == m_MySeat);
        }

        /// <summary>Takes a shot's bet off the panel's balance before the server answers.</summary>
        public void PreCountUIPlayerMoney(int seat, double creditDiff)
        {
            UpdateUIPlayerMoney(seat, creditDiff, false);
        }

        public void SetUIPlayerMoney(int seat, double money, bool isScale = false)
        {
            GetPlayerUICtrl(seat).UpdateMoneyText(money, isScale);
        }

        public void UpdateUIPlayerGem(int seat, int gemDiff, bool isScale = true)
        {
            PlayerUICtrl ctrl = GetPlayerUICtrl(seat);
            if (ctrl != null)
                ctrl.UpdateDiamonText(ctrl.GetUiGem() + gemDiff, isScale && seat == m_MySeat);
        }

        public void SetUIPlayerGem(int seat, int gem, bool isScale = false)
        {
            GetPlayerUICtrl(seat).UpdateDiamonText(gem, isScale);
        }

        /// <summary>Adds a held win to the seat's balance after delay seconds; one's own settles its entry in the credit list.</summary>
        public void DoDelayHUDCoin(double coin, int seat, float delay)
        {
            StartCoroutine(DelayHUDCoin(coin, seat, delay));
        }

        private IEnumerator DelayHUDCoin(double coin, int seat, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (seat == m_MySeat)
                ValriZo.GameClient.Instance.getGameSystem().RemoveMoneyFromList(coin, false);
            else
                UpdateUIPlayerMoney(seat, coin, true);
        }

        /// <summary>Shows the local player's auto-shoot state on the fire button.</summary>
        public void HandleAutoShoot(bool isAutoShoot)
        {
            PlayerUICtrl ctrl = GetPlayerUICtrl(m_MySeat);
            if (!ctrl.GetHideAuto())
                ctrl.ActiveAutoShootImage(isAutoShoot);
        }

        /// <summary>Turns the features of the local seat (bet change, items, upgrades) off or back on.</summary>
        public void BlockUserFeaturesFunc(bool active)
        {
            GetPlayerUICtrl(m_MySeat).BlockUserFeaturesFunc(active);
        }

        public Sprite GetVIPSprite(int vipLv)
        {
            if (m_VIPSprites.Length == 0)
                return null;
            return m_VIPSprites[Mathf.Clamp(vipLv, 0, m_VIPSprites.Length - 1)];
        }

        /// <summary>The player's Facebook picture (kept in the picture folder once fetched); the default picture without one.</summary>
        public void GetFBSprite(string fbID, Action<Sprite> callback)
        {
            if (string.IsNullOrEmpty(fbID))
            {
                callback(m_defaultPic);
                return;
            }
            StartCoroutine(LoadFBSprite(fbID, callback));
        }

        private IEnumerator LoadFBSprite(string fbID, Action<Sprite> callback)
        {
            string path = PlayerData.getFBPicPath(fbID);
            WWW www = new WWW(System.IO.File.Exists(path) ? "file://" + path : PlayerData.getFBPicWeb(fbID));
            yield return www;
            Texture2D tex = string.IsNullOrEmpty(www.error) ? www.texture : null;
            callback(tex != null ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : m_defaultPic);
        }

        public void SetMuteVoice(bool mute)
        {
            m_IsMuteVoice = mute;
        }

        /// <summary>Not enough coins to shoot: the player is told so.</summary>
        public void OnOpenInGameBuyCoinView()
        {
            if (PopWindow_Global.Instance.MSGPanel != null)
                PopWindow_Global.Instance.MSGPanel.UpdateMSG(Msg_behavior_advance._Msg.MoneyNotEnough);
        }

        #region Player info card
        public Vector2 GetPlayerInfoSize()
        {
            return m_PlayerInfo.GetComponent<RectTransform>().sizeDelta;
        }

        /// <summary>
        /// True when the card may open for this player here; a second press on the player whose card
        /// is open closes it instead.
        /// </summary>
        public bool CheckPlayerInfoOpened(int userID, Vector3 pos)
        {
            if (m_PlayerInfo.gameObject.activeSelf && m_PlayerInfo.PlayerID == userID.ToString())
            {
                ClosePlayerInfo();
                return false;
            }
            return true;
        }

        public void OpenPlayerInfo(int userID, Vector3 pos, Transform parent)
        {
            m_PlayerInfo.Show();
            m_PlayerInfo.ShowFromLobby(userID, pos, parent);
        }

        public void ClosePlayerInfo()
        {
            m_PlayerInfo.Hide();
        }
        #endregion
    }
}
