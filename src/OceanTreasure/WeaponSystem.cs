/*
 * Sends the main player's weapon actions to the game server and applies the server's replies to
 * players, fish and coin totals. Init registers a handler for each command name, so the reply to
 * Shoot, LockShoot or Blast reaches onShoot, onLockShoot or onBlast. A main-player shot deducts
 * the bet at once through m_GameSystem's money list, and its echo reconciles that entry; shots
 * from other seats are replayed through WeaponManager. Blast replies turn the server's dead-fish
 * table into DieFishData entries. HitFishRequestCallback fills those in from the local fish, sets
 * their display times and passes them to FishDieEvent and FishMaintainer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using UnityEngine;
using ValriZo;
using UnitySteer2D.Behaviors;

namespace OceanTreasure
{
    /// <summary>
    /// Maps each message field to the key used in the JSON sent to and read from the server; every
    /// message read and write in WeaponSystem goes through one instance of this class.
    /// </summary>
    class WeaponData
    {
        public string id = "1";
        public string seat = "2";
        public string credits = "3";
        public string x = "4";
        public string y = "5";
        public string fish_id = "6";
        public string fish_id_list = "7";
        public string fish_dead_dict = "8";
        public string bet = "9";
        public string odds = "10";
        public string coin = "11";
        public string gem = "12";
        public string item_dict = "13";
    };

    /// <summary>
    /// Command names used both to register reply handlers in Init and to send the matching
    /// requests.
    /// </summary>
    class WeaponSystemCmd
    {
        public string shoot = "w1";
        public string blast = "w2";
        public string lock_shoot = "w3";
    };

    public class WeaponSystem : BaseSystem
    {
        // network warning
        private bool isNetworkWarning = false;
        private float NETWORK_TIMEOUT_WARNING = 1.0f; // seconds
        private int m_iWarningTimes = 0;
        private int NETWORK_TIMEOUT_WARNING_TIMES = 10;
        private bool isShootError = false;
        private bool isShootWarning = false;
        private int SHOOT_TIMEOUT_ERROR = 10;
        private int SHOOT_TIMEOUT_WARNING = 3;

        private GameSystem m_GameSystem;
        private WeaponData m_WeaponData = new WeaponData();
        private WeaponSystemCmd m_WeaponSystemCmd = new WeaponSystemCmd();

        /// <summary>
        /// key: id, value: timer
        /// </summary>
        private Dictionary<string, float> m_TimeoutMap = new Dictionary<string, float>();

        /// <summary>
        /// 等待更新的hit coin
        /// </summary>
        private Dictionary<string, float> m_UpdateTimeout = new Dictionary<string, float>();
        public String RegisterName
        {
            get
            {
                // Returns the runtime class name, "WeaponSystem" for this class.
                return "" + this.GetType().Name;
            }
        }

        /// <summary>
        /// Registers with the base system under the name "weapon".
        /// </summary>
        public WeaponSystem(ValriZo.GameClient gameClient)
            : base(gameClient, "weapon")
        {
        }

        public Action<FishDieEventArgs> FishDieEvent;
        public Action<int> BetUpgradeEvent;
        public Action<JSON[]> WeaponListEvent;
        public Action<JSON> ThemeUnlockEvent;
        public Action<float> NetworkBlockShootEvent;
        public Action NetworkErrorEvent;

        public override void Init()
        {
            Register(m_WeaponSystemCmd.shoot, new Callback(onShoot));
            Register(m_WeaponSystemCmd.blast, new Callback(onBlast));
            Register(m_WeaponSystemCmd.lock_shoot, new Callback(onLockShoot));

            // 請求升級
            Register("bet_upgrade", new Callback(onBetUpgrade));

            Register("weapon_info", new Callback(onReGunInfo));

            // 請求backend 解除main theme 鎖定
            Register("theme_unlock", new Callback(onThemeUnlock));
            // The shot, blast and upgrade methods read m_GameSystem, so they need Init to have run
            // first.
            m_GameSystem = m_GameClient.getGameSystem();
        }

        public void onThemeUnlock(JSON Data)
        {
            Debug.LogWarning(Data.serialized);
            if (ThemeUnlockEvent != null)
            {
                ThemeUnlockEvent(Data);
            }
        }
        #region shoot

        /// <summary>
        /// 射擊
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="id"></param>
        public void Shoot(int x, int y, String id)
        {
            var myPlayer = ValriZo.Global.Instance.GameClient().getGameSystem().getMainPlayer();
            var seatID = myPlayer.seat;

            var data = new JSON();
            data[m_WeaponData.x] = x;
            data[m_WeaponData.y] = y;
            data[m_WeaponData.id] = id;
            data[m_WeaponData.seat] = seatID;

            // The request goes out first and the bet is then queued as a negative shoot entry, so
            // the shown balance drops before the server answers. onShoot later removes the same
            // amount with the same credit type.
            Send(m_WeaponSystemCmd.shoot, data);

            m_GameSystem.AddMoneyToList(-1 * myPlayer.bet_value, true, ValriZo.CreditType.shoot, 0, ValriZo.ItemType.Coin);
        }

        public void onShoot(JSON data)
        {
            var mouseX = data.ToInt(m_WeaponData.x);
            var mouseY = data.ToInt(m_WeaponData.y);
            var id = data.ToString(m_WeaponData.id);
            var seat = data.ToInt(m_WeaponData.seat);
            // The server's balance for the shooter after the shot; only the main player's branch
            // uses it, for display.
            var corresponding_credits = data.ToDouble(m_WeaponData.credits);
            var player = m_GameSystem.getPlayer(seat);
            // Replies for a seat with no known player are dropped.
            if (player == null)
            {
                return; // ignore
            }


            var bulletType = player.weapon;
            var oldBet = player.bet_value;


            if (seat != m_GameSystem.getMainPlayerSeat())
            {              
                // Other seats: the bullet is replayed toward the given point with target -1,
                // meaning no locked fish. The seat's displayed money is reduced only if it still
                // holds the bet, so a seat showing 40 with a bet of 50 stays at 40.
                ReceiveShootRequestCallback(
                    mouseX,
                    mouseY,
                    bulletType,
                    id,
                    corresponding_credits,
                    oldBet,
                    seat,
                    0, -1);

                // 減金幣
                if (PlayerUIManager.Instance.GetPlayerUICtrl(seat).GetUiMoney() >= oldBet)
                {
                    PlayerUIManager.Instance.PreCountUIPlayerMoney(seat, -1 * player.bet_value);
                }
            }
            else
            {
                // The main player's shot was already deducted in Shoot, so only the pending entry
                // is removed here. The panel then takes the server's balance.
                m_GameSystem.RemoveMoneyFromList(-1 * player.bet_value, true, ValriZo.CreditType.shoot, ValriZo.ItemType.Coin);
                // 以server回傳的金額為主
                if (PopWindow_Global.Instance != null)
                {
                    PopWindow_Global.Instance.UISignalPanel.SetServerCoin(corresponding_credits);
                }
            }
        }
        #endregion

        #region lock shoot
        /// <summary>
        /// 鎖定射擊
        /// </summary>
        /// <param name="fish_id"></param>
        /// <param name="id"></param>
        public void LockShoot(int fish_id, String id)
        {
            var myPlayer = ValriZo.Global.Instance.GameClient().getGameSystem().getMainPlayer();
            var seatID = myPlayer.seat;

            var data = new JSON();
            data[m_WeaponData.id] = id;
            data[m_WeaponData.seat] = seatID;
            data[m_WeaponData.fish_id] = fish_id;

            // Same flow as Shoot, but the request names a fish instead of screen coordinates, and
            // the pending entry uses the lockShoot credit type.
            Send(m_WeaponSystemCmd.lock_shoot, data);

            m_GameSystem.AddMoneyToList(-1 * myPlayer.bet_value, true, ValriZo.CreditType.lockShoot, 0, ValriZo.ItemType.Coin);
        }

        public void onLockShoot(JSON data)
        {
            var fish_id = data.ToInt(m_WeaponData.fish_id);
            var id = data.ToString(m_WeaponData.id);
            var seat = data.ToInt(m_WeaponData.seat);
            var corresponding_credits = data.ToDouble(m_WeaponData.credits);
            var player = m_GameSystem.getPlayer(seat);
            if (player == null)
            {
                return; // ignore
            }
            

            var bulletType = player.weapon;
            var oldBet = player.bet_value;

            if (seat != m_GameSystem.getMainPlayerSeat())
            {
                // Remote lock shots are replayed with zero coordinates and the fish ID as target.
                // Unlike onShoot, the seat's displayed money is reduced without checking it first.
                ReceiveShootRequestCallback(
                    0,
                    0,
                    bulletType,
                    id,
                    corresponding_credits,
                    oldBet,
                    seat,
                    0, fish_id);

                // 減金幣
                PlayerUIManager.Instance.PreCountUIPlayerMoney(seat, -1 * player.bet_value);
            }
            else
            {
                m_GameSystem.RemoveMoneyFromList(-1 * player.bet_value, true, ValriZo.CreditType.lockShoot, ValriZo.ItemType.Coin);
            }
        }
        #endregion

        /// <summary>
        /// 點殺
        /// </summary>
        /// <param name="id"></param>
        /// <param name="fishes"></param>
        public void Blast(String id, List<int> fishes)
        {
            var seatID = m_GameSystem.getMainPlayerSeat();
            var data = new JSON();
            data[m_WeaponData.id] = id;
            data[m_WeaponData.seat] = seatID;
            data[m_WeaponData.fish_id_list] = fishes;

            // Only the request is sent; no money changes locally until onBlast.
            Send(m_WeaponSystemCmd.blast, data);
        }

        public void onBlast(JSON data)
        {
            var id = data.ToString(m_WeaponData.id);
            var seat = data.ToInt(m_WeaponData.seat);
            var bet = data.ToInt(m_WeaponData.bet);
            var credits = data.ToDouble(m_WeaponData.credits);
            var dead = data.ToJSON(m_WeaponData.fish_dead_dict);
            // 如果是受到阻隔，可能造成player為null
            var player = m_GameSystem.getPlayer(seat);
            if (player == null)
            {
                return; // ignore
            }

            // 以server回傳的金額為主
            if (seat == m_GameSystem.getMainPlayerSeat() && PopWindow_Global.Instance != null)
            {
                // For the main player, the panel shows the server's credit total before any fish
                // are processed.
                PopWindow_Global.Instance.UISignalPanel.SetServerCoin(credits);
            }
            List<DieFishData> list = new List<DieFishData>();

            // Each key of the dead-fish table is a server fish ID. Each value holds odds, coin
            // win, gem and an optional item table.
            foreach (var obj in dead.fields)
            {
                int sid = Convert.ToInt32(obj.Key);
                int odds = 0;
                int coin = 0;
                int gem = 0;
                JSON itemobjdict = null;


                var v = (JSON)obj.Value;
                odds = v.ToInt(m_WeaponData.odds);
                coin = v.ToInt(m_WeaponData.coin);
                gem = v.ToInt(m_WeaponData.gem);
                itemobjdict = v.ToJSON(m_WeaponData.item_dict);

                DieFishData data1 = new DieFishData();
                data1.Sid = sid;
                data1.Wins = coin;
                data1.Odds = odds;
                data1.Gem = gem;

                if (itemobjdict != null)
                {
                    data1.Item = new List<DieFishData.item>();
                    foreach (var item_obj in itemobjdict.fields)
                    {
                        // Keys and quantities go through Convert.ToInt16, so a value outside
                        // -32768 to 32767 throws OverflowException and stops handling the rest of
                        // the reply.
                        int itemId = Convert.ToInt16(item_obj.Key);
                        int quan = Convert.ToInt16(item_obj.Value);

                        data1.AddItem(itemId, quan);
                    }
                }

                list.Add(data1);

                
                // Marks the local fish as killed by this seat. With no local fish, the win goes
                // straight to the seat's UI and player coin. With one, only the main player's win
                // on an ordinary fish is queued here; other seats and feature fish get nothing in
                // this loop.
                Fish2D fish2D = FishMaintainer.Instance.SetFishKillPlayerByServerID(sid, seat);
                if (fish2D == null)
                {
                    PlayerUIManager.Instance.UpdateUIPlayerMoney(seat, data1.Wins);
                    m_GameSystem.getPlayer(seat).coin += data1.Wins;
                }
                else
                {
                    if (seat == m_GameSystem.getMainPlayerSeat())
                    {
                        if (IsCustomFeatureFish(fish2D) == false)
                        {
                            m_GameSystem.AddMoneyToList(data1.Wins, false, CreditType.None, credits, ValriZo.ItemType.Coin);
                        }
                    }
                }
            }

            // The list still holds every reported fish, including those without a local fish;
            // HitFishRequestCallback filters them.
            HitFishRequestCallback(credits, id, list, bet, seat);
        }
        #region gun upgrade
        public void onPressBetUpgrade()
        {
            // Sends the upgrade request with no payload; the answer arrives in onBetUpgrade.
            Send("bet_upgrade", null);
        }

        public void onBetUpgrade(JSON data)
        {
            // A failed upgrade only logs; gem, reward and event are left untouched.
            bool ok = data.ToBoolean("ok");
            if (!ok)
            {
                // 升級失敗
                Debug.Log("Upgrade bet fail");
                return;
            }
            //大炮-升級
            int bet_type_max = data.ToInt("bet_type_max");
            int gem = data.ToInt("gem");

            //設置鑽石
            Player p = m_GameSystem.getMainPlayer();
            p.gem = gem;

           // The new top bet level selects a table row, and its RewardGold is queued as a coin
           // gain with no credit type; a row giving 500 adds 500.
           var item = EntityLibrary.TableManager.GetBetLevel((uint)bet_type_max);
           int reward = item.RewardGold;
          

            m_GameSystem.AddMoneyToList(reward, false, ValriZo.CreditType.None, 0, ValriZo.ItemType.Coin);
            if (BetUpgradeEvent != null)
            {
                BetUpgradeEvent(bet_type_max);
            }
        }
        #endregion

        public void OnReceiveClubMessage(String Cmd, IEventClubMember Sender, EventArgs Args, Action<string, IEventClubMember, EventArgs> CallBack = null)
        {
        }
        public void onGunInfo()
        {
            var myPlayer = ValriZo.Global.Instance.GameClient().getGameSystem().getMainPlayer();
            var seatID = myPlayer.seat;

            var data = new JSON();
            data["seat"] = seatID;

            // Asks for the main player's weapon list; onReGunInfo passes the returned "info" array
            // to WeaponListEvent.
            Send("weapon_info", data);
        }

        public void onReGunInfo(JSON data)
        {
            var infos = data.ToArray<JSON>("info");

            if (WeaponListEvent != null)
            {
                WeaponListEvent(infos);
            }
        }

        /// <summary>
        /// 接收到射擊的工具
        /// </summary>
        /// <param name='iMouseX'>
        /// mouse x 座標
        /// </param>
        /// <param name='iMouseY'>
        /// mouse y 座標
        /// </param>
        /// <param name='iBulletType'></param>
        /// <param name="strBulletID"></param>
        /// <param name="dFishCredit"></param>
        /// <param name="iBet"></param>
        /// <param name="iSeatID"></param>
        /// <param name="dResponseTimeMS"></param>
        private void ReceiveShootRequestCallback(int iMouseX, int iMouseY, int iBulletType, string strBulletID, double dFishCredit, int iBet, int iSeatID, double dResponseTimeMS, int target)
        {
            // Forwards the shot to WeaponManager with the bullet type in both type positions and
            // an empty string. target is -1 for a normal shot and a fish ID for a lock shot.
            WeaponManager.Instance.OtherPlayerShootData(new Vector3(iMouseX, iMouseY, 0), iBulletType, strBulletID, iBulletType, iSeatID, iBet, string.Empty, target);
        }

        /// <summary>
        /// 送出击中鱼的消息
        /// </summary>
        /// <param name='strBulletID'>
        /// 子弹的ID
        /// </param>
        /// <param name='iBulletType'>
        /// 子弹类型
        /// </param>
        public void SendHitRequest(string strBulletID, int iBulletType, List<int> veciFishID)
        {
            // A null or empty list logs an error and sends nothing; otherwise the hit goes out as
            // a blast request.
            if (veciFishID == null || veciFishID.Count == 0)
            {
                Debug.LogError("[ArkSystemHandler]HitRequest fish id list is null");
                return;
            }
            Blast(strBulletID, veciFishID);
        }

        /// <summary>
        /// 击中鱼的处理
        /// </summary>
        /// <param name='FishCredit'>
        /// 鱼的价格
        /// </param>
        /// <param name='strBulletID'>
        /// 子弹的ID
        /// </param>
        /// <param name='dieFishArray'>
        /// 死亡鱼讯息的阵列
        /// </param>
        /// <param name="iSeatID"></param>
        public void HitFishRequestCallback(double FishCredit, string strBulletID, List<DieFishData> dieFishArray, int iBet, int iSeatID = -1)
        {

            //receive no data
            if (dieFishArray == null || dieFishArray.Count == 0)
            {
                // Empty input returns before any event or kill is raised.
                return;
            }

            List<DieFishData> fishesData = new List<DieFishData>();

            FishDieEventArgs FishEventArgs = new FishDieEventArgs();
            FishEventArgs.PlaySeat = iSeatID;
            FishEventArgs.DieFishDataList.Clear();
            FishEventArgs.BulletID = strBulletID;
            FishEventArgs.FishCredits = FishCredit;
            FishEventArgs.creditType = CreditType.blast;
            int maxDoubleOdds = 0;
            bool isDoubleFish = false;
            for (int i = 0; i < dieFishArray.Count; i++)
            {
                var sid = dieFishArray[i].Sid;
                var subType = dieFishArray[i].SubType;
                // Looks up each fish again by server ID. An entry without a local fish, or any
                // entry when the bet is 0, is only logged and left out of both output lists.
                Fish2D fish2D = FishMaintainer.Instance.SetFishKillPlayerByServerID(sid, iSeatID);
                if (fish2D != null && iBet != 0)
                {
                    if (IsCustomFeatureFish(fish2D))
                    {
                        // Only the special fish itself is skipped; later fish are still handled.
                        continue;
                    }

                    dieFishArray[i].Type = (int)fish2D.type;
                    dieFishArray[i].SubType = (int)fish2D.SubType;
                    dieFishArray[i].Pos = fish2D.transform.position;
                    dieFishArray[i].Kind = (int)fish2D.kind;

                    // Tracks the highest odds among double and boss fish, and whether any double
                    // fish was hit. A double fish at 30, a boss at 50 and an ordinary fish at 100
                    // give maxDoubleOdds 50 and isDoubleFish true.
                    if (FishRules.IsDoubleFish((Fish2D.enumFishKind)dieFishArray[i].Kind) ||
                        FishRules.IsBossFish((Fish2D.enumFishKind)dieFishArray[i].Kind))
                    {
                        if (dieFishArray[i].Odds > maxDoubleOdds)
                        {
                            maxDoubleOdds = dieFishArray[i].Odds;
                        }
                        if (FishRules.IsDoubleFish((Fish2D.enumFishKind)dieFishArray[i].Kind))
                        {
                            isDoubleFish = true;
                        }
                    }
                    // Both lists receive the same entry objects in the same order, so index i
                    // names the same fish in each below.
                    FishEventArgs.DieFishDataList.Add(dieFishArray[i]);

                    fishesData.Add(dieFishArray[i]);
                }
                else
                {
                    Debug.LogWarning("[WeaponSystem] HitFishRequestCallback fish2D is null:" + i + ", sid:" + sid + ", subType:" + subType+", iBet: "+iBet);
                }
            }

            // 表演停留時間
            bool showTimeCountdown = false;
            float showTime = 0;
            // The input must hold more than one fish, come from the main player and include a
            // double fish. Then every fish shares one stay time based on maxDoubleOdds; otherwise
            // each fish gets its own from GetFishStayTime.
            if (dieFishArray.Count > 1 && iSeatID == GameClient.Instance.getGameSystem().getMainPlayerSeat() && isDoubleFish)
            {
                showTimeCountdown = true;
                showTime = FishMaintainer.Instance.GetFishStayTime(showTimeCountdown, false, maxDoubleOdds);
            }
            for (int i = 0; i < FishEventArgs.DieFishDataList.Count; i++)
            {
                float stayTime = 0;
                if (showTimeCountdown)
                {
                    stayTime = showTime;
                }
                else
                {
                    stayTime = FishMaintainer.Instance.GetFishStayTime(false, FishRules.IsWinningsFish((Fish2D.enumFishKind)dieFishArray[0].Kind), dieFishArray[i].Odds);
                }
                FishEventArgs.DieFishDataList[i].ShowAwardsTime = stayTime;
                fishesData[i].ShowAwardsTime = stayTime;
            }

            // The event is raised only when at least one fish passed the filtering.
            if (FishEventArgs.DieFishDataList.Count > 0)
            {
                FishDieEvent(FishEventArgs);
            }
            if (FishMaintainer.Instance == null)
            {
                Debug.LogError(this.GetType().Name + " HitFishRequestCallback FishMaintainer.Instance is null!!");
            }
            else if (fishesData.Count > 0)
            {
                // Passes the filtered fish to FishMaintainer with the seat and bet.
                FishMaintainer.Instance.KillFishes(iSeatID, iBet, fishesData);
            }
        }

        void OnDestroy()
        {
        }

        /// <summary>
        /// 是否為自訂特色魚 (小鱉蟹:爆破、伶月蟹:激光、大鉞蟹:螺旋槳、巨爆蟹:炸彈、閃電鯊:閃電、小風暴)
        /// </summary>
        /// <param name="Fish"></param>
        /// <returns></returns>
        private bool IsCustomFeatureFish(Fish2D Fish)
        {
            // Five crab and shark types, plus the wind special subtype, count as feature fish;
            // every other fish returns false.
            switch (Fish.type)
            {
                case Fish2D.enumFishType.enumType_BombCrab:
                case Fish2D.enumFishType.enumType_LaserCrab:
                case Fish2D.enumFishType.enumType_DrillCrab:
                case Fish2D.enumFishType.enumType_MultiBombCrab:
                case Fish2D.enumFishType.enumType_FlashShark:
                    return true;

                default: break;
            }

            if (Fish.SubType == Fish2D.enumFishSubType.SpecialFish_Wind)
            {
                return true;
            }

            return false;
        }

        //強制清空timeout計時器
        public void ClearTimeoutMap()
        {
            // Resets the warning counter and empties the timeout map.
            m_iWarningTimes = 0;
            m_TimeoutMap.Clear();
        }
    }
}
