// Stand-in for the game's servers: one-to-one chat between players: messages, conversation list, blacklist and the on/off switch.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
    internal sealed class ChatMessage
    {
        public int Index;
        public double Timestamp;
        public string Sender;
        public string Text;
    }

    internal static class ChatCommands
    {
        const int MaxLength = 200;

        public static void Register(CommandRouter r)
        {
            r.Add("PULL_MSG", Pull);
            r.Add("PUSH_MSG", Push);
            r.Add("PULL_MAIL", Conversations);
            r.Add("DELETE_MESSAGE", Delete);
            r.Add("SET_MESSAGE", SetEnabled);
            r.Add("ASK_MESSAGE", Ask);
            r.Add("ADD_BLACK_FRIEND", c => Black(c, true));
            r.Add("DEL_BLACK_FRIEND", c => Black(c, false));
        }

        static string Key(string a, string b) => string.CompareOrdinal(a, b) < 0 ? a + "|" + b : b + "|" + a;

        static List<ChatMessage> Thread(World w, string a, string b)
        {
            string k = Key(a, b);
            if (!w.Chats.TryGetValue(k, out var list)) w.Chats[k] = list = new List<ChatMessage>();
            return list;
        }

        static JsonObject Pull(Ctx c)
        {
            var other = c.W.Find(c.D.Str("target"));
            if (other == null) return Reply.Error(Status.NotFound, "no such player");
            var thread = Thread(c.W, c.P.ArkId, other.ArkId);
            c.P.ChatRead[other.ArkId] = thread.Count;
            return Reply.Ok(new JsonObject
            {
                ["target"] = other.ArkId,
                ["nickname"] = other.Nickname,
                ["level"] = other.Level,
                ["third_party_info"] = other.ThirdPartyInfo(),
                ["today_deco_amount"] = other.TodayDecoAmount,
                ["size"] = thread.Count,
                ["msg"] = Js.List(thread.TakeLast(50).Select(m => (JsonNode)new JsonObject
                {
                    ["index"] = m.Index,
                    ["timestamp"] = m.Timestamp,
                    ["sender"] = m.Sender,
                    ["msg"] = m.Text,
                })),
            });
        }

        // The client keys a conversation's messages by their timestamp, so no two may share one.
        static double NextTimestamp(World w)
        {
            double t = (DateTime.UtcNow.Ticks - DateTime.UnixEpoch.Ticks) / 10 / 1e6;   // microsecond precision
            if (t <= w.LastChatTime) t = Math.Round(w.LastChatTime * 1e6 + 1) / 1e6;
            return w.LastChatTime = t;
        }

        static bool CanWrite(Player from, Player to) => to.ChatEnabled && from.ChatEnabled && !to.Blacklist.Contains(from.ArkId) && !from.Blacklist.Contains(to.ArkId);

        static JsonObject Push(Ctx c)
        {
            var other = c.W.Find(c.D.Str("target"));
            if (other == null || other.ArkId == c.P.ArkId) return Reply.Error(Status.NotFound, "no such player");
            string text = c.D.Str("msg");
            if (string.IsNullOrWhiteSpace(text) || text.Length > MaxLength) return Reply.Error(Status.Failed, "bad message");
            if (!CanWrite(c.P, other)) return Reply.Error(Status.Locked, "this player does not take messages");
            var thread = Thread(c.W, c.P.ArkId, other.ArkId);
            var m = new ChatMessage { Index = thread.Count, Timestamp = NextTimestamp(c.W), Sender = c.P.ArkId, Text = text };
            thread.Add(m);
            c.P.HiddenChats.Remove(other.ArkId);
            other.HiddenChats.Remove(c.P.ArkId);
            c.P.ChatRead[other.ArkId] = thread.Count;
            return Reply.Ok(new JsonObject { ["target"] = other.ArkId, ["index"] = m.Index, ["timestamp"] = m.Timestamp, ["size"] = thread.Count });
        }

        /// <summary>The player's conversations, newest first; range [from, to] pages them.</summary>
        static JsonObject Conversations(Ctx c)
        {
            var me = c.P;
            var rows = new List<(Player Other, ChatMessage Last, int Unread)>();
            foreach (var kv in c.W.Chats)
            {
                var ids = kv.Key.Split('|');
                if (ids[0] != me.ArkId && ids[1] != me.ArkId) continue;
                string otherId = ids[0] == me.ArkId ? ids[1] : ids[0];
                if (kv.Value.Count == 0 || me.HiddenChats.Contains(otherId)) continue;
                var other = c.W.Find(otherId);
                if (other == null) continue;
                me.ChatRead.TryGetValue(otherId, out var read);
                rows.Add((other, kv.Value.Last(), Math.Max(0, kv.Value.Count - read)));
            }
            var range = c.D.IntList("range");
            int from = range.Count > 0 ? Math.Max(0, range[0]) : 0;
            int to = range.Count > 1 ? range[1] : int.MaxValue;
            var page = rows.OrderByDescending(r => r.Last.Timestamp).Skip(from).Take(Math.Max(0, to - from + 1));
            return Reply.Ok(new JsonObject
            {
                ["key"] = c.D.Str("key"),
                ["size"] = rows.Count,
                ["mail_list"] = Js.List(page.Select(r => (JsonNode)new JsonObject
                {
                    ["target"] = r.Other.ArkId,
                    ["nickname"] = r.Other.Nickname,
                    ["level"] = r.Other.Level,
                    ["third_party_info"] = r.Other.ThirdPartyInfo(),
                    ["last_msg"] = r.Last.Text,
                    ["timestamp"] = r.Last.Timestamp,
                    ["unread"] = r.Unread,
                })),
            });
        }

        /// <summary>Removes a conversation from the player's list (the other side keeps theirs).</summary>
        static JsonObject Delete(Ctx c)
        {
            string target = c.D.Str("target");
            if (!c.W.Chats.ContainsKey(Key(c.P.ArkId, target))) return Reply.Error(Status.NotFound, "no such conversation");
            c.P.HiddenChats.Add(target);
            return Reply.Ok(new JsonObject { ["target"] = target });
        }

        static JsonObject SetEnabled(Ctx c)
        {
            c.P.ChatEnabled = c.D.Int("enable", 1) == 1;
            return Reply.Ok(new JsonObject { ["enable"] = c.P.ChatEnabled ? 1 : 0 });
        }

        static JsonObject Ask(Ctx c)
        {
            var other = c.W.Find(c.D.Str("target"));
            if (other == null) return Reply.Error(Status.NotFound, "no such player");
            return Reply.Ok(new JsonObject { ["target"] = other.ArkId, ["enable"] = CanWrite(c.P, other) ? 1 : 0, ["black"] = c.P.Blacklist.Contains(other.ArkId) ? 1 : 0 });
        }

        static JsonObject Black(Ctx c, bool add)
        {
            string target = c.D.Str("target");
            if (c.W.Find(target) == null || target == c.P.ArkId) return Reply.Error(Status.NotFound, "no such player");
            bool changed = add ? c.P.Blacklist.Add(target) : c.P.Blacklist.Remove(target);
            if (!changed) return Reply.Error(Status.NotReady, add ? "already blacklisted" : "not blacklisted");
            return Reply.Ok(new JsonObject
            {
                ["target"] = target,
                ["black_list"] = Js.List(c.P.Blacklist.Select(id => (JsonNode)(c.W.Find(id)?.PublicView() ?? new JsonObject { ["user_id"] = id }))),
            });
        }
    }
}
