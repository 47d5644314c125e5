// Stand-in for the game's servers: login, user and games info, and the lobby's opening requests (banners, pop-ups, promos, period rewards, presents, VIP, daily and link rewards).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Slots;

namespace GameServer.Commands
{
    internal static class Lobby
    {
        public static void Register(CommandRouter r)
        {
            r.Add("LOGIN", Login);
            r.Add("BIND_LOGIN", Login);
            r.Add("GET_USER_INFO", UserInfo);
            r.Add("GET_GAMES_INFO", GamesInfo);
            r.Add("GET_TABLE_GAMES_INFO", TableGamesInfo);
            r.Add("RESOLVE_TABLE_GAME", ResolveTableGame);
            r.Add("CLICK_TABLE_GAME", ClickTableGame);
            r.Add("GET_BANNER_INFO", Banners);
            r.Add("GET_POPUP_INFO", Popups);
            r.Add("GET_ADV_INFO", Adverts);
            r.Add("GET_PROMO_INFO", Promos);
            r.Add("GET_PERIOD_REWARD", PeriodReward);
            r.Add("GET_TOURNAMENT_REWARD", TourReward);
            r.Add("RECEIVE_PRESENT", ReceivePresent);
            r.Add("GET_VIP_INFO", VipInfo);
            r.Add("GET_DAILY_BONUS", DailyBonus);
            r.Add("GET_LINK_REWARD", LinkReward);
            r.Add("GET_NEWBIE_PACK_INFO", NewbiePack);
            r.Add("UPDATE_USER_INFO", UpdateUserInfo);
            r.Add("SET_USER_COUNTRY", SetCountry);
            r.Add("RESET", ResetLevel);
            r.Add("GET_TIP", Tips);
            r.Add("ECHO", c => Reply.Ok(new JsonObject { ["data"] = c.D.Str("data"), ["server_time"] = World.NowMs }));
            r.Add("ANNOUNCE", Announce);
            r.Add("GUIDE_NEXT_STEP", GuideNextStep);
            r.Add("SYSTEM_ANNOUNCE", Announce);
        }

        // ---------------------------------------------------------------- login

        static JsonObject Login(Ctx c)
        {
            var p = c.P;
            p.LoginCount++;
            p.Cookie = c.W.RandomHex(12);
            p.Lang = c.D.Str("app_lang", p.Lang);
            if (!string.IsNullOrEmpty(c.D.Str("dev_country"))) p.Country = c.D.Str("dev_country");   // the country the device reports
            if (c.D.Has("third_party_type") && c.D.Str("third_party_type") == "facebook")
            {
                var info = c.D.Obj("third_party_info");
                if (info != null)
                {
                    p.ThirdPartyId = info.Str("id", p.ThirdPartyId);
                    if (info.Has("name")) p.Nickname = info.Str("name");
                }
            }
            bool fbFirst = p.FromType == "facebook" && p.LoginCount == 1;
            p.ResetDailyCounters();
            return Reply.Ok(new JsonObject
            {
                ["dalverex_cookie"] = p.Cookie,
                ["server_time"] = (World.NowMs * 1000).ToString(),
                ["count_gift_to_be_collect"] = p.Gifts.Count,
                ["count_friend_to_be_confirm"] = p.RequestsReceived.Count,
                ["count_friend_to_be_accept"] = p.RequestsSent.Count,
                ["count_coupon_to_be_collect"] = p.Coupons.Count,
                ["web_coupon_url"] = c.W.BaseUrl + "patch/web/coupon",
                ["mode"] = 1,   // GameData.APP_MODE.RELEASE (0 is the store-review view)
                ["ip_country"] = p.Country,
                ["custom_country"] = p.Country,
                ["ip_city"] = string.Empty,
                ["wait_payserver"] = 5,
                ["errlog"] = true,
                ["fb_1st_login"] = fbFirst,
                ["mailbox"] = 1,
                ["status_message"] = p.ChatEnabled ? 1 : 0,
                ["announce_interval"] = 300,
                ["jp_status_interval"] = 30,
                ["theme_mode"] = 0,
                ["guide"] = new JsonObject { ["state"] = p.TutorialState, ["step"] = p.TutorialStep },
                ["feedback_url"] = c.W.BaseUrl + "patch/web/feedback",
                ["feedback_unread_num_url"] = c.W.BaseUrl + "patch/web/feedback_unread/{0}",
                // the store's latest version (a setting): the client below it is asked to update
                ["update_info"] = new JsonObject { ["isEnable"] = c.W.Options.LatestVersion == null ? 0 : 1, ["current"] = c.W.Options.LatestVersion, ["miniRequest"] = string.Empty, ["installUrl"] = c.W.BaseUrl + "download" },
            });
        }

