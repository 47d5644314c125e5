// Stand-in for the game's servers: the fish game's account-side systems on the Ark command endpoint: backpack, mail, pay gifts, lottery, monthly/weekly sign-in, revive, marquee, player enter/exit, password change.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Systems
{
    /// <summary>An item of the fish game's catalog (skills, equipment, materials).</summary>
    internal sealed class ItemDef
    {
        public int Id;
        public string Name;
        public string Type;      // item, equipment, material
        public int BuyGem;
        public int SellCoin;
        public int Limit;
        public string Slot;      // equipment: barrel / barbette
    }

    internal sealed class MailItem
    {
        public string Id;
        public int Type;         // 0 system, 1 friend
        public int Status;       // 0 unread, 1 read, 2 finished (items taken), 4 deleted
        public string Title;
        public string Content;
        public int FromType;     // ItemReason
        public string FromId;
        public long Created;
        public long Expires;
        public List<(int Item, int Qty, bool Bound)> Items = new List<(int, int, bool)>();
    }

    /// <summary>The fish game's side of a player: backpack, equipment, mail, sign-ins.</summary>
    internal sealed class FishAccount
    {
        public Dictionary<(int Item, bool Bound), int> Items = new Dictionary<(int, bool), int>();
        public int Barrel = 20001, Barbette = 20101;
        public List<MailItem> Mails = new List<MailItem>();
        public HashSet<long> MonthSigned = new HashSet<long>();    // day numbers
        public HashSet<long> WeekSigned = new HashSet<long>();
        public int Retroactive;                                     // retroactive signs used this month
        public bool BeginnerTaken, FirstPayTaken;
        public int MonthlyDays;
        public long MonthlyTakenDay = -1;
        public long ReviveAt;
        public string GiftPassword = "000000";
        public bool GiftPasswordOk;

        public int Count(int item) => Items.Where(kv => kv.Key.Item == item).Sum(kv => kv.Value);

        public void Add(int item, int qty, bool bound = false)
        {
            Items.TryGetValue((item, bound), out var n);
            Items[(item, bound)] = n + qty;
        }

        public bool Take(int item, int qty, bool? bound = null)
        {
            if (bound.HasValue)
            {
                Items.TryGetValue((item, bound.Value), out var n);
                if (n < qty) return false;
                Items[(item, bound.Value)] = n - qty;
                return true;
            }
            if (Count(item) < qty) return false;
            foreach (var key in Items.Keys.Where(k => k.Item == item).OrderByDescending(k => k.Bound).ToList())
            {
                int take = Math.Min(qty, Items[key]);
                Items[key] -= take;
                qty -= take;
                if (qty == 0) break;
            }
            return true;
        }
    }

    internal static class FishSideSystems
    {
        public static readonly ItemDef[] Catalog =
        {
            new ItemDef { Id = 10001, Name = "Lock", Type = "item", BuyGem = 2, SellCoin = 500, Limit = 99 },
            new ItemDef { Id = 10002, Name = "Summon", Type = "item", BuyGem = 5, SellCoin = 1000, Limit = 99 },
            new ItemDef { Id = 10003, Name = "Freeze", Type = "item", BuyGem = 3, SellCoin = 800, Limit = 99 },
            new ItemDef { Id = 10004, Name = "Laser", Type = "item", BuyGem = 10, SellCoin = 3000, Limit = 99 },
            new ItemDef { Id = 10007, Name = "Railgun", Type = "item", BuyGem = 20, SellCoin = 5000, Limit = 20 },
            new ItemDef { Id = 20001, Name = "Bronze barrel", Type = "equipment", BuyGem = 0, SellCoin = 0, Limit = 1, Slot = "barrel" },
            new ItemDef { Id = 20002, Name = "Silver barrel", Type = "equipment", BuyGem = 50, SellCoin = 10000, Limit = 1, Slot = "barrel" },
            new ItemDef { Id = 20101, Name = "Bronze barbette", Type = "equipment", BuyGem = 0, SellCoin = 0, Limit = 1, Slot = "barbette" },
            new ItemDef { Id = 20102, Name = "Silver barbette", Type = "equipment", BuyGem = 50, SellCoin = 10000, Limit = 1, Slot = "barbette" },
            new ItemDef { Id = 30041, Name = "Lottery ticket", Type = "material", BuyGem = 1, SellCoin = 200, Limit = 999 },
            new ItemDef { Id = 31001, Name = "Pearl", Type = "material", BuyGem = 1, SellCoin = 100, Limit = 999 },
            new ItemDef { Id = 31002, Name = "Coral", Type = "material", BuyGem = 2, SellCoin = 300, Limit = 999 },
            new ItemDef { Id = 31003, Name = "Shell", Type = "material", BuyGem = 3, SellCoin = 500, Limit = 999 },
            new ItemDef { Id = 31004, Name = "Crystal", Type = "material", BuyGem = 5, SellCoin = 900, Limit = 999 },
        };

        public static ItemDef Item(int id) => Catalog.FirstOrDefault(i => i.Id == id);

        public static FishAccount Account(Player p)
        {
            if (p.Fish == null)
            {
                p.Fish = new FishAccount();
                p.Fish.Add(20001, 1, true);
                p.Fish.Add(20101, 1, true);
                p.Fish.Add(10001, 3, true);
                p.Fish.Add(10003, 3, true);
                p.Fish.Mails.Add(new MailItem { Id = "M1", Type = 0, Title = "Welcome", Content = "A gift to start with.", FromType = 9, FromId = "system", Created = World.NowSec, Expires = World.NowSec + 30 * 86400, Items = { (10004, 1, true), (30041, 5, false) } });
            }
            return p.Fish;
        }

        static JsonObject Ok(JsonObject data) => SystemRouter.Ok(new JsonObject { ["data"] = data });
        static JsonObject Fail(int status, string msg) => SystemRouter.Fail(status, msg);

        public static void Register(SystemRouter r)
        {
            // ---------------------------------------------------------------- backpack
            r.Add("backpack", "get_items", (w, p, d) =>
            {
                var a = Account(p);
                string type = d.Str("type", "item");
                var list = Js.List(a.Items.Where(kv => kv.Value > 0 && Item(kv.Key.Item)?.Type == type)
                    .Select(kv => (JsonNode)new JsonObject { ["item_id"] = kv.Key.Item, ["bound"] = kv.Key.Bound, ["qty"] = kv.Value }));
                return Ok(new JsonObject { ["type"] = type, ["item_list"] = list });
            });
            r.Add("backpack", "get_item_info", (w, p, d) =>
            {
                var it = Item(d.Int("item_id"));
                if (it == null) return Fail(1, "no such item");
                return Ok(new JsonObject { ["item_id"] = it.Id, ["name"] = it.Name, ["comment"] = it.Type, ["buy_price"] = it.BuyGem, ["sell_price"] = it.SellCoin, ["limit"] = it.Limit, ["bound"] = d.Bool("bound") });
            });
            r.Add("backpack", "buy_item", (w, p, d) =>
            {
                var a = Account(p);
                var it = Item(d.Int("item_id"));
                int qty = d.Int("qty", 1);
                if (it == null || it.BuyGem <= 0 || qty <= 0) return Fail(1, "not for sale");
                if (a.Count(it.Id) + qty > it.Limit) return Fail(3, "over the limit");
                int cost = it.BuyGem * qty;
                if (p.Ticket < cost) return Fail(2, "not enough gems");
                p.Ticket -= cost;
                a.Add(it.Id, qty);
                return Ok(new JsonObject { ["item_id"] = it.Id, ["qty"] = a.Count(it.Id), ["cost_gem"] = cost, ["gem"] = p.Ticket });
            });
            r.Add("backpack", "sell_item", (w, p, d) =>
            {
                var a = Account(p);
                var it = Item(d.Int("item_id"));
                int qty = d.Int("qty", 1);
                if (it == null || qty <= 0) return Fail(1, "no such item");
                if (d.Bool("bound")) return Fail(4, "bound items are not sold");
                if (!a.Take(it.Id, qty, false)) return Fail(2, "not enough items");
                double coin = (double)it.SellCoin * qty;
                p.Balance += coin;
                return Ok(new JsonObject { ["item_id"] = it.Id, ["receive_coin"] = coin, ["coin"] = p.Balance });
            });
            r.Add("backpack", "equip_equipment", (w, p, d) =>
            {
                var a = Account(p);
                var it = Item(d.Int("item_id"));
                if (it == null || it.Type != "equipment" || a.Count(it.Id) <= 0) return Fail(1, "not in the backpack");
                if (it.Slot == "barrel") a.Barrel = it.Id; else a.Barbette = it.Id;
                return Ok(new JsonObject { ["barrel"] = a.Barrel, ["barbette"] = a.Barbette });
            });
            r.Add("backpack", "get_equipped_equipment", (w, p, d) => { var a = Account(p); return Ok(new JsonObject { ["barrel"] = a.Barrel, ["barbette"] = a.Barbette }); });
            r.Add("backpack", "add_item_directly", (w, p, d) =>
            {
                // the material a fish drop or a mail gives is put straight in the backpack
                var it = Item(d.Int("item_id"));
                int qty = d.Int("qty", 1);
                if (it == null || qty <= 0) return Fail(1, "no such item");
                var a = Account(p);
                if (a.Count(it.Id) + qty > it.Limit) return Fail(3, "over the limit");
                a.Add(it.Id, qty, d.Bool("bound"));
                return Ok(new JsonObject { ["item_id"] = it.Id, ["qty"] = a.Count(it.Id) });
            });
            r.Add("backpack", "check_gifting_status", (w, p, d) =>
            {
                var it = Item(d.Int("item_id"));
                if (it == null || it.Type == "equipment") return Fail(1, "this item cannot be given");
                return Ok(new JsonObject { ["item_name"] = it.Name, ["gift_rule"] = "unbound items only", ["value"] = it.SellCoin, ["limit_qty"] = Account(p).Items.TryGetValue((it.Id, false), out var n) ? n : 0 });
            });
            r.Add("backpack", "confirm_gifting_password", (w, p, d) =>
            {
                var a = Account(p);
                a.GiftPasswordOk = d.Str("password") == a.GiftPassword;
                return a.GiftPasswordOk ? Ok(new JsonObject()) : Fail(2, "wrong password");
            });
            r.Add("backpack", "check_receiver", (w, p, d) =>
            {
                var other = w.Find(d.Str("target_user_id"));
                if (other == null || other == p) return Fail(1, "no such player");
                return Ok(new JsonObject { ["name"] = other.Nickname });
            });
            r.Add("backpack", "send_gift", (w, p, d) =>
            {
                var a = Account(p);
                var other = w.Find(d.Str("target_user_id"));
                var it = Item(d.Int("item_id"));
                int qty = d.Int("qty", 1);
                if (other == null || other == p || it == null || qty <= 0) return Fail(1, "bad gift");
                if (d.Str("password") != a.GiftPassword) return Fail(2, "wrong password");
                if (!a.Take(it.Id, qty, false)) return Fail(3, "not enough unbound items");
                var oa = Account(other);
                oa.Mails.Add(new MailItem { Id = "M" + w.Serial(), Type = 1, Title = "A gift from " + p.Nickname, Content = it.Name + " x" + qty, FromType = 7, FromId = p.ArkId, Created = World.NowSec, Expires = World.NowSec + 7 * 86400, Items = { (it.Id, qty, false) } });
                return Ok(new JsonObject { ["item_id"] = it.Id, ["qty"] = qty, ["target_user_id"] = other.ArkId });
            });

            // ---------------------------------------------------------------- mail (answers r/m)
            JsonObject MailOk(JsonObject o) { o["r"] = 0; o["m"] = string.Empty; return o; }
            JsonObject MailFail(int r, string m) => new JsonObject { ["r"] = r, ["m"] = m };
            IEnumerable<MailItem> Live(FishAccount a, int type) => a.Mails.Where(m => m.Type == type && m.Status != 4 && m.Expires > World.NowSec);
            r.Add("mail", "check", (w, p, d) =>
            {
                var a = Account(p);
                return MailOk(new JsonObject { ["sys"] = Live(a, 0).Count(m => m.Status == 0), ["fri"] = Live(a, 1).Count(m => m.Status == 0) });
            });
            r.Add("mail", "list", (w, p, d) =>
            {
                int type = d.Int("type", -1), page = d.Int("page", 0);
                if (type != 0 && type != 1) return MailFail(1, "bad mail type");
                if (page < 0) return MailFail(2, "bad page");
                var all = Live(Account(p), type).OrderByDescending(m => m.Created).ToList();
                return MailOk(new JsonObject
                {
                    ["count"] = all.Count,
                    ["list"] = Js.List(all.Skip(page * 10).Take(10).Select(m => (JsonNode)new JsonObject
                    {
                        ["status"] = m.Status,
                        ["icon"] = m.Items.Count > 0 ? 1 : 0,
                        ["title"] = m.Title,
                        ["from_type"] = m.FromType,
                        ["mail_id"] = m.Id,
                        ["create_time"] = m.Created.ToString(),
                        ["expire_time"] = m.Expires.ToString(),
                        ["item_expire_time"] = m.Expires.ToString(),
                        ["from_id"] = m.FromId,
                    })),
                });
            });
            r.Add("mail", "get", (w, p, d) =>
            {
                var m = Live(Account(p), d.Int("type")).FirstOrDefault(x => x.Id == d.Str("mid"));
                if (m == null) return MailFail(2, "no such mail");
                if (m.Status == 0) m.Status = 1;
                return MailOk(new JsonObject
                {
                    ["mail"] = new JsonObject
                    {
                        ["content"] = m.Content,
                        ["icon"] = m.Items.Count > 0 ? 1 : 0,
                        ["title"] = m.Title,
                        ["from_type"] = m.FromType,
                        ["from_id"] = m.FromId,
                        ["expire_time"] = m.Expires.ToString(),
                        ["item_dict"] = Js.List(m.Status == 2 ? Enumerable.Empty<JsonNode>() : m.Items.Select(i => (JsonNode)new JsonObject { ["item_id"] = i.Item.ToString(), ["amount"] = i.Qty, ["is_bound"] = i.Bound })),
                    },
                });
            });
            r.Add("mail", "del", (w, p, d) =>
            {
                var m = Live(Account(p), d.Int("type")).FirstOrDefault(x => x.Id == d.Str("mid"));
                if (m == null) return MailFail(2, "no such mail");
                if (m.Status != 2 && m.Items.Count > 0) return MailFail(3, "take the items first");
                m.Status = 4;
                return MailOk(new JsonObject { ["mid"] = m.Id });
            });
            r.Add("mail", "resive", (w, p, d) =>
            {
                var a = Account(p);
                var m = Live(a, d.Int("type")).FirstOrDefault(x => x.Id == d.Str("mid"));
                if (m == null) return MailFail(2, "no such mail");
                if (m.Status == 2) return MailFail(3, "items already taken");
                foreach (var (item, qty, bound) in m.Items)
                {
                    if (item == 1) p.Balance += qty; else if (item == 2) p.Ticket += qty; else a.Add(item, qty, bound);
                }
                m.Status = 2;
                return MailOk(new JsonObject { ["mid"] = m.Id, ["coin"] = p.Balance, ["gem"] = p.Ticket });
            });

            // ---------------------------------------------------------------- pay gifts (beginner, first pay, monthly)
            JsonArray Rewards(params (int, int)[] items) => Js.List(items.Select(i => (JsonNode)new JsonObject { ["item_id"] = i.Item1, ["qty"] = i.Item2 }));
            r.Add("pay_gift", "get_gift_status", (w, p, d) =>
            {
                var a = Account(p);
                return Ok(new JsonObject
                {
                    ["beginner"] = a.BeginnerTaken ? 0 : 1,
                    ["first_pay"] = a.FirstPayTaken ? 0 : 1,
                    ["monthly"] = a.MonthlyDays > 0 && a.MonthlyTakenDay != Player.Today ? 1 : 0,
                    ["monthly_gift"] = a.MonthlyDays,
                });
            });
            // What each gift holds (GiftSystem.Type: 1 beginner, 2 first pay, 3 monthly): what taking it gives, its price and, for
            // the monthly package, the daily gift by the player's VIP level.
            (int, int)[] GiftReward(string type, Player p) => type == "beginner" ? new[] { (10002, 2), (10004, 1) }
                : type == "first_pay" ? new[] { (10004, 3) } : new[] { (30041, 30 * (1 + p.VipType)) };
            r.Add("pay_gift", "get_gift_info", (w, p, d) =>
            {
                string type = d.Str("type");
                int t = type == "beginner" ? 1 : type == "first_pay" ? 2 : type == "monthly" ? 3 : 0;
                if (t == 0) return Fail(1, "no such gift");
                var a = Account(p);
                bool taken = t == 1 ? a.BeginnerTaken : t == 2 && a.FirstPayTaken;
                return Ok(new JsonObject
                {
                    ["type"] = t,
                    ["package_id"] = 100 + t,
                    ["cost_money"] = t == 1 ? 0 : t == 2 ? 1 : 5,
                    ["cost_point"] = 0,
                    ["primary_title"] = type,
                    ["secondary_title"] = taken ? "taken" : t == 3 && a.MonthlyDays > 0 ? a.MonthlyDays + " days left" : string.Empty,
                    ["reward"] = Rewards(GiftReward(type, p)),
                    ["daily_gift"] = t == 3 ? Rewards((30041, 1 + p.VipType)) : new JsonArray(),
                });
            });
            r.Add("pay_gift", "get_beginner_gift", (w, p, d) =>
            {
                var a = Account(p);
                if (a.BeginnerTaken) return Fail(1, "already taken");
                a.BeginnerTaken = true;
                var reward = GiftReward("beginner", p);
                foreach (var (item, qty) in reward) a.Add(item, qty, true);
                return Ok(new JsonObject { ["primary_title"] = "beginner", ["secondary_title"] = string.Empty, ["reward"] = Rewards(reward) });
            });
            // The packages are paid: a paid store order (MAKE_ORDER of pay_id "pack_<package_id>", marked paid) is needed.
            bool PaidPackage(World w, Player p, int packageId)
            {
                var order = w.Orders.Values.FirstOrDefault(o => o.ArkId == p.ArkId && o.PayId == "pack_" + packageId && o.Paid && !o.Committed);
                if (order == null) return false;
                order.Committed = true;
                return true;
            }
            r.Add("pay_gift", "get_monthly_package", (w, p, d) =>
            {
                var a = Account(p);
                if (!PaidPackage(w, p, d.Int("package_id"))) return Fail(1, "package not paid");
                a.MonthlyDays += 30;
                return Ok(new JsonObject { ["remain_days"] = a.MonthlyDays, ["today_gift"] = 1 });
            });
            r.Add("pay_gift", "get_monthly_gift", (w, p, d) =>
            {
                var a = Account(p);
                if (a.MonthlyDays <= 0) return Fail(1, "no monthly package");
                if (a.MonthlyTakenDay == Player.Today) return Fail(2, "already taken today");
                a.MonthlyTakenDay = Player.Today;
                a.MonthlyDays--;
                a.Add(30041, 1 + p.VipType);
                return Ok(new JsonObject { ["remain_days"] = a.MonthlyDays, ["vip_bonus"] = p.VipType, ["daily_gift"] = Rewards((30041, 1 + p.VipType)) });
            });
            r.Add("pay_gift", "get_first_pay_package", (w, p, d) =>
            {
                var a = Account(p);
                if (a.FirstPayTaken) return Fail(1, "already taken");
                if (!PaidPackage(w, p, d.Int("package_id"))) return Fail(2, "package not paid");
                a.FirstPayTaken = true;
                var reward = GiftReward("first_pay", p);
                foreach (var (item, qty) in reward) a.Add(item, qty, true);
                return Ok(new JsonObject { ["reward"] = Rewards(reward) });
            });

            // ---------------------------------------------------------------- lottery: tickets exchanged for items
            var lotteryItems = new[] { (Id: 10001, Spend: 5), (Id: 10003, Spend: 8), (Id: 10004, Spend: 20) };
            r.Add("lottery", "get_lottery_info", (w, p, d) => SystemRouter.Ok(new JsonObject
            {
                ["item_info"] = Js.List(lotteryItems.Select((x, i) => (JsonNode)new JsonObject { ["id"] = x.Id, ["spend"] = x.Spend, ["obtain"] = 1 })),
                ["lottery"] = Account(p).Count(30041).ToString(),
            }));
            r.Add("lottery", "exchange_lottery", (w, p, d) =>
            {
                var a = Account(p);
                // LotterySystem.Status by status: -1 no item id, -2 not an item of the lottery, -4 not enough tickets
                if (!d.Has("item_id")) return Fail(-1, "no item id");
                var x = lotteryItems.FirstOrDefault(i => i.Id == d.Int("item_id"));
                if (x.Id == 0) return Fail(-2, "no such item");
                if (!a.Take(30041, x.Spend)) return Fail(-4, "not enough lottery tickets");
                a.Add(x.Id, 1);
                return SystemRouter.Ok(new JsonObject { ["item_id"] = x.Id.ToString(), ["gem"] = p.Ticket.ToString(), ["lottery"] = a.Count(30041).ToString() });
            });

            // ---------------------------------------------------------------- sign-in
            long MonthStart(long day) { var dt = DateTimeOffset.FromUnixTimeSeconds(day * 86400).UtcDateTime; return Player.Day(new DateTimeOffset(dt.Year, dt.Month, 1, 0, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds()); }
            JsonArray DayRewards(int n, Func<int, bool> signed) => Js.List(Enumerable.Range(0, n).Select(i => (JsonNode)new JsonObject { ["reward"] = Rewards((i % 7 == 6 ? 10004 : 30041, 1 + i / 7)), ["signed"] = signed(i) }));
            r.Add("monthly_sign", "get_sign_status", (w, p, d) =>
            {
                var a = Account(p);
                long today = Player.Today, start = MonthStart(today);
                int missed = Enumerable.Range(0, (int)(today - start)).Count(i => !a.MonthSigned.Contains(start + i));
                return Ok(new JsonObject
                {
                    ["serial"] = (int)start,
                    ["retroactive_cost"] = 5,
                    ["leave_retroactive_times"] = Math.Max(0, 3 - a.Retroactive),
                    ["can_retroactive"] = missed > 0 && a.Retroactive < 3,
                    ["can_sign"] = !a.MonthSigned.Contains(today),
                    ["sign_reward_list"] = DayRewards(28, i => a.MonthSigned.Contains(start + i)),
                    ["VIP_special_list"] = Js.List(new[] { 7, 14, 21 }.Select(day => (JsonNode)new JsonObject { ["day"] = day, ["VIP_level"] = 1, ["special_reward"] = Rewards((10002, 1)) })),
                });
            });
            JsonObject Signed(FishAccount a, int index, (int, int) reward)
            {
                a.Add(reward.Item1, reward.Item2);
                return Ok(new JsonObject { ["signed_day"] = index, ["reward"] = Rewards(reward) });
            }
            r.Add("monthly_sign", "sign", (w, p, d) =>
            {
                var a = Account(p);
                long today = Player.Today, start = MonthStart(today);
                // MonthlySignSystem.Status by status: 1 signed today, 2 no retroactive signs left, 3 not enough gems, 10 a new month
                if (d.Int("serial") != (int)start) return Fail(10, "the month changed");
                if (!a.MonthSigned.Add(today)) return Fail(1, "already signed today");
                int i = (int)(today - start);
                return Signed(a, i, (i % 7 == 6 ? 10004 : 30041, 1 + i / 7));
            });
            r.Add("monthly_sign", "retroactive_sign", (w, p, d) =>
            {
                var a = Account(p);
                long today = Player.Today, start = MonthStart(today);
                if (d.Int("serial") != (int)start) return Fail(10, "the month changed");
                if (a.Retroactive >= 3) return Fail(2, "no retroactive signs left");
                long missed = Enumerable.Range(0, (int)(today - start)).Select(i => start + i).Where(x => !a.MonthSigned.Contains(x)).DefaultIfEmpty(-1).First();
                if (missed < 0) return Fail(4, "nothing to make up");
                if (p.Ticket < 5) return Fail(3, "not enough gems");
                p.Ticket -= 5;
                a.Retroactive++;
                a.MonthSigned.Add(missed);
                int i = (int)(missed - start);
                return Signed(a, i, (i % 7 == 6 ? 10004 : 30041, 1 + i / 7));
            });
            r.Add("weekly_sign", "get_sign_status", (w, p, d) =>
            {
                var a = Account(p);
                long today = Player.Today, start = (today + 3) / 7 * 7 - 3;
                return Ok(new JsonObject
                {
                    ["serial"] = (int)start,
                    ["VIP_tag"] = p.VipType,
                    ["can_sign"] = !a.WeekSigned.Contains(today),
                    ["sign_reward_list"] = DayRewards(7, i => a.WeekSigned.Contains(start + i)),
                });
            });
            r.Add("weekly_sign", "sign", (w, p, d) =>
            {
                var a = Account(p);
                long today = Player.Today, start = (today + 3) / 7 * 7 - 3;
                if (d.Int("serial") != (int)start) return Fail(10, "the week changed");
                if (!a.WeekSigned.Add(today)) return Fail(1, "already signed today");
                int i = (int)(today - start);
                return Signed(a, i, (i == 6 ? 10004 : 30041, 1 + i / 3));
            });

            // ---------------------------------------------------------------- revive: coins for a broke player, with a cool-down
            const double ReviveCredit = 5000, ReviveThreshold = 1000;
            const int ReviveCooldown = 600;
            r.Add("revive", "get_revive_status", (w, p, d) =>
            {
                var a = Account(p);
                // ReviveSystem.status by reason: 0 can revive, 1 cooling down, 3 over the threshold
                int reason = p.Balance >= ReviveThreshold ? 3 : a.ReviveAt > World.NowSec ? 1 : 0;
                return SystemRouter.Ok(new JsonObject { ["data"] = new JsonObject { ["reason"] = reason, ["revive_credit"] = ReviveCredit, ["revive_threshold"] = ReviveThreshold, ["colddown"] = Math.Max(0, a.ReviveAt - World.NowSec) } });
            });
            r.Add("revive", "get_revive", (w, p, d) =>
            {
                var a = Account(p);
                if (p.Balance >= ReviveThreshold) return Fail(3, "balance over the threshold");
                if (a.ReviveAt > World.NowSec) return Fail(1, "cooling down");
                a.ReviveAt = World.NowSec + ReviveCooldown;
                p.Balance += ReviveCredit;
                return Ok(new JsonObject { ["revive_credit"] = ReviveCredit, ["coin"] = p.Balance, ["colddown"] = ReviveCooldown });
            });

            // ---------------------------------------------------------------- marquee: jackpot winners and big catches
            r.Add("marq", "get_board_marq", (w, p, d) => Ok(new JsonObject
            {
                ["system"] = Js.List(w.JackpotWinners.TakeLast(5).Select(x => (JsonNode)new JsonObject { ["text"] = x.Nickname + " won " + x.Award.ToString("N0"), ["on_top"] = 1 })),
                ["activity"] = Js.List(w.FishCatches.TakeLast(5).Select(x => (JsonNode)new JsonObject { ["text"] = x.Text, ["on_top"] = 0 })),
            }));
            r.Add("marq", "get_lobby_marq", (w, p, d) => SystemRouter.Ok(new JsonObject
            {
                ["data"] = Js.List(w.FishCatches.TakeLast(Math.Max(1, d.Int("marq_qty", 20))).Select(x => (JsonNode)new JsonObject { ["vip_level"] = x.Vip, ["nickname"] = x.Nickname, ["text"] = x.Text })),
            }));

            // ---------------------------------------------------------------- Ark player session and password change
            r.Add("player", "enter", (w, p, d) => SystemRouter.Ok(new JsonObject { ["ark_id"] = p.ArkId }));
            r.Add("player", "exit", (w, p, d) => SystemRouter.Ok(new JsonObject { ["ark_id"] = p.ArkId }));
            r.Add("dalverex", "change", (w, p, d) =>
            {
                var acc = w.CompanyAccounts.Values.FirstOrDefault(x => x.UserId == p.FromId);
                if (acc == null) return Fail(1, "not a company account");
                if (string.IsNullOrEmpty(d.Str("npass"))) return Fail(2, "no new password");
                if (acc.ArkPasswordHash != null && acc.ArkPasswordHash != d.Str("opass")) return Fail(3, "old password does not match");
                acc.ArkPasswordHash = d.Str("npass");
                return SystemRouter.Ok();
            });
        }
    }
}
