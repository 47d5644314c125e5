/*
 * Handles the client's side of a game table. Once Init has fetched the fish and player systems and
 * registered the message handlers, the join_table reply stores the table id and seat and sends the
 * init requests. The init_game reply then sets up the weapons, UI and skills and asks for the fish
 * script. Pending coin and gem changes are queued so that each one is applied to the UI or to the
 * player's real balance when it is queued, and to the other side when the server confirms it or
 * after 60 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValriZo
{
    public class GameSystem : BaseSystem
    {
        /// <summary>
        /// Filled in by Init, so Init must run before any handler or request that uses the fish or
        /// player systems.
        /// </summary>
        private FishSystem m_FishSystem;
        private PlayerSystem m_PlayerSystem;

        public System.Action<JSON> OnLevelUpAction;

        public System.Action OnGameInitAction;

        /// <summary>
        /// Raised when a join_table reply has no game_id; table state is left unchanged in that
        /// case.
        /// </summary>
        public System.Action OnJoinTableFail;

        public System.Action<JSON> OnUpdateMarquee;

        /// <summary>
        /// Receives the seat that left, after that player has already been removed from the player
        /// system.
        /// </summary>
        public System.Action<int> OnLeaveTableAction;

        /// <summary>
        /// Pending credit changes, each with a deadline of 60 seconds after it was queued;
        /// onInitGame clears it.
        /// </summary>
        public List<CreditInfo> m_CreditListQueue = new List<CreditInfo>();
        public List<CreditInfo> m_GemListQueue = new List<CreditInfo>();

        private Game m_GameInfo;

        /// <summary>
        /// Creates the Game record up front, so TableID and the seat getters have an object before
        /// any table is joined.
        /// </summary>
        public GameSystem(GameClient gameClient) : base(gameClient, "game")
        {
            m_GameInfo = new Game();
        }

        public override void Init()
        {
            m_FishSystem = m_GameClient.getFishSystem();
            m_PlayerSystem = m_GameClient.getPlayerSystem();

            Register("join_table", onJoinTable);
            Register("leave_table", onLeaveTable);
            Register("init_game", onInitGame);
            Register("update_game", onUpdateGame);
            Register("marquee", onMarquee);

            Register("test", onTest);
        }

        public Game GameInfo()
        {
            return m_GameInfo;
        }

        public string TableID()
        {
            // Returns "default" only when the record is null.
            if (m_GameInfo == null)
                return "default";
            return m_GameInfo.id;
        }

        public int getMainPlayerSeat()
        {
            return m_GameInfo.seat;
        }

        public Player getPlayer(int seat)
        {
            return m_PlayerSystem.getPlayer(seat);
        }

        public Player getMainPlayer()
        {
            return m_PlayerSystem.getPlayer(m_GameInfo.seat);
        }

        public Dictionary<int, object> getAllPlayer()
        {
            return m_PlayerSystem.getAllPlayer();
        }

        /// <summary>
        /// Stores the id and seat before sending init_game, because sendInitGameRequest reads
        /// m_GameInfo.id.
        /// </summary>
        public void onJoinTable(JSON data)
        {
            Global.DebugLog("GameSystem onJoinTable:" + data.serialized);

            string game_id = data.ToString("game_id");
            // A reply without game_id means the join failed; listeners are told and no request is
            // sent.
            if (game_id == null)
            {
                Debug.LogError("GameSystem onJoinTable fail:" + data.serialized);
                if (OnJoinTableFail != null)
                    OnJoinTableFail();
                return;
            }

            int seat = data.ToInt("seat");

            m_GameInfo.id = game_id;
            m_GameInfo.seat = seat;

            sendInitGameRequest();
            m_PlayerSystem.sendInitPlayerRequest();

            // Demo mode also sends a test request that grants the test coin amount.
            if (Global.Instance.Demo)
            {
                sendTestRequest();
            }

            // try to update player info to host
            m_PlayerSystem.sendUpdatePlayerRequest();
        }

        /// <summary>
        /// Tears the seat down across the skill system, weapons and player UI before removing the
        /// player, then notifies listeners with the seat number.
        /// </summary>
        public void onLeaveTable(JSON data)
        {
            int seat = data.ToInt("seat");

            m_GameClient.getSkillSystem().OnLeaveTable(seat);
            OceanTreasure.WeaponManager.Instance.PlayerLeft(seat);
            OceanTreasure.PlayerUIManager.Instance.PlayerLeft(seat);
            m_PlayerSystem.removePlayer(seat);

            if (OnLeaveTableAction != null)
                OnLeaveTableAction(seat);

            Global.DebugLog("GameSystem onLeaveTable:" + data.serialized);
        }

        public void sendInitGameRequest()
        {
            JSON req = new JSON();

            req["game_id"] = m_GameInfo.id;

            Send("init_game", req);

            Global.DebugLog("GameSystem sendInitGameRequest:" + req.serialized);
        }

        /// <summary>
        /// Drops any credit changes still queued from earlier play, records the jackpot, sets up
        /// the view for the stored seat, and only then requests the fish script.
        /// </summary>
        public void onInitGame(JSON data)
        {
            Global.DebugLog("GameSystem onInitGame:" + data.serialized);

            m_CreditListQueue.Clear();

            m_GameInfo.jackpot = data.ToInt("jp");

            InitGameInfo(m_GameInfo.seat);

            m_FishSystem.FishScriptRequest();
        }

        /// <summary>
        /// Enables player actions and the player UI for the given seat before clearing players and
        /// notifying the skill system and the OnGameInitAction listeners.
        /// </summary>
        public void InitGameInfo(int seat)
        {
            OceanTreasure.WeaponManager.Instance.InitToEnablePlayersActions();
            OceanTreasure.MainGameHandler.Instance.InitAfterEnterGame();
            OceanTreasure.PlayerUIManager.Instance.InitPlayerUI(seat);
            // tu chinh view/camera/weapon cho phu hop voi cac seat 2/3
            if (seat == 2 || seat == 3)
            {
                OceanTreasure.MainGameHandler.Instance.transform.GetComponent<RectTransform>().localRotation = new Quaternion(0, 0, 180, 0);

                Camera.main.transform.parent.localRotation = new Quaternion(0, 0, 180, 0);
            }

            // remove player that did not in seat
            m_PlayerSystem.removeAllPlayer();
            m_GameClient.getSkillSystem().OnJoinTable();

            if (OnGameInitAction != null)
                OnGameInitAction();
        }

        /// <summary>
        /// Sends update_game with the current table id; onUpdateGame only logs the reply.
        /// </summary>
        public void sendUpdateGameRequest()
        {
            JSON req = new JSON();

            req["game_id"] = m_GameInfo.id;

            Send("update_game", req);

            Global.DebugLog("GameSystem sendUpdateGameRequest:" + req.serialized);
        }

        public void onUpdateGame(JSON data)
        {
            Global.DebugLog("GameSystem onUpdateGame:" + data.serialized);
        }

        public void sendTestRequest()
        {
            JSON req = new JSON();

            req["coin"] = 200000000;
            req["gem"] = 0;

            Send("test", req);
        }

        /// <summary>
        /// Asks the server to pause the game for a fixed three minutes.
        /// </summary>
        public void sendPauseGameRequest()
        {
            JSON req = new JSON();

            req["minutes"] = 3;

            Send("pause_game", req);

            Global.DebugLog("GameSystem sendPauseGameRequest:" + req.serialized);
        }

        /// <summary>
        /// Sends a test message carrying only a power value.
        /// </summary>
        public void SendTestPower(int power)
        {
            JSON req = new JSON();

            req["power"] = power;
            Send("test", req);
            Global.DebugLog("GameSystem SendTestPower:" + req.serialized);
        }

        public void onTest(JSON data)
        {
            Global.DebugLog("GameSystem onTest:" + data.serialized);
        }

        public override void Update()
        {

        }

        public void onMarquee(JSON data)
        {
            Global.DebugLog("GameSystem onMarquee:" + data.serialized);

            if (OnUpdateMarquee != null)
                OnUpdateMarquee(data);
        }



        /// <summary>
        /// Moves the bet index one step and returns the index, not the bet amount. Bounds are kept
        /// at 0 and BetList.Count - 1. With 5 bets and BetType 4, adding leaves it at 4 because 5
        /// &gt; 5 is false; with BetType 0, subtracting leaves it at 0.
        /// </summary>
        public int GetNextBetValue(bool bAdd)
        {
            if (bAdd)
            {
                if (m_GameInfo.BetList.Count > m_GameInfo.BetType + 1)
                    m_GameInfo.BetType++;
            }
            else
            {
                if (m_GameInfo.BetType - 1 >= 0)
                    m_GameInfo.BetType--;
            }
            return m_GameInfo.BetType;
        }

        /// <summary>
        /// A zero change queues nothing. A withholding change is shown in the UI at once, and the
        /// real balance changes when RemoveMoneyFromList confirms it. A non-withholding change goes
        /// to the real balance at once and reaches the UI on confirmation. Gem amounts are
        /// truncated to int.
        /// </summary>
        public void AddMoneyToList(double creditDiff = 0, bool IsWithholding = false, CreditType type = CreditType.None, double Severcredit = 0, ItemType itemType = ItemType.Coin)
        {
            if (creditDiff == 0) return;
            var Credit = new CreditInfo();
            Credit.type = type;
            Credit.itemType = itemType;
            Credit.creditDiff = creditDiff;
            Credit.isWithholding = IsWithholding;
            Credit.time = Time.time + 60;
            m_CreditListQueue.Add(Credit);
            if (IsWithholding)
            {
                if (itemType == ItemType.Coin)
                {
                    OceanTreasure.PlayerUIManager.Instance.UpdateUIPlayerMoney(getMainPlayerSeat(), creditDiff, false);
                }
                else if (itemType == ItemType.Gem)
                {
                    OceanTreasure.PlayerUIManager.Instance.UpdateUIPlayerGem(getMainPlayerSeat(), (int)creditDiff, false);
                }
            }
            else
            {
                if (itemType == ItemType.Coin)
                {
                    getMainPlayer().coin += creditDiff;
                }
                else if (itemType == ItemType.Gem)
                {
                    getMainPlayer().gem += (int)creditDiff;
                }
            }

        }
        /// <summary>
        /// Confirms one queued change with the same item type and withholding flag, then applies it
        /// to the side that AddMoneyToList did not touch. Expired entries are flushed afterwards.
        /// </summary>
        public void RemoveMoneyFromList(double creditDiff = 0, bool IsWithholding = false, CreditType type = CreditType.None, ItemType itemType = ItemType.Coin)
        {
            bool found = false;

            foreach (var item in m_CreditListQueue)
            {
                if (item.itemType == itemType && item.isWithholding == IsWithholding)
                {
                    // Shots match on type and must be withholding. If the confirmed amount
                    // differs, the UI is corrected by the gap. For example, if -100 was queued and
                    // -80 is confirmed, the UI moves by -(-100 - -80) = +20.
                    if (type == CreditType.shoot || type == CreditType.lockShoot)
                    {
                        if (item.type != type) continue;
                        if (IsWithholding == false) continue;
                        if (item.creditDiff != creditDiff)
                        {
                            OceanTreasure.PlayerUIManager.Instance.UpdateUIPlayerMoney(getMainPlayerSeat(), -(item.creditDiff - creditDiff), false);
                        }
                        // The loop is left right after the removal, so the list is never changed
                        // while the foreach continues.
                        m_CreditListQueue.Remove(item);
                        found = true;
                        break;
                    }
                    // Other types match on the first entry with exactly the same amount.
                    if (item.creditDiff == creditDiff)
                    {
                        m_CreditListQueue.Remove(item);
                        found = true;
                        break;
                    }
                }
            }
            RemoveInvalidData(m_CreditListQueue);
            // An unmatched confirmation is only logged when other entries are still pending; the
            // balance is adjusted either way.
            if (found == false && m_CreditListQueue.Count > 0)
            {
                Debug.LogError("Remove CreditInfo Fail ");
            }
            if (IsWithholding)
            {
                if (itemType == ItemType.Coin)
                {
                    getMainPlayer().coin += creditDiff;
                }
                else if (itemType == ItemType.Gem)
                {
                    getMainPlayer().gem += (int)creditDiff;
                }
            }
            else
            {
                if (itemType == ItemType.Coin)
                {
                    OceanTreasure.PlayerUIManager.Instance.UpdateUIPlayerMoney(getMainPlayerSeat(), creditDiff, true);
                }
                else if (itemType == ItemType.Gem)
                {
                    OceanTreasure.PlayerUIManager.Instance.UpdateUIPlayerGem(getMainPlayerSeat(), (int)creditDiff, true);
                }

            }
            // With nothing pending, the real coin and the UI money must agree; otherwise the UI is
            // reset to the real coin.
            if (m_CreditListQueue.Count == 0 && getMainPlayer().coin != OceanTreasure.PlayerUIManager.Instance.GetPlayerUICtrl(getMainPlayerSeat()).GetUiMoney())
            {
                Debug.LogError("Money Has Error :RealCoin=" + getMainPlayer().coin + ",UIMoney=" + OceanTreasure.PlayerUIManager.Instance.GetPlayerUICtrl(getMainPlayerSeat()).GetUiMoney());
                OceanTreasure.PlayerUIManager.Instance.SetUIPlayerMoney(getMainPlayerSeat(), getMainPlayer().coin, false);
            }
        }

        /// <summary>
        /// Walks the list backwards so that removing an entry does not shift the entries still to
        /// be checked. Each expired entry is applied to the side it had not yet reached, as a
        /// confirmation would, so the UI and the balance line up again.
        /// </summary>
        private void RemoveInvalidData(List<CreditInfo> list)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].time < Time.time)
                {
                    Debug.LogError("Data stayed in list for more than 60 sec, remove ItemType:" + list[i].itemType + "Type:Credit:" + list[i].creditDiff + "time: " + list[i].time);
                    if (list[i].itemType == ItemType.Coin)
                    {
                        if (list[i].isWithholding == false)
                        {
                            OceanTreasure.PlayerUIManager.Instance.UpdateUIPlayerMoney(getMainPlayerSeat(), list[i].creditDiff, false);
                        }
                        else
                            getMainPlayer().coin += list[i].creditDiff;

                    }
                    else if (list[i].itemType == ItemType.Gem)
                    {
                        if (list[i].isWithholding == false)
                        {
                            OceanTreasure.PlayerUIManager.Instance.UpdateUIPlayerGem(getMainPlayerSeat(), (int)list[i].creditDiff, false);
                        }
                        else
                            getMainPlayer().gem += (int)list[i].creditDiff;
                    }
                    list.Remove(list[i]);
                }
            }
        }
    }
}