        public static JsonObject UserInfoData(Player p) => new JsonObject
        {
            ["name"] = p.NameBlock(),
            ["third_party_info"] = p.ThirdPartyInfo(),
            ["level"] = p.Level,
            ["balance"] = p.Balance,
            ["exp"] = p.Exp,
            ["country"] = p.Country,
            ["max_bet_id"] = p.MaxBetId,
            ["daily_game_count_secs"] = 0,
            ["bet_info"] = p.BetInfo(),
            ["next_level_info"] = new JsonObject
            {
                ["level"] = p.Level + 1,
                ["level_reward"] = Player.LevelReward(p.Level + 1),
                ["special_bonus"] = p.SpecialBonusAmount(),
            },
            ["ticket"] = p.Ticket,
            ["vip"] = p.Vip(),
            ["exp_range"] = p.ExpRange(),
            ["spin_times"] = Js.Doubles(new double[] { 0, p.SpinTimes }),
            ["win_amount"] = Js.Doubles(new[] { p.MaxSingleWin, p.TotalWin }),
            ["bonus_win_amount"] = Js.Doubles(new[] { p.MaxBonusWin }),
            ["sp_bonus_state"] = p.SpBonusState(),
            ["props_list"] = Js.List(p.Props.Where(kv => kv.Value > 0).Select(kv => (JsonNode)new JsonObject { ["props_id"] = kv.Key, ["amount"] = kv.Value })),
            ["treasure"] = new JsonObject { ["lv"] = (p.Treasure?.Level ?? 1) - 1, ["status"] = p.Treasure?.Status ?? 0 },   // lv from 0, as ENTER_TREASURE_GAME's box_lv
            ["today_deco_amount"] = p.TodayDecoAmount,
            ["total_send_deco"] = p.TotalSendDeco,
            ["total_rec_deco"] = p.TotalRecDeco,
        };

        static JsonObject UserInfo(Ctx c)
        {
            c.P.ResetDailyCounters();
            return Reply.Ok(UserInfoData(c.P));
        }

        // ---------------------------------------------------------------- games

        static JsonObject GameEntry(Player p, int gameId)
        {
            var set = SlotCatalog.Get(gameId);
            int lines = set?.LinesMax ?? 25;
            int maxBetId = Player.BetValues.Length;
            return new JsonObject
            {
                ["game_id"] = gameId,
                ["limited_level"] = SlotCommands.LimitedLevel(gameId),
                ["max_lines"] = lines,
                ["limited_vip_level"] = gameId >= 45 ? 1 : 0,
                ["min_total_bet_value"] = Player.BetValue(1) * lines,
                ["max_total_bet_value"] = Player.BetValue(maxBetId) * lines,
                ["available"] = set != null ? 1 : 0,
                ["maintain_game"] = 0,
                ["is_new"] = gameId >= 46,
                ["ver"] = "1.0.0",
            };
        }

        static JsonObject GamesInfo(Ctx c) => Reply.Ok(Js.List(SlotCatalog.AllGameIds.Select(id => (JsonNode)GameEntry(c.P, id))));

        /// <summary>Table games: the fish-hunting game on the table socket.</summary>
        public const int FishGameId = 304;      // GameLogic_Lobby.FishGameID
        static readonly int[] FishRoomBets = { 10, 100, 1000, 10000 }, FishRoomLevels = { 1, 5, 10, 20 };

