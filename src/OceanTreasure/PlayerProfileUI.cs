/*
 * Shows a profile card for one player: name or ID, level, flag, VIP icon, avatar, coin and gem
 * totals, and a friend button whose look follows a friendship status. The card is filled either
 * straight from a Player (the Show overloads) or, from the lobby, by asking the player system for
 * data and waiting for OnGetPlayerProfileAction to deliver it to SetPlayerData. Relationship
 * lookups work the same way through OnGetPlayerRelationshipAction and SetFriendStatus. Each
 * handler is added just before its request and removes itself when the reply arrives, and
 * OnDestroy removes both in case a reply never came.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using ValriZo;

namespace OceanTreasure
{
    public class PlayerProfileUI : MonoBehaviour
    {
        [SerializeField]
        private Image m_HeadImage;

        [SerializeField]
        private Text m_NameText;

        [SerializeField]
        private Text m_LevelText;

        [SerializeField]
        private Image m_FlagImage;

        [SerializeField]
        private Image m_VipImage;

        [SerializeField]
        private Text m_CoinText;

        [SerializeField]
        private Text m_GemText;

        [SerializeField]
        private ButtonTool m_FriendButton;

        /// <summary>
        /// ID of the player on show, as text; cleared by Hide and used as the target of add and
        /// delete friend requests.
        /// </summary>
        private string m_UserID = string.Empty;

        /// <summary>
        /// Friendship state as last received or set; OnClickFriendButton reads it to decide which
        /// request a click sends.
        /// </summary>
        private EFriendStatus FriendStatus = EFriendStatus.Closed;

        /// <summary>
        /// Raised by OnClickCloseButton after the card hides itself.
        /// </summary>
        public System.Action<string> Event_CloseProfile;

        /// <summary>
        /// Fetched lazily on the first request and kept so OnDestroy can unsubscribe.
        /// </summary>
        private PlayerSystem m_PlayerSys;

        public string PlayerID { get { return m_UserID; } }




        #region Life Method

        void OnDestroy()
        {
            if (m_PlayerSys != null)
            {
                m_PlayerSys.OnGetPlayerRelationshipAction -= SetFriendStatus;
                m_PlayerSys.OnGetPlayerProfileAction -= SetPlayerData;
            }
        }

        #endregion




        #region Show and Hide

        /// <summary>
        /// Looks up the player in the given seat from the game system; coin and gem labels keep
        /// their old text because Set gets GetCoinAndGem false. Set must run before
        /// GetRelationship: Set resets the status and unsubscribes SetFriendStatus, which would
        /// drop a handler added earlier.
        /// </summary>
        public void Show(int SeatID, bool IsGetRelationship = false)
        {
            Player SeatPlayer = GameClient.Instance.getGameSystem().getPlayer(SeatID);

            Set(SeatPlayer, false);
            Show();

            if (IsGetRelationship) { GetRelationship(SeatPlayer.id.ToString()); }
        }




        /// <summary>
        /// Reparents without keeping world position, then places the card at ShowPosition in world
        /// space and fills every field, coin and gem included.
        /// </summary>
        public void Show(
            Player PlayerInfo, Vector3 ShowPosition, Transform _parent, bool IsGetRelationship = false)
        {
            transform.SetParent(_parent, false);
            transform.position = ShowPosition;
            Set(PlayerInfo, true);
            Show();

            if (IsGetRelationship) { GetRelationship(PlayerInfo.id.ToString()); }
        }




        /// <summary>
        /// Blanks the card with an empty Player and requests that user's data; the card is not
        /// activated here but by SetPlayerData once the reply arrives.
        /// </summary>
        public void ShowFromLobby(int UserID, Vector3 ShowPosition, Transform _parent)
        {
            transform.SetParent(_parent, false);
            transform.position = ShowPosition;
            Set(new Player(), true);
            GetPlayerData(UserID.ToString());
        }




        public void Show()
        {
            gameObject.SetActive(true);
        }




        /// <summary>
        /// Clearing the ID first means PlayerID reads as an empty string from here on.
        /// </summary>
        public void Hide()
        {
            m_UserID = string.Empty;
            gameObject.SetActive(false);
        }

        #endregion




        #region Get Relationship

        /// <summary>
        /// An empty ID sends nothing. The handler is added before each request so the reply reaches
        /// SetFriendStatus, which removes it again.
        /// </summary>
        public void GetRelationship(string SendUserID = "")
        {
            if (SendUserID != string.Empty)
            {
                if (m_PlayerSys == null)
                { m_PlayerSys = GameClient.Instance.getPlayerSystem(); }

                // Set event 
                m_PlayerSys.OnGetPlayerRelationshipAction += SetFriendStatus;

                // Get Relastionship
                m_PlayerSys.SendGetPlayerFriendStatusFromLobby(SendUserID);
            }
        }




        /// <summary>
        /// Casts the received index onto EFriendStatus (0 Closed, 1 CanDelete, 2 CanAdd, 3
        /// Confirm). Without a friend button the stored status stays unchanged.
        /// </summary>
        public void SetFriendStatus(int FriendStatusIndex)
        {
            if (m_PlayerSys != null)
            {
                m_PlayerSys.OnGetPlayerRelationshipAction -= SetFriendStatus;
            }

            if (m_FriendButton != null)
            {
                FriendStatus = (EFriendStatus)FriendStatusIndex;
                SetFriendStatusButton(FriendStatus);
            }
        }

        #endregion




        #region Get Player Data

        /// <summary>
        /// An empty ID sends nothing; the handler added here is removed by SetPlayerData when the
        /// data arrives.
        /// </summary>
        public void GetPlayerData(string SendUserID = "")
        {
            if (SendUserID != string.Empty)
            {
                if (m_PlayerSys == null)
                { m_PlayerSys = GameClient.Instance.getPlayerSystem(); }

                // Set event 
                m_PlayerSys.OnGetPlayerProfileAction += SetPlayerData;

                // Get Data
                m_PlayerSys.SendGetPlayerDataFromLobby(SendUserID);
            }
        }




        /// <summary>
        /// Reply handler for GetPlayerData: fills every field, applies the status that came with
        /// the profile, then shows the card. Set resets the status to Closed, so calling
        /// SetFriendStatus after it lets the received status win.
        /// </summary>
        void SetPlayerData(Player Info, int FriendStatus)
        {
            if (m_PlayerSys != null)
            { m_PlayerSys.OnGetPlayerProfileAction -= SetPlayerData; }

            Set(Info);
            SetFriendStatus(FriendStatus);
            Show();
        }

        #endregion




        #region Set Value 

        // Set All Data
        public void Set(Player Info, bool GetCoinAndGem = true)
        {
            // Kept as text for friend requests and the close event; the name label falls back to
            // this ID when the name is null or empty.
            m_UserID = Info.id.ToString();

            // Name
            m_NameText.text = string.IsNullOrEmpty(Info.name) ? Info.id.ToString() : Info.name;

            // Coin 
            if (GetCoinAndGem)
            {
                // N0 groups thousands and drops decimals, e.g. 1234567 shows as 1,234,567 under a
                // comma-grouping culture.
                m_CoinText.text = Info.coin.ToString("N0");
                m_GemText.text = Info.gem.ToString("N0");
            }

            // level
            m_LevelText.text = Info.level.ToString();

            // country
            if (m_FlagImage != null)
            {
                // A null or empty country hides the flag instead of asking for a sprite.
                if (Info.country == null || Info.country == string.Empty)
                {
                    m_FlagImage.gameObject.SetActive(false);
                }
                else
                {
                    m_FlagImage.gameObject.SetActive(true);
                    m_FlagImage.sprite = LanguageManager.Instance.GetFlagStrite(Info.country);
                }
            }

            // FB pic
            PlayerUIManager.Instance.GetFBSprite(Info.FBID, (Sprite Sp) => { m_HeadImage.sprite = Sp; });

            // Vip
            if (m_VipImage != null)
            {
                m_VipImage.sprite = PlayerUIManager.Instance.GetVIPSprite(Info.vip_lv);
            }

            // Set Default Status
            SetFriendStatus(0);
        }




        public void SetUIMoney(double money)
        {
            m_CoinText.text = money.ToString("N0");
        }




        public void SetUIGem(int gem)
        {
            m_GemText.text = gem.ToString("N0");
        }

        #endregion




        #region Button Event

        /// <summary>
        /// A CanAdd click sends the add request and shows the disabled Confirm style while
        /// FriendStatus itself stays CanAdd; a CanDelete click sends the delete and returns to
        /// CanAdd. In Closed or Confirm a click does nothing.
        /// </summary>
        public void OnClickFriendButton()
        {
            // Send
            if (FriendStatus == EFriendStatus.CanAdd)
            {
                NetworkConnt.Instance.sendAddFriend(m_UserID);
                SetFriendStatusButton(EFriendStatus.Confirm);
            }
            else if (FriendStatus == EFriendStatus.CanDelete)
            {
                NetworkConnt.Instance.sendDelFriend(m_UserID);
                FriendStatus = EFriendStatus.CanAdd;
                SetFriendStatusButton(EFriendStatus.CanAdd);
            }
        }

        public void OnClickCloseButton()
        {
            // Hide runs first and clears m_UserID, so Event_CloseProfile receives the cleared
            // value.
            Hide();

            // Event
            if (Event_CloseProfile != null) { Event_CloseProfile(m_UserID); }
        }

        #endregion




        #region Button 

        /// <summary>
        /// Button style index 0, 1 or 2 goes with CanAdd, CanDelete and Confirm; only Confirm
        /// disables the button, and Closed hides it.
        /// </summary>
        void SetFriendStatusButton(EFriendStatus Status)
        {
            if (Status == EFriendStatus.CanAdd)
            {
                m_FriendButton.gameObject.SetActive(true);
                m_FriendButton.SetButtonStyle(0);
                m_FriendButton.SetButtonEable();
            }
            else if (Status == EFriendStatus.CanDelete)
            {
                m_FriendButton.gameObject.SetActive(true);
                m_FriendButton.SetButtonStyle(1);
                m_FriendButton.SetButtonEable();
            }
            else if (Status == EFriendStatus.Confirm)
            {
                m_FriendButton.gameObject.SetActive(true);
                m_FriendButton.SetButtonStyle(2);
                m_FriendButton.SetButtonDisable();
            }
            else if (Status == EFriendStatus.Closed)
            {
                m_FriendButton.gameObject.SetActive(false);
            }
        }

        #endregion



        /// <summary>
        /// The cast in SetFriendStatus relies on these numbers, so renumbering changes how received
        /// indexes are read.
        /// </summary>
        enum EFriendStatus
        {
            Closed = 0,
            CanDelete = 1,
            CanAdd = 2,
            Confirm = 3,
        }



    }// class end
}// namespace end
