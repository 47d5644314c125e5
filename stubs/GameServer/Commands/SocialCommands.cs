// Stand-in for the game's servers: friends, gifts, coupons, presents, decorations, invites and ranks between the players the stand-in keeps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
    /// <summary>
    /// Registers each handler on the CommandRouter under its command name, and several names share
    /// a handler. Each handler reads request fields from c.D, changes the calling player c.P and
    /// other players found in c.W, and returns a Reply.Ok or Reply.Error JSON object. Friendship is
    /// kept two-sided by hand: every change writes both players' Friends, RequestsSent and
    /// RequestsReceived, and adding a player who has already sent a request makes the two friends
    /// at once. Gifts, coupons, presents and decorations are stored on the receiving player and
    /// removed when collected, with gift caps checked after ResetDailyCounters and daily gift state
    /// keyed by Player.Today. Rank handlers sort every player in the world on each call, and
    /// GlobalRank keeps the ranks it last returned for each sort and range in c.W.RanksShown so it
    /// can report how many places each player has gained.
    /// </summary>
    internal static class SocialCommands
    {
        /// <summary>Friend status in friend lists: 1 no relation, 2 waiting for an answer, 3 friends.</summary>
        const int NoRelation = 1, Waiting = 2, Confirmed = 3;

        /// <summary>gift_status bits: 1 = a gift was sent to this friend today, 2 = a gift from this friend waits.</summary>
        const int SentToday = 1, HasGift = 2;

        const int GiftCoins = 1000;
        const int GiftTypes = 4, GiftUnits = 5;     // gift types FreeSpinX1..X10; the client counts 5 per gift
        const int MaxFriends = 200;

        public static void Register(CommandRouter r)
        {
            r.Add("GET_FRIENDS", GetFriends);
            r.Add("ADD_FRIEND", AddFriend);
            r.Add("ACCEPT_FRIEND", AcceptFriend);
            r.Add("CONFIRM_FRIEND", c => Answer(c, true));
            r.Add("DEL_FRIEND", DelFriend);
            r.Add("ADD_MULTI_FRIEND", AddMultiFriend);
            r.Add("GET_TARGET_FRIEND_STATUS", TargetStatus);
            r.Add("GET_PERSONAL_INFO", PersonalInfo);
            r.Add("GET_GIFT_INFO", GetGiftInfo);
            r.Add("SEND_GIFT", SendGift);
            r.Add("COLLECT_GIFT", CollectGift);
            r.Add("GIVE_PRESENT", GivePresent);
            r.Add("GET_COUPONS", GetCoupons);
            r.Add("COLLECT_COUPON", CollectCoupon);
            r.Add("SHARE_LUCK", ShareCoupon);
            r.Add("SHARE_COUPON", ShareCoupon);
            r.Add("GET_SOCIAL_NOTICE", Notice);
            r.Add("SOCIAL_NETWORK_GET_DECO_SETTING", DecoSetting);
            r.Add("SOCIAL_NETWORK_GIVE_DECO", GiveDeco);
            r.Add("SOCIAL_NETWORK_GET_REC_DECO_HISTORY", DecoHistory);
            r.Add("GET_GLOBAL_RANK", GlobalRank);
            r.Add("GET_SLOT_RANK", SlotRank);
            r.Add("SEND_FACEBOOK_INVITE_NAME", InviteNames);
            r.Add("GET_FACEBOOK_ALREADY_INVITOR_NAME", AlreadyInvited);
            r.Add("GET_INVITE_REWARD", InviteReward);
            r.Add("GET_ARK_USER_DATA", ArkUserData);
            r.Add("GET_HONOR_LIST", HonorList);
        }

        static int Relation(Player me, string otherId) =>
            me.Friends.Contains(otherId) ? Confirmed :
            me.RequestsSent.Contains(otherId) || me.RequestsReceived.Contains(otherId) ? Waiting : NoRelation;

        static int GiftStatus(Player me, Player friend)
        {
            int s = 0;
            if (me.GiftSentDay.TryGetValue(friend.ArkId, out var day) && day == Player.Today) s |= SentToday;
            if (me.Gifts.Any(g => g.FromId == friend.ArkId)) s |= HasGift;
            return s;
        }

        static Player FindByIdOrFb(Ctx c, string id, string fb)
        {
            if (!string.IsNullOrEmpty(id)) return c.W.Find(id);
            if (!string.IsNullOrEmpty(fb)) return c.W.Players.Values.FirstOrDefault(p => p.FbId == fb);
            return null;
        }

        // ---------------------------------------------------------------- friends

        static JsonObject GetFriends(Ctx c)
        {
            var me = c.P;
            me.ResetDailyCounters();
            var ids = me.Friends.Concat(me.RequestsReceived).Concat(me.RequestsSent).Distinct().ToList();
            var people = ids.Select(c.W.Find).Where(p => p != null).ToList();
            int sort = c.D.Int("sort_by");
            people = sort switch
            {
                1 => people.OrderByDescending(p => p.Level).ToList(),
                2 => people.OrderByDescending(p => p.Balance).ToList(),
                _ => people.OrderByDescending(p => Relation(me, p.ArkId)).ThenBy(p => p.Nickname).ToList(),
            };
            int skip = Math.Max(0, c.D.Int("skip")), limit = c.D.Int("limit", 0);
            var page = people.Skip(skip).Take(limit > 0 ? limit : int.MaxValue);
            var list = Js.List(page.Select(f => (JsonNode)new JsonObject
            {
                ["friend_id"] = f.ArkId,
                ["third_party_info"] = f.ThirdPartyInfo(),
                ["name"] = f.NameBlock(),
                ["status"] = Relation(me, f.ArkId),
                ["level"] = f.Level,
                ["balance"] = f.Balance,
                ["gift_status"] = GiftStatus(me, f),
                ["today_deco_amount"] = f.TodayDecoAmount,
            }));
            return Reply.Ok(new JsonObject { ["total"] = people.Count, ["max_friend_space"] = MaxFriends, ["friend_list"] = list });
        }

        static JsonObject AddFriend(Ctx c)
        {
            var me = c.P;
            var other = FindByIdOrFb(c, c.D.Str("friend_id"), c.D.Str("fb_id"));
            if (other == null) return Reply.Error(Status.NotFound, "no such player");
            if (other.ArkId == me.ArkId) return Reply.Error(Status.Failed, "cannot add yourself");
            if (me.Friends.Contains(other.ArkId)) return Reply.Error(Status.NotReady, "already friends");
            if (me.Friends.Count >= MaxFriends) return Reply.Error(Status.Locked, "friend list full");
            if (me.RequestsReceived.Contains(other.ArkId)) return MakeFriends(me, other, new JsonObject());
            me.RequestsSent.Add(other.ArkId);
            other.RequestsReceived.Add(me.ArkId);
            return Reply.Ok(new JsonObject { ["friend_id"] = other.ArkId, ["status"] = Waiting });
        }

        static JsonObject MakeFriends(Player me, Player other, JsonObject extra)
        {
            me.RequestsReceived.Remove(other.ArkId);
            me.RequestsSent.Remove(other.ArkId);
            other.RequestsSent.Remove(me.ArkId);
            other.RequestsReceived.Remove(me.ArkId);
            me.Friends.Add(other.ArkId);
            other.Friends.Add(me.ArkId);
            extra["friend_id"] = other.ArkId;
            extra["status"] = Confirmed;
            extra["gift_status"] = GiftStatus(me, other);
            return Reply.Ok(extra);
        }

        static JsonObject AcceptFriend(Ctx c) => Answer(c, c.D.Bool("is_accepted", true));

        static JsonObject Answer(Ctx c, bool accept)
        {
            var me = c.P;
            var other = c.W.Find(c.D.Str("friend_id"));
            if (other == null || !me.RequestsReceived.Contains(other.ArkId)) return Reply.Error(Status.NotFound, "no request from this player");
            if (!accept)
            {
                me.RequestsReceived.Remove(other.ArkId);
                other.RequestsSent.Remove(me.ArkId);
                return Reply.Ok(new JsonObject { ["friend_id"] = other.ArkId, ["status"] = NoRelation, ["gift_status"] = 0 });
            }
            return MakeFriends(me, other, new JsonObject());
        }

        static JsonObject DelFriend(Ctx c)
        {
            var me = c.P;
            string id = c.D.Str("friend_id");
            bool known = me.Friends.Remove(id) | me.RequestsSent.Remove(id) | me.RequestsReceived.Remove(id);
            var other = c.W.Find(id);
            if (other != null)
            {
                other.Friends.Remove(me.ArkId);
                other.RequestsSent.Remove(me.ArkId);
                other.RequestsReceived.Remove(me.ArkId);
            }
            if (!known) return Reply.Error(Status.NotFound, "not a friend");
            return Reply.Ok(new JsonObject { ["friend_id"] = id });
        }

        /// <summary>The player's social-network friends who play: each becomes a friend (type 1 = Facebook ids).</summary>
        static JsonObject AddMultiFriend(Ctx c)
        {
            var me = c.P;
            var list = new JsonArray();
            foreach (var fb in c.D.StrList("id_code_list"))
            {
                var other = c.W.Players.Values.FirstOrDefault(p => p.FbId == fb && p.ArkId != me.ArkId);
                int status = 0;
                if (other != null)
                {
                    me.Friends.Add(other.ArkId);
                    other.Friends.Add(me.ArkId);
                    status = Confirmed;
                }
                list.Add(new JsonObject { ["fb_id"] = fb, ["friend_id"] = other?.ArkId ?? string.Empty, ["status"] = status });
            }
            return Reply.Ok(new JsonObject { ["friend_list"] = list });
        }

        static JsonObject TargetStatus(Ctx c)
        {
            string id = c.D.Str("target_id");
            if (c.W.Find(id) == null) return Reply.Error(Status.NotFound, "no such player");
            int rel = id == c.P.ArkId ? 0 : Relation(c.P, id);
            return Reply.Ok(new JsonObject { ["target_id"] = id, ["friend_relationship"] = rel });
        }

        static JsonObject PersonalInfo(Ctx c)
        {
            var other = c.W.Find(c.D.Str("user_id"));
            if (other == null) return Reply.Error(Status.NotFound, "no such player");
            var view = other.PublicView();
            view["balance"] = other.Balance;
            view["ticket"] = other.Ticket;
            view["vip"] = other.Vip();
            view["button_friend_relationship"] = other.ArkId == c.P.ArkId ? 0 : Relation(c.P, other.ArkId);
            view["total_win"] = other.TotalWin;
            view["max_win"] = other.MaxSingleWin;
            view["total_rec_deco"] = other.TotalRecDeco;
            return Reply.Ok(view);
        }

        // ---------------------------------------------------------------- gifts

        /// <summary>gift_amount_up_bound: one row per gift type (row = gift_tid = PropsInfo.PropsType 0..3),
        /// [type, collected today, daily limit]; a gift counts GiftUnits, the limit grows with the VIP tier.</summary>
        static JsonArray GiftLimits(Player p)
        {
            p.ResetDailyCounters();
            return Js.List(Enumerable.Range(0, GiftTypes).Select(t => (JsonNode)Js.Ints(new[] { t, p.GiftCollected[t], GiftLimit(p) })));
        }

        static int GiftLimit(Player p) => (20 + 10 * p.VipType) * GiftUnits;

        static JsonObject GetGiftInfo(Ctx c)
        {
            var me = c.P;
            int skip = Math.Max(0, c.D.Int("skip")), limit = c.D.Int("limit", 0);
            var page = me.Gifts.OrderBy(g => g.Time).Skip(skip).Take(limit > 0 ? limit : int.MaxValue);
            var list = Js.List(page.Select(g =>
            {
                var from = c.W.Find(g.FromId);
                return (JsonNode)new JsonObject
                {
                    ["nickname"] = from?.Nickname ?? string.Empty,
                    ["fb_id"] = from?.FbId ?? string.Empty,
                    ["friend_id"] = g.FromId,
                    ["gift_uid"] = g.Uid,
                    ["gift_tid"] = g.Tid,
                    ["gift_amount"] = g.Amount,
                    ["today_deco_amount"] = from?.TodayDecoAmount ?? 0,
                };
            }));
            return Reply.Ok(new JsonObject { ["gift_amount_up_bound"] = GiftLimits(me), ["gift_list"] = list, ["total"] = me.Gifts.Count });
        }

        static JsonObject SendGift(Ctx c)
        {
            var me = c.P;
            var sent = new JsonArray();
            var refused = new JsonArray();
            foreach (var id in c.D.StrList("friend_id"))
            {
                var friend = c.W.Find(id);
                if (friend == null || !me.Friends.Contains(id) || (me.GiftSentDay.TryGetValue(id, out var d) && d == Player.Today))
                {
                    refused.Add(id);
                    continue;
                }
                me.GiftSentDay[id] = Player.Today;
                friend.Gifts.Add(new Gift { Uid = "G" + c.W.Serial(), FromId = me.ArkId, Tid = 0, Amount = GiftCoins, Time = World.NowSec });
                sent.Add(id);
            }
            var data = new JsonObject { ["success_list"] = sent, ["fail_list"] = refused };
            if (sent.Count == 0) return Reply.Error(Status.NotReady, "no gift could be sent", data);
            return Reply.Ok(data);
        }

        static JsonObject CollectGift(Ctx c)
        {
            var me = c.P;
            var collected = new JsonArray();
            var failed = new JsonArray();
            double coins = 0;
            foreach (var uid in c.D.StrList("gift_uid"))
            {
                var g = me.Gifts.FirstOrDefault(x => x.Uid == uid);
                me.ResetDailyCounters();
                int tid = Math.Clamp(g?.Tid ?? 0, 0, GiftTypes - 1);
                if (g == null || me.GiftCollected[tid] + GiftUnits > GiftLimit(me)) { failed.Add(uid); continue; }
                me.GiftCollected[tid] += GiftUnits;
                me.Gifts.Remove(g);
                coins += g.Amount;
                collected.Add(uid);
            }
            if (collected.Count == 0) return Reply.Error(Status.NotFound, "no gift could be collected", new JsonObject { ["success_list"] = collected, ["fail_list"] = failed });
            me.Balance += coins;
            return Reply.Ok(new JsonObject { ["success_list"] = collected, ["fail_list"] = failed, ["amount"] = coins, ["balance"] = me.Balance, ["user_info"] = me.UserInfo() });
        }

        /// <summary>Gives coins (or gems) to another player; the receiver gets them through RECEIVE_PRESENT.</summary>
        static JsonObject GivePresent(Ctx c)
        {
            var me = c.P;
            var other = c.W.Find(c.D.Str("user_id"));
            if (other == null || other.ArkId == me.ArkId) return Reply.Error(Status.NotFound, "no such player");
            double cost = c.D.Dbl("cost_amount");
            string type = c.D.Str("gift_type", "coin");
            if (cost <= 0) return Reply.Error(Status.Failed, "bad amount");
            bool gems = type == "ticket" || type == "gem";
            if (gems ? me.Ticket < cost : me.Balance < cost) return Reply.Error(gems ? Status.NoTickets : Status.NoCoins, "not enough");
            if (gems) me.Ticket -= (int)cost; else me.Balance -= cost;
            other.Presents.Add(new Present { GiverId = me.ArkId, Coin = gems ? cost * 1000 : cost, Ticket = 0, GiftType = 0 });
            return Reply.Ok(new JsonObject { ["user_id"] = other.ArkId, ["balance"] = me.Balance, ["ticket"] = me.Ticket, ["gift_type"] = type, ["option"] = c.D.Str("option") });
        }

        // ---------------------------------------------------------------- coupons (a friend's shared luck)

        static JsonObject GetCoupons(Ctx c)
        {
            var me = c.P;
            me.Coupons.RemoveAll(x => x.ExpireAt < World.NowSec);
            return Reply.Ok(Js.List(me.Coupons.Select(x =>
            {
                var from = c.W.Find(x.FromId);
                return (JsonNode)new JsonObject
                {
                    ["coupon_id"] = x.Id,
                    ["type"] = 1,
                    ["game_id"] = string.Empty,
                    ["nickname"] = from?.Nickname ?? string.Empty,
                    ["friend_id"] = x.FromId,
                    ["limited_times"] = 1,
                    ["data_value"] = x.Coin,
                    ["win_amount"] = x.Coin,
                    ["today_deco_amount"] = from?.TodayDecoAmount ?? 0,
                };
            })));
        }

        static JsonObject CollectCoupon(Ctx c)
        {
            var me = c.P;
            string id = c.D.Str("coupon_id");
            var coupon = me.Coupons.FirstOrDefault(x => x.Id == id);
            if (coupon == null) return Reply.Error(Status.NotReady, "coupon already collected", new JsonObject { ["coupon_id"] = id });
            if (coupon.ExpireAt < World.NowSec)
            {
                me.Coupons.Remove(coupon);
                return Reply.Error(Status.Expired, "coupon expired", new JsonObject { ["coupon_id"] = id });
            }
            me.Coupons.Remove(coupon);
            me.Balance += coupon.Coin;
            return Reply.Ok(new JsonObject { ["coupon_id"] = id, ["amount"] = coupon.Coin, ["balance"] = me.Balance });
        }

        /// <summary>Shares a big win: every friend gets a coupon worth a share of the player's biggest single win.</summary>
        static JsonObject ShareCoupon(Ctx c)
        {
            var me = c.P;
            double value = Math.Max(500, Math.Round(me.MaxSingleWin * 0.05));
            int n = 0;
            foreach (var f in me.Friends.Select(c.W.Find).Where(f => f != null))
            {
                f.Coupons.Add(new Coupon { Id = "C" + c.W.Serial(), Coin = value, FromId = me.ArkId, ExpireAt = World.NowSec + 86400 });
                n++;
            }
            return Reply.Ok(new JsonObject { ["coupon_id"] = c.D.Str("coupon_id"), ["shared_to"] = n, ["value"] = value });
        }

        static JsonObject Notice(Ctx c) => Reply.Ok(new JsonObject
        {
            ["count_gift_to_be_collect"] = c.P.Gifts.Count,
            ["count_friend_to_be_confirm"] = c.P.RequestsReceived.Count,
            ["count_coupon_to_be_collect"] = c.P.Coupons.Count,
        });

        // ---------------------------------------------------------------- decorations

        static JsonObject DecoSetting(Ctx c)
        {
            c.P.ResetDailyCounters();
            return Reply.Ok(new JsonObject
            {
                ["deco_list"] = Social.Decorations.Catalog()["deco_list"].Clone(),
                ["today_deco_amount"] = c.P.TodayDecoAmount,
                ["total_send_deco"] = c.P.TotalSendDeco,
                ["total_rec_deco"] = c.P.TotalRecDeco,
                ["balance"] = c.P.Balance,
                ["ticket"] = c.P.Ticket,
            });
        }

        static JsonObject GiveDeco(Ctx c)
        {
            var me = c.P;
            var other = c.W.Find(c.D.Str("user_id"));
            if (other == null || other.ArkId == me.ArkId) return Reply.Error(Status.NotFound, "no such player");
            var deco = Social.Decorations.Find(c.D.Int("decoration_id"));
            if (deco == null) return Reply.Error(Status.NotFound, "no such decoration");
            if (me.Ticket < deco.Price) return Reply.Error(Status.NoTickets, "not enough gems");
            me.Ticket -= deco.Price;
            me.TotalSendDeco++;
            other.ResetDailyCounters();
            other.TodayDecoAmount++;
            other.TotalRecDeco++;
            var record = new JsonObject
            {
                ["giver_id"] = me.ArkId,
                ["giver_name"] = me.Nickname,
                ["giver_third_party_info"] = me.ThirdPartyInfo(),
                ["deco_name"] = deco.Name,
                ["deco_pic"] = deco.Id,
                ["send_message"] = c.D.Str("message"),
                ["time"] = World.NowSec,
            };
            other.DecoHistory.Add(record);
            other.PendingPromos.Add(new JsonObject { ["promo_id"] = (int)c.W.Serial(), ["view_type"] = "SEND_DECORATION", ["promo_map"] = new JsonArray(), ["data"] = record.Clone() });
            return Reply.Ok(new JsonObject { ["user_id"] = other.ArkId, ["decoration_id"] = deco.Id, ["ticket"] = me.Ticket, ["total_send_deco"] = me.TotalSendDeco });
        }

        static JsonObject DecoHistory(Ctx c) => Reply.Ok(new JsonObject
        {
            ["history_list"] = Js.List(c.P.DecoHistory.AsEnumerable().Reverse().Take(50).Select(x => x.Clone())),
            ["total_rec_deco"] = c.P.TotalRecDeco,
        });

        // ---------------------------------------------------------------- ranks

        /// <summary>sort_by: 0 exp (level), 1 biggest single win, 2 total win, 3 decorations sent, 4 decorations received, 5 the range's contest points.</summary>
        static double Score(Player p, int sort, int range = 0) => sort switch
        {
            5 => p.ContestPoints.GetValueOrDefault(Contest.ContestBook.RangeSn(range)),
            1 => p.MaxSingleWin,
            2 => p.TotalWin,
            3 => p.TotalSendDeco,
            4 => p.TotalRecDeco,
            _ => p.Exp,
        };

        const int WeeklyVipLimit = 1, ContestGamesPerDay = 100;

        static JsonObject GlobalRank(Ctx c)
        {
            int sort = c.D.Int("sort_by");
            int range = c.D.Int("range");
            var ranked = c.W.Players.Values.OrderByDescending(p => Score(p, sort, range)).ThenBy(p => p.ArkId).ToList();
            int skip = Math.Max(0, c.D.Int("skip")), limit = c.D.Int("limit", 50);
            if (!c.W.RanksShown.TryGetValue((sort, range), out var shown)) c.W.RanksShown[(sort, range)] = shown = new Dictionary<string, int>();
            var before = new Dictionary<string, int>(shown);
            string contest = Contest.ContestBook.RangeSn(range);
            var standing = Contest.ContestBook.PointRanking(c.W, contest);
            JsonObject Row(Player p, int rank)
            {
                var row = p.PublicView();
                row["rank"] = rank;
                row["score"] = Score(p, sort, range);
                row["join_games"] = p.ContestGames.GetValueOrDefault(Contest.ContestBook.DaySn(Player.Today));
                row["rank_variation"] = before.TryGetValue(p.ArkId, out int was) ? was - rank : 0;   // places gained since the last answer
                shown[p.ArkId] = rank;
                row["today_deco_amount"] = p.TodayDecoAmount;
                row["reward"] = new JsonObject { ["coin"] = Contest.ContestBook.ContestPrize(contest, standing.FindIndex(x => x.P == p) + 1), ["ticket"] = 0 };   // what the contest's end pays the place
                return row;
            }
            var list = Js.List(ranked.Skip(skip).Take(limit).Select((p, i) => (JsonNode)Row(p, skip + i + 1)));
            long now = World.NowSec;
            long dayLeft = 86400 - now % 86400;
            long weekLeft = 7 * 86400 - (now + 3 * 86400) % (7 * 86400);
            return Reply.Ok(new JsonObject
            {
                ["me"] = Row(c.P, ranked.IndexOf(c.P) + 1),
                ["rank_list"] = list,
                ["time_left"] = dayLeft,
                ["total_time"] = 86400,
                ["week_time_left"] = weekLeft,
                ["week_total_time"] = 7 * 86400,
                ["vip_limit"] = range == 1 ? WeeklyVipLimit : 0,   // the weekly league is for VIP players, the daily contest for all
                ["game_left"] = Math.Max(0, ContestGamesPerDay - c.P.ContestGames.GetValueOrDefault(Contest.ContestBook.DaySn(Player.Today))),
            });
        }

        static JsonObject SlotRank(Ctx c)
        {
            int game = c.D.Int("game_id");
            var ranked = c.W.Players.Values.Where(p => p.Slot?.GameId == game || game <= 0).OrderByDescending(p => p.MaxSingleWin).ToList();
            return Reply.Ok(new JsonObject
            {
                ["game_id"] = game,
                ["rank_list"] = Js.List(ranked.Take(Math.Max(1, c.D.Int("limit", 20))).Select((p, i) => { var v = p.PublicView(); v["rank"] = i + 1; v["score"] = p.MaxSingleWin; return (JsonNode)v; })),
            });
        }

        static JsonObject HonorList(Ctx c)
        {
            JsonObject Top(string title, Func<Player, double> score) => new JsonObject
            {
                ["title"] = title,
                ["top_list"] = Js.List(c.W.Players.Values.OrderByDescending(score).Take(3).Select(p => (JsonNode)p.PublicView())),
            };
            return Reply.Ok(new JsonObject
            {
                ["delay_time"] = 5,
                ["update_frequency"] = 300,
                ["honor_list"] = new JsonArray { Top("max_win", p => p.MaxSingleWin), Top("total_win", p => p.TotalWin), Top("level", p => p.Exp) },
            });
        }

        // ---------------------------------------------------------------- invites

        static readonly int[] InviteSteps = { 5, 10, 20 };
        static readonly int[] InviteCoins = { 5000, 15000, 40000 };

        static JsonArray InviteRewards(Player p) => Js.List(InviteSteps.Select((n, i) => (JsonNode)new JsonObject
        {
            ["count"] = n,
            ["coin"] = InviteCoins[i],
            ["state"] = p.TakenInviteRewards.Contains(i.ToString()) ? 2 : p.FacebookInviteNames.Count >= n ? 1 : 0,
        }));

        static JsonObject InviteNames(Ctx c)
        {
            var p = c.P;
            foreach (var n in c.D.StrList("facebook_name"))
                if (!p.FacebookInviteNames.Contains(n)) p.FacebookInviteNames.Add(n);
            return Reply.Ok(new JsonObject { ["after_already_send_amount"] = p.FacebookInviteNames.Count, ["after_reward_list"] = InviteRewards(p) });
        }

        static JsonObject AlreadyInvited(Ctx c) => Reply.Ok(new JsonObject
        {
            ["countdown_time"] = 7 * 86400 - World.NowSec % (7 * 86400),
            ["already_send_amount"] = c.P.FacebookInviteNames.Count,
            ["max_send_amount"] = InviteSteps.Last(),
            ["facebook_name"] = Js.Strs(c.P.FacebookInviteNames),
            ["reward_list"] = InviteRewards(c.P),
        });

        static JsonObject InviteReward(Ctx c)
        {
            var p = c.P;
            int i = c.D.Int("reward_id", -1);
            if (i < 0 || i >= InviteSteps.Length) return Reply.Error(Status.NotFound, "no such reward");
            if (p.FacebookInviteNames.Count < InviteSteps[i]) return Reply.Error(Status.NotReady, "not enough invites yet");
            if (!p.TakenInviteRewards.Add(i.ToString())) return Reply.Error(Status.NotReady, "reward already taken");
            p.Balance += InviteCoins[i];
            return Reply.Ok(new JsonObject { ["get_amount"] = InviteCoins[i], ["balance"] = p.Balance, ["reward_list"] = InviteRewards(p) });
        }

        /// <summary>The Ark account's third-party data (the client uses it to finish a Facebook login).</summary>
        static JsonObject ArkUserData(Ctx c)
        {
            var p = c.P;
            return Reply.Ok(new JsonObject
            {
                ["from_type"] = p.FromType,
                ["from_id"] = p.FromId,
                ["user_id"] = p.ArkId,
                ["id"] = p.FbId,
                ["name"] = p.Nickname,
                ["third_party_info"] = p.ThirdPartyInfo(),
            });
        }
    }
}