        static JsonObject TableGamesInfo(Ctx c)
        {
            int players = c.W.Players.Values.Count(p => p.MiniGames.ContainsKey("fish_table"));
            return Reply.Ok(new JsonArray
            {
                new JsonObject
                {
                    ["game_id"] = FishGameId,
                    ["game_name"] = "FishHunter_Init",   // the table-game lobby enters a game by its scene name
                    ["limited_level"] = 1,
                    ["max_lines"] = 1,
                    ["limited_vip_level"] = 0,
                    ["min_total_bet_value"] = 10,
                    ["max_total_bet_value"] = 10000,
                    ["available"] = 1,
                    ["ver"] = "1.0.0",
                    ["user_count"] = players,
                    // the four rooms of the fish entry page (FishHunterOpenUI): unlocked by level, bet per shot
                    ["bet_ui_in_lobby"] = Js.List(Enumerable.Range(0, FishRoomBets.Length).Select(i => (JsonNode)new JsonObject
                    {
                        ["limited_level"] = FishRoomLevels[i], ["limited_vip_level"] = 0, ["bet_value"] = FishRoomBets[i],
                        ["locked"] = c.P.Level < FishRoomLevels[i],
                    })),
                },
            });
        }

        /// <summary>Back from a table game: the table's winnings are settled and its level-ups reported.</summary>
        static JsonObject ResolveTableGame(Ctx c)
        {
            var p = c.P;
            double reward = 0;
            if (p.MiniGames.TryGetValue("fish_table", out var table))
            {
                reward = table.Dbl("level_up_reward");
                p.MiniGames.Remove("fish_table");
            }
            return Reply.Ok(new JsonObject
            {
                ["game_id"] = c.D.Int("game_id", FishGameId),
                ["level_up_reward"] = reward,
                ["balance"] = p.Balance,
                ["user_info"] = p.UserInfo(),
            });
        }

        static JsonObject ClickTableGame(Ctx c) => Reply.Ok(new JsonObject { ["game_id"] = c.D.Int("game_id", FishGameId), ["url"] = "127.0.0.1:" + c.W.SocketPort });

        // ---------------------------------------------------------------- lobby pictures and pop-ups

        static JsonObject Banners(Ctx c)
        {
            var list = new JsonArray();
            string pic = c.W.BaseUrl + "patch/Banner/";
            void Add(string id, string link, int gameId = 0, string webUrl = null)
            {
                var d = new JsonObject { ["banner_id"] = id, ["pic_url"] = pic + id + ".png", ["btn_link"] = link };
                if (gameId > 0) d["game_id"] = gameId;
                if (webUrl != null) d["web_url"] = webUrl;
                list.Add(new JsonObject { ["data"] = d });
            }
            int newest = SlotCatalog.AllGameIds.Where(id => SlotCatalog.Get(id) != null && SlotCommands.LimitedLevel(id) <= c.P.Level).DefaultIfEmpty(1).Max();
            Add("banner_game_" + newest, "game", newest);
            Add("banner_buy_coin", "buy_coin");
            Add("banner_vip", "vip_info");
            Add("banner_event", "web_embeded", webUrl: c.W.BaseUrl + "patch/web/event");   // a page in the game's web window
            return Reply.Ok(new JsonObject { ["banner_info_list"] = list });
        }

        static JsonObject Popup(Ctx c, string id, string link, string text, bool canHide) => new JsonObject
        {
            ["data"] = new JsonObject
            {
                ["can_hide"] = canHide,
                ["popup_id"] = id,
                ["pic_url"] = c.W.BaseUrl + "patch/Popup/" + id + ".png",
                ["btn_link"] = link,
                ["btn_msg"] = text,
                ["btn_pos"] = link == "none" ? "NONE" : "DEFAULT",
            },
        };

        static JsonObject Popups(Ctx c)
        {
            var list = new JsonArray();
            if (c.P.LoginCount <= 1) list.Add(Popup(c, "welcome", "none", "OK", false));
            if (c.P.Balance < 10000) list.Add(Popup(c, "low_balance_deal", "buy_coin", "BUY", true));
            return Reply.Ok(new JsonObject { ["popup_info_list"] = list });
        }

