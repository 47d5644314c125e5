/*
 * Keeps the table's players by seat and handles the "player" server messages. Player holds one
 * player's values. ServerUserInfo reads a user_info JSON object and turns it into a Player.
 * PlayerSystem registers its handlers in Init, which also caches the game system that every
 * handler uses, so Init must run first. Replies update the stored Player, then the weapon and
 * player UI, and then raise the matching Action callbacks. bInitPlayer ties onInitPlayer to the
 * first onUpdatePlayer that covers the main seat. Lobby profile and friend lookups subscribe a
 * handler that removes itself when the reply arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OceanTreasure;
using UI;



namespace ValriZo
{
    public class Player
    {
        public string name;
        public int seat;
        public int weapon;
        public int vip_lv;
        public double coin;
        public int gem;
        /// <summary>
        /// 200 is kept until an init or update message sets the real bet.
        /// </summary>
        public int bet_value = 200;
        public string country;
        public int id;
        public int level;
        public string FBID;
    }

    public class ServerUserInfo
    {
        /// <summary>
        /// Fields start as empty strings rather than null, which lets SetUserData check Name.Length
        /// safely.
        /// </summary>
        public string UserID = string.Empty;
        public string Name = string.Empty;
        public string FBID = string.Empty;
        /// <summary>
        /// Level stays 1 and VIPLv 0 when the server data leaves those keys out.
        /// </summary>
        public int Level = 1;
        public string CountryID = string.Empty;
        public int VIPLv;
        public double Coin;
        public int Gem;

        /// <summary>
        /// Reads the nested "user_info" object; being virtual lets a subclass read its data from
        /// elsewhere.
        /// </summary>
        public virtual void Set(JSON Data)
        {
            JSON UserData = Data.ToJSON("user_info");
            SetUserData(UserData);
        }

        protected void SetUserData(JSON UserData)
        {
            UserID = UserData.ToString("user_id");
            Name = UserData.ToString("nickname");
            CountryID = UserData.ToString("country");
            // Only vip_lv and level are checked for presence; all other keys are read
            // unconditionally.
            if (UserData.fields.ContainsKey("vip_lv"))
            {
                VIPLv = UserData.ToInt("vip_lv");
            }
            if (UserData.fields.ContainsKey("level"))
            {
                Level = UserData.ToInt("level");
            }
            Coin = UserData.ToDouble("coin");
            // The player's gem count comes from the "ticket" key.
            Gem = UserData.ToInt("ticket");

            JSON ThirdPartyData = UserData.ToJSON("third_party_info");
            string ThirdPartyType = ThirdPartyData.ToString("type");
            // Any type string containing "facebook" counts, and the third-party name is used only
            // when no nickname was given.
            if(ThirdPartyType.Contains("facebook"))
            {
                FBID = ThirdPartyData.ToString("id");
                if(Name.Length == 0)
                {
                    Name = ThirdPartyData.ToString("name");
                }
            }
        }

        public Player ToPlayer()
        {
            Player _player = new Player
				{
					id = int.Parse(UserID),
					name = Name,
					vip_lv = VIPLv,
					FBID = FBID,
					coin = Coin,
					level = Level,
					gem = Gem,
					country = CountryID
				};
            return _player;
        }
    }

    public class PlayerSystem : BaseSystem
    {
        GameSystem m_GameSystem;
        /// <summary>
        /// Keyed by seat; values are stored as object and cast back to Player in getPlayer.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, object> m_Players = new Dictionary<int, object>();

        /// <summary>
        /// Raised at the end of onInitPlayer, after the main player and its UI are set up.
        /// </summary>
        public event Action OnInitPlayerAction;
        public Action OnUpdateTableAction;
        public Action<int> OnUpdateBetAction;
        public Action<Player,int> OnGetPlayerProfileAction;
        public Action<int> OnGetPlayerRelationshipAction;
        public Action<int> OnGetPlayerIsFriend;
        public Action<double, double, int> OnReFlashEvent;
        /// <summary>
        /// True from onInitPlayer until the first onUpdatePlayer that handles the main seat.
        /// </summary>
        private bool bInitPlayer = false;

        public PlayerSystem(GameClient gameClient)
            : base(gameClient, "player")
        {

        }

        /// <summary>
        /// The finalizer drops the lobby profile subscription when the system is collected, if
        /// NetworkConnt still exists.
        /// </summary>
        ~PlayerSystem()
        {
            if (NetworkConnt.Instance != null)
            {
                NetworkConnt.Instance.ReceiveSocialGetPersonalInfoEvent -= OnGetPlayerDataFromLobby;
            }
        }

        public override void Init()
        {
            // Cached here because every handler and request below reads the game system through
            // this field.
            m_GameSystem = m_GameClient.getGameSystem();

            Register("init_player", onInitPlayer);
            Register("init_account", onInitAccount);
            Register("update_player", onUpdatePlayer);
            Register("update_bet", onUpdateBet);
            Register("reflash", onReflashCoin);
        }

        /// <summary>
        /// Reuses an existing player for the seat, so calling it twice creates no duplicate.
        /// </summary>
        public Player createPlayer(int seat)
        {
            Player player = getPlayer(seat);
            if (player == null)
            {
                player = new Player();
                player.seat = seat;
                m_Players.Add(seat, player);
            }

            return player;
        }

        public Player getPlayer(int seat)
        {
            object result = null;
            // Returns null for an empty seat instead of throwing.
            if (m_Players.TryGetValue(seat, out result))
            {
                return (Player)result;
            }

            return null;
        }

        public bool removePlayer(int seat)
        {
            return m_Players.Remove(seat);
        }

        /// <summary>
        /// Hands out the live dictionary, so changes made by the caller show up here too.
        /// </summary>
        public Dictionary<int, object> getAllPlayer()
        {
            return m_Players;
        }

        public void removeAllPlayer()
        {
            m_Players.Clear();
        }

        public Player getMainPlayer()
        {
            // Returns null until a Player has been created for the main seat.
            int seat = m_GameSystem.getMainPlayerSeat();
            Player player = getPlayer(seat);
            return player;
        }

        /**
         * 初始化玩家(send)
         */
        public void sendInitPlayerRequest()
        {
            JSON data = new JSON();
            // Name and account data come from Global, not from any stored Player.
            data["name"] = Global.Instance.Name;
            data["exdata"] = Global.Instance.AccountData;
            Send("init_player", data);
        }

        public void onInitPlayer(JSON data)
        {
            Global.DebugLog("PlayerSystem onInitPlayer:" + data.serialized);

            int weapon = data.ToInt("weapon");
            int bet_value = data.ToInt("bet_value");
            string name = data.ToString("name");
            int vip_lv = data.ToInt("vip_lv");
            double coin = data.ToDouble("coin");
            int gem = data.ToInt("gem");
            // The main player's seat comes from the game system; the message does not carry it.
            int seat = m_GameSystem.getMainPlayerSeat();
            string country = data.ToString("country");
            string ThirdPartyType = data.ToString("third_party_type");
            int id = data.ToInt("id");
            int bet_type = data.ToInt("bet_type");
            string[] bet_list = data.ToArray<string>("bet_list");
            int level = data.ToInt("lv");

            List<int> listBet = new List<int>();

            int bet = 0;
            // A failed TryParse sets bet to 0, so bad entries become 0 and indexes still line up
            // with the server's list: ["100","x","500"] gives [100, 0, 500].
            for (int i = 0; i < bet_list.Length; ++i)
            {
                int.TryParse(bet_list[i], out bet);
                listBet.Add(bet);
            }

            // Both the bet list and the bet type from the server replace the game info's values.
            m_GameSystem.GameInfo().BetList = listBet;
            m_GameSystem.GameInfo().BetType = bet_type;

            Player player = createPlayer(seat);
            player.weapon = weapon;
            player.bet_value = bet_value;
            player.name = name;
            player.vip_lv = vip_lv;
            player.coin = coin;
            player.gem = gem;
            player.country = country;
            player.id = id;
            player.level = level;
            // Requires an exact "facebook" match, unlike the Contains check in ServerUserInfo.
            if (ThirdPartyType == "facebook")
            {
                player.FBID = data.ToString("third_party_id");
            }
            // The weapon slot joins before its UI changes, then the player panel joins and shows
            // the bet.
            WeaponManager.Instance.PlayerJoin(player.seat);
            WeaponManager.Instance.ChangeWeaponUI(player.seat, weapon, false, false, false);
            PlayerUIManager.Instance.PlayerJoin(player);
            PlayerUIManager.Instance.UpdateUIBet(player.seat, player.bet_value);

            if (OnInitPlayerAction != null)
            {
                OnInitPlayerAction();
            }

            // Set after the callback, so the next onUpdatePlayer for the main seat copies fresh
            // server values.
            bInitPlayer = true;
        }

        public void onInitAccount(JSON data)
        {
            Global.DebugLog("PlayerSystem onInitAccount:" + data.serialized);
        }

        /**
         * 更新玩家（send）
         */
        public void sendUpdatePlayerRequest()
        {
            JSON data = new JSON();
            data["game_id"] = m_GameSystem.GameInfo().id;
            Send("update_player", data);
        }

        public void onUpdatePlayer(JSON data)
        {
            Global.DebugLog("PlayerSystem onUpdatePlayer:" + data.serialized);
          
            // Each field of the message holds one player's JSON object; the field keys are not
            // used.
            Dictionary<string, object>.Enumerator e = data.fields.GetEnumerator();
            while (e.MoveNext())
            {
                KeyValuePair<string, object> kv = (KeyValuePair<string, object>)e.Current;
                JSON player_json = (JSON)kv.Value;
                int seat = player_json.ToInt("seat");
                int weapon = player_json.ToInt("weapon");
                int bet_value = player_json.ToInt("bet_value");
                string name = player_json.ToString("name");
                int vip_lv = player_json.ToInt("vip_lv");
                double coin = player_json.ToDouble("coin");
                int gem = player_json.ToInt("gem");
                string country = player_json.ToString("country");
                string ThirdPartyType = player_json.ToString("third_party_type");
                int id = player_json.ToInt("id");
                int level = player_json.ToInt("lv");

                // Entries without a country are skipped entirely, so they neither create nor
                // update a player.
                if (string.IsNullOrEmpty(country))
                {
                    continue;
                }

                // Only newly seen seats get their full fields copied; existing players change here
                // only in the main-seat block below.
                Player player = getPlayer(seat);
                if (player == null)
                {
                    player = createPlayer(seat);
                    player.weapon = weapon;
                    player.bet_value = bet_value;
                    player.name = name;
                    player.vip_lv = vip_lv;
                    player.country = country;
                    player.coin = coin;
                    player.gem = gem;
                    player.id = id;
                    player.level = level;
                    if (ThirdPartyType == "facebook")
                    {
                        player.FBID = player_json.ToString("third_party_id");
                    }
                    WeaponManager.Instance.PlayerJoin(player.seat);
                    WeaponManager.Instance.ChangeWeaponUI(player.seat, player.weapon, true, false, false);
                    PlayerUIManager.Instance.PlayerJoin(player);
                }
                // Runs once after init: copies the server's bet, coin and gem into the main
                // player, then re-applies a saved bet choice.
                if (bInitPlayer && player.seat == m_GameSystem.getMainPlayerSeat())
                {
                    player.bet_value = bet_value;
                    player.coin = coin;
                    player.gem = gem;
                    // With BetList [100, 200, 500] and a saved choice of 500, the index is 2,
                    // BetType becomes 2 and update_bet is sent with 2; a choice not in the list
                    // keeps the server's bet.
                    if (GameData.Instance.m_OceanKingData != null && GameData.Instance.m_OceanKingData.iChooseBet != 0)
                    {
                        int iBetIndex = m_GameSystem.GameInfo().BetList.IndexOf(GameData.Instance.m_OceanKingData.iChooseBet);
                        if (iBetIndex != -1)
                        {
                            player.bet_value = GameData.Instance.m_OceanKingData.iChooseBet;
                            m_GameSystem.GameInfo().BetType = iBetIndex;
                            GameClient.Instance.getPlayerSystem().sendUpdateBetRequest(iBetIndex);
                        }
                    }

                    PlayerUIManager.Instance.UpdateUIBet(player.seat, player.bet_value);
                    PlayerUIManager.Instance.SetUIPlayerMoney(player.seat, player.coin);
                    PlayerUIManager.Instance.SetUIPlayerGem(player.seat, player.gem);
                    // Cleared so later table updates do not overwrite the main player's values
                    // again.
                    bInitPlayer = false;
                }
            }

            // Raised once after all entries are processed, whether or not any player changed.
            if (OnUpdateTableAction != null)
            {
                OnUpdateTableAction();
            }
        }
       
        /**
        * 更新玩家的下注（send）
        */
        public void sendUpdateBetRequest(int value = 0)
        {
            Player player = m_GameSystem.getMainPlayer();

            JSON data = new JSON();
            data["seat"] = player.seat;
            data["value"] = value;
            data["type"] = 1;
            // The seat's gun goes along, so the answer (read in onUpdateBet) keeps the player's pick.
            data["weapon"] = player.weapon;
            Send("update_bet", data);
        }

        public void onUpdateBet(JSON data)
        {
            Global.DebugLog("PlayerSystem onUpdateBet:" + data.serialized);

            // The reply names the seat that changed along with its new bet and weapon.
            int seat =  data.ToInt("seat");
            int weapon = data.ToInt("weapon");
            int bet_value = data.ToInt("bet_value");

            Player player = m_GameSystem.getPlayer(seat); //找到執行update bet 的玩家
           
            player.bet_value = bet_value;
            player.weapon = weapon;

            // The main seat's bet label is not set here; OnUpdateBetAction below hands the new bet
            // to its listeners instead.
            if (GameClient.Instance.getGameSystem().getMainPlayerSeat() != seat)
            {
                PlayerUIManager.Instance.UpdateUIBet(seat, bet_value);
            }

            WeaponManager.Instance.ChangeWeaponUI(seat, weapon, false, false, false);

            if (m_GameSystem.getMainPlayerSeat() == seat)
            {
                if (OnUpdateBetAction != null)
                {
                    OnUpdateBetAction(bet_value);
                }

                // HIT_RANGE follows the main player's bet: 100000 gives 215, 99999 gives 192.
                if(bet_value >= 100000)
                {
                    Global.Instance.HIT_RANGE = 215;
                }
                else
                {
                    Global.Instance.HIT_RANGE = 192;
                }
            }
        }

        public void SendGetPlayerFriendStatusFromLobby(string UserID)
        {
            // The handler removes itself on the first reply, so each request is answered once.
            NetworkConnt.Instance.ReceiveSocialFriendCheckEvent += OnGetPlayerFriendStatusFromLobby;
            NetworkConnt.Instance.SendCheckRelaship(UserID);
        }

        public void OnGetPlayerFriendStatusFromLobby(JSON Data)
        {
            NetworkConnt.Instance.ReceiveSocialFriendCheckEvent -= OnGetPlayerFriendStatusFromLobby;
            int status = Data.ToInt("friend_relationship");
            if (OnGetPlayerRelationshipAction != null)
            {
                OnGetPlayerRelationshipAction(status);
            }
        }

        public void SendGetPlayerDataFromLobby(string UserID)
        {
            NetworkConnt.Instance.ReceiveSocialGetPersonalInfoEvent += OnGetPlayerDataFromLobby;
            NetworkConnt.Instance.SendGetSocialGetPersonalInfo(UserID);
        }

        public void OnGetPlayerDataFromLobby(object sender, EventArgs e)
        {
            NetworkConnt.Instance.ReceiveSocialGetPersonalInfoEvent -= OnGetPlayerDataFromLobby;
            NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;
            // A nonzero code disconnects with a server error and skips building the profile.
            if (args.m_iCode != 0)
            {
                NetworkConnt.Instance.SetDisconnect(ErrorType.GameSeverReturnErr, args.m_iCode);
                return;
            }
            Player _player = new Player();
            int Relationship = 0;
            var Data = args.m_Data;
            _player.id = Convert.ToInt32(Data["user_id"]);
            _player.name = Convert.ToString(Data["nickname"]);
            _player.level = Convert.ToInt32(Data["level"]);
            _player.gem = Convert.ToInt32(Data["ticket"]);
            _player.coin = Convert.ToDouble(Data["balance"]);

            _player.country = Convert.ToString(Data["country"]);
            // VIP level is read from a nested "vip" dictionary.
            var Vip_Data = (System.Collections.IDictionary)Data["vip"];
            _player.vip_lv = Convert.ToInt32(Vip_Data["vip_type"]);
            // The relationship stays 0 when the reply has no relationship key.
            if(Data.Contains("button_friend_relationship"))
            {
                Relationship = Convert.ToInt16(Data["button_friend_relationship"]);
            }
            string FBID = string.Empty;
            // The third-party ID is read through NetworkConnt and stays empty if none is found.
            NetworkConnt.Instance.GetUserThirdPartyData(Data, out FBID);
            _player.FBID = FBID;

            if (OnGetPlayerProfileAction != null)
            {
                OnGetPlayerProfileAction(_player, Relationship);
            }
        }

        public void ReflashCoin()
        {
            // The request carries an empty JSON object; onReflashCoin handles the reply.
            Send("reflash", new JSON());
            Global.DebugLog("Client Send to Server => ReflashCoin Data.");
        }

        public void onReflashCoin(JSON data)
        {
            Global.DebugLog("ReflashCoin Data:" + data.serialized);
            double _coin = data.ToDouble("coin");
            double _gem = data.ToDouble("gem");
            int _viplv = data.ToInt("vip_lv");
            int False_coin = data.ToInt("change_coin");
            int False_gem = data.ToInt("change_gem");
            int _seat = data.ToInt("seat");

            // For other seats only the nonzero change amounts and, for known players, the VIP
            // level are applied to the UI.
            if(_seat != m_GameSystem.getMainPlayerSeat())
            {
                if(False_coin != 0)
                {
                    PlayerUIManager.Instance.UpdateUIPlayerMoney(_seat, False_coin, true);
                }
                if(False_gem != 0)
                {
                    PlayerUIManager.Instance.UpdateUIPlayerGem(_seat, False_gem, true);
                }
                if(m_GameSystem.getPlayer(_seat) != null)
                {
                    PlayerUIManager.Instance.GetPlayerUICtrl(_seat).SetPlayerVIPLv(_seat, _viplv);
                }
            }
            else
            {
                // Exact comparison of the server totals with the stored ones; any difference is
                // logged, but the stored values are not changed here.
                if(m_GameSystem.getMainPlayer().coin != _coin 
                    || m_GameSystem.getMainPlayer().gem != _gem)
                {
                    Debug.LogWarning("OnReflash : ServerCoin:" + _coin + "  PlayerCoin:" + m_GameSystem.getMainPlayer().coin
                        + ",ServerGem:" + _gem + "  PlayerGem:" + m_GameSystem.getMainPlayer().gem);
                }
                if (OnReFlashEvent != null)
                {
                    // Listeners get the server's coin, gem and VIP level for the main player.
                    OnReFlashEvent(_coin, _gem, _viplv);
                }
            }
        }

    }
}