        /// <summary>The gem advert, once a day, to a player short of gems.</summary>
        static JsonObject Adverts(Ctx c)
        {
            var list = new JsonArray();
            if (c.P.Ticket < AdvertGemsBelow && c.P.AdvertDay != Player.Today)
            {
                c.P.AdvertDay = Player.Today;
                list.Add(Popup(c, "adv_gems", "buy_gem", "GO", true));
            }
            return Reply.Ok(new JsonObject { ["popup_info_list"] = list });
        }

        const int AdvertGemsBelow = 100;

        /// <summary>Promo notices waiting for the player (decorations received, VIP level-ups, contest awards), each shown once.</summary>
        static JsonObject Promos(Ctx c)
        {
            var p = c.P;
            Contest.ContestBook.Settle(c.W, p);
            var list = new JsonArray();
            foreach (var promo in p.PendingPromos) list.Add(promo);
            p.PendingPromos.Clear();
            return Reply.Ok(new JsonObject { ["promo_info_list"] = list });
        }

        /// <summary>Once a day, from the day it is bought: each period pass the player bought pays its daily coins.</summary>
        static JsonObject PeriodReward(Ctx c)
        {
            var p = c.P;
            var list = new JsonArray();
            long today = Player.Today;
            foreach (var pass in p.PeriodPasses.Where(x => x.DaysLeft > 0 && x.LastDay != today))
            {
                pass.LastDay = today;
                pass.DaysLeft--;
                p.Balance += pass.DailyCoin;
                p.Ticket += pass.DailyTicket;
                list.Add(new JsonObject
                {
                    ["view_type"] = "PERIOD_REWARD",
                    ["data"] = new JsonObject
                    {
                        ["title"] = "Week card",
                        ["msg"] = pass.DaysLeft + " days left",
                        ["desc"] = pass.DailyCoin + " coins",
                        ["btn"] = "OK",
                        ["reward"] = new JsonObject { ["coin"] = pass.DailyCoin, ["ticket"] = pass.DailyTicket, ["vip_point"] = 0 },
                    },
                });
            }
            p.PeriodPasses.RemoveAll(x => x.DaysLeft <= 0);
            return Reply.Ok(new JsonObject { ["period_reward_list"] = list });
        }

        /// <summary>Prizes of finished credit tournaments, paid once.</summary>
        static JsonObject TourReward(Ctx c)
        {
            var p = c.P;
            Tournament.Tours.Settle(c.W, p, World.NowSec);
            var list = new JsonArray();
            foreach (var r in p.TourRewards)
            {
                p.Balance += r.Coin;
                p.Ticket += r.Ticket;
                list.Add(new JsonObject
                {
                    ["tournament_id"] = r.TourId, ["rank"] = r.Rank, ["players"] = Tournament.Tours.Ranking(c.W, r.TourId).Count,
                    ["items"] = new JsonArray(new JsonObject { ["type"] = 0, ["value"] = r.Coin }, new JsonObject { ["type"] = 1, ["value"] = r.Ticket }),
                });
            }
            p.TourRewards.Clear();
            return Reply.Ok(new JsonObject { ["reward_list"] = list, ["balance"] = p.Balance, ["ticket"] = p.Ticket });
        }

        /// <summary>Presents other players gave (tickets turned into coins), credited as they are listed.</summary>
        static JsonObject ReceivePresent(Ctx c)
        {
            var p = c.P;
            var gifts = new JsonArray();
            foreach (var g in p.Presents)
            {
                var giver = c.W.Find(g.GiverId);
                p.Balance += g.Coin;
                p.Ticket += g.Ticket;
                gifts.Add(new JsonObject
                {
                    ["giver_id"] = g.GiverId,
                    ["giver_nickname"] = giver?.Nickname ?? string.Empty,
                    ["coin_value"] = g.Coin,
                    ["ticket_value"] = g.Ticket,
                    ["gift_type"] = g.GiftType,
                    ["giver_third_party_info"] = giver?.ThirdPartyInfo() ?? new JsonObject(),
                });
            }
            p.Presents.Clear();
            return Reply.Ok(new JsonObject { ["gift"] = new JsonObject { ["ticket_to_coin"] = gifts }, ["balance"] = p.Balance });
        }

        // ---------------------------------------------------------------- VIP, daily, link, newbie

        static JsonObject VipInfo(Ctx c)
        {
            var tiers = new JsonArray();
            for (int i = 0; i < Player.VipThresholds.Length; i++)
            {
                tiers.Add(new JsonObject
                {
                    ["type"] = i,
                    ["add_point_odds"] = 1 + 0.1 * i,
                    ["buy_coin_odds"] = 1 + 0.1 * i,
                    ["share_post_odds"] = 1 + 0.05 * i,
                    ["need_vip_point"] = Player.VipThresholds[i],
                    ["next_vip_point"] = i + 1 < Player.VipThresholds.Length ? Player.VipThresholds[i + 1] : Player.VipThresholds[i],
                    ["max_bet_id"] = i,
                });
            }
            return Reply.Ok(new JsonObject { ["user_info"] = c.P.UserInfo(), ["vip_info"] = tiers });
        }

        static JsonObject DailyBonus(Ctx c)
        {
            var p = c.P;
            long today = Player.Today;
            if (p.DailyBonusDay == today) return Reply.Error(Status.NotReady, "daily bonus already collected today");
            p.DailyBonusStreak = p.DailyBonusDay == today - 1 ? Math.Min(7, p.DailyBonusStreak + 1) : 1;
            p.DailyBonusDay = today;
            double coin = 1000.0 * p.DailyBonusStreak * (1 + p.VipType);
            p.Balance += coin;
            return Reply.Ok(new JsonObject
            {
                ["day"] = p.DailyBonusStreak,
                ["coin"] = coin,
                ["balance"] = p.Balance,
                ["user_info"] = p.UserInfo(),
            });
        }

        /// <summary>
        /// A reward link (deep link) pays once per link id; ids over 1000 are expired campaigns. The id's last digit gives
        /// the campaign's size in shares (1-10); a share is the player's level reward in coins and a gem.
        /// </summary>
        static JsonObject LinkReward(Ctx c)
        {
            var p = c.P;
            string id = c.D.Str("link_act_id");
            if (string.IsNullOrEmpty(id)) return Reply.Error(Status.Failed, "no link_act_id");
            if (int.TryParse(id, out int n) && n > 1000) return Reply.Error(Status.Expired, "link reward expired");
            if (!p.TakenLinkRewards.Add(id)) return Reply.Error(Status.NotReady, "link reward already collected");
            int ticket = 1 + n % 10;
            double coin = Player.LevelReward(p.Level) * ticket;
            p.Balance += coin;
            p.Ticket += ticket;
            return Reply.Ok(new JsonObject
            {
                ["reward"] = new JsonObject
                {
                    ["title"] = "Link reward",
                    ["content"] = "Thanks for visiting!",
                    ["reward_content"] = coin + " coins, " + ticket + " gems",
                    ["btn_text"] = "OK",
                    ["reward_value"] = Js.Doubles(new[] { coin, ticket }),
                },
                ["user_info"] = p.UserInfo(),
            });
        }

        static JsonObject NewbiePack(Ctx c)
        {
            var p = c.P;
            var product = Store.Catalog.Newbie;
            if (p.NewbiePackTaken) return Reply.Error(Status.NotReady, "newbie pack already bought");
            return Reply.Ok(new JsonObject
            {
                ["background_image_link"] = c.W.BaseUrl + "patch/Promo/newbie_pack.png",
                ["credit"] = product.Coin,
                ["ticket"] = product.Ticket,
                ["product_id"] = product.ProductId,
                ["pay_id"] = product.PayId,
                ["price_info"] = new JsonObject { ["USD"] = product.Price },
            });
        }

        // ---------------------------------------------------------------- profile

        static JsonObject UpdateUserInfo(Ctx c)
        {
            var p = c.P;
            var name = c.D.Obj("name");
            if (name != null)
            {
                p.FirstName = name.Str("firstname", p.FirstName);
                p.LastName = name.Str("lastname", p.LastName);
                p.Nickname = name.Str("nickname", p.Nickname);
            }
            p.FirstName = c.D.Str("firstname", p.FirstName);
            p.LastName = c.D.Str("lastname", p.LastName);
            string nick = c.D.Str("nickname", null);
            if (nick != null)
            {
                if (nick.Trim().Length == 0) return Reply.Error(Status.Failed, "empty nickname");
                p.Nickname = nick.Trim();
            }
            if (c.D.Has("gender")) p.Gender = c.D.Int("gender");
            p.Birthday = c.D.Str("birth", c.D.Str("birthday", p.Birthday));   // the client sends "birth" (yyyyMMdd)
            if (c.D.Has("guide"))
            {
                var g = c.D.Obj("guide");
                p.TutorialState = g?.Int("state", p.TutorialState) ?? p.TutorialState;
                p.TutorialStep = g?.Int("step", p.TutorialStep) ?? p.TutorialStep;
            }
            return Reply.Ok(new JsonObject { ["name"] = p.NameBlock(), ["gender"] = p.Gender, ["birthday"] = p.Birthday });
        }

        static JsonObject SetCountry(Ctx c)
        {
            string country = c.D.Str("country");
            if (string.IsNullOrEmpty(country) || country.Length > 3) return Reply.Error(Status.Failed, "bad country");
            c.P.Country = country;
            return Reply.Ok(new JsonObject { ["country"] = country });
        }

        /// <summary>The client's test command: set the level (exp moves to the level's start).</summary>
        static JsonObject ResetLevel(Ctx c)
        {
            int level = Math.Max(1, c.D.Int("level", c.P.Level));
            c.P.Level = level;
            c.P.Exp = Player.LevelStartExp(level);
            return Reply.Ok(new JsonObject { ["user_info"] = c.P.UserInfo() });
        }

        /// <summary>
        /// The tutorial moves on one step from where the player is. Its parts (states) as the client shows them: 1 the
        /// lobby's, done as the player enters a machine from it, when the main game's follows; 2 the main game's, three
        /// steps (spin, bet, spin), after which the lobby's tour is not open (LobbyHost.PlayTutorialStep3); 3 the tour,
        /// left or finished at once. A finished tutorial is at 0.
        /// </summary>
        static JsonObject GuideNextStep(Ctx c)
        {
            var p = c.P;
            int state = c.D.Int("state", p.TutorialState), step = c.D.Int("step", p.TutorialStep);
            var guide = new JsonObject { ["state"] = p.TutorialState, ["step"] = p.TutorialStep };
            if (state != p.TutorialState || step != p.TutorialStep) return Reply.Error(Status.Failed, "tutorial is elsewhere", new JsonObject { ["guide"] = guide });
            if (state == 1) { p.TutorialState = 2; p.TutorialStep = 0; }
            else if (state == 2 && step < 3) p.TutorialStep = step + 1;
            else if (state == 3) { p.TutorialState = 0; p.TutorialStep = 0; }
            else return Reply.Error(Status.Failed, "no tutorial step left", new JsonObject { ["guide"] = guide });
            return Reply.Ok(new JsonObject { ["guide"] = new JsonObject { ["state"] = p.TutorialState, ["step"] = p.TutorialStep } });
        }

        static JsonObject Tips(Ctx c) => Reply.Ok(new JsonObject
        {
            ["count_gift_to_be_collect"] = c.P.Gifts.Count,
            ["count_friend_to_be_confirm"] = c.P.RequestsReceived.Count,
            ["count_friend_to_be_accept"] = c.P.RequestsSent.Count,
            ["count_coupon_to_be_collect"] = c.P.Coupons.Count,
        });

        static JsonObject Announce(Ctx c)
        {
            var list = new JsonArray();
            foreach (var w in c.W.JackpotWinners.Where(w => World.NowSec - w.Time < 3600).TakeLast(5))
                list.Add(new JsonObject { ["msg"] = w.Nickname + " won " + w.Award.ToString("N0") + " coins!", ["type"] = "jackpot" });
            return Reply.Ok(new JsonObject { ["announce_list"] = list, ["msg_list"] = list.Clone() });
        }
    }
}
