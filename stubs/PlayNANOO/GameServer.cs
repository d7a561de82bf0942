// Stand-in for the PlayNANOO backend: the game's server, kept as JSON files in its own folder
// (env GAME_SERVER, else "<persistentDataPath>/server") so that it outlives a run. postbox.json
// (mail per player), subscriptions.json, storage.json (cloud saves by key), ranking.json (best score
// per player per board), and, written by hand or by a test, coupons.txt ("code,item_code,count" a
// line), notice.txt (the notice service's "key=value" a line: version, block, promotion, banner,
// unityads, admob) and threads.txt (the forum's sticky threads, "title,url" a line).
// Every method but Notice answers a reply dictionary as the plugin delivers it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using SimpleJSON;
using UnityEngine;

namespace PlayNANOO
{
    /// <summary>
    /// Replies come back at once from local files, so only players written to this folder exist;
    /// the real service is reached over the network.
    /// </summary>
    public static class GameServer
    {
        public const string CouponsFile = "coupons.txt";
        public const string NoticeFile = "notice.txt";
        public const string ThreadsFile = "threads.txt";
        public const int SubscriptionDays = 30;

        public static string Folder
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_SERVER");
                string dir = string.IsNullOrEmpty(env) ? Path.Combine(Application.persistentDataPath, "server") : env;
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        // ---- access ----
        public static Dictionary<string, object> Access(string uuid, string nickname, int versionCode)
        {
            ArrayList subs = new ArrayList();
            if (Read("subscriptions.json")[uuid] is JsonArray list)
                foreach (JsonNode s in list)
                {
                    long ttl = (long)s["expire_at"] - Now;
                    if (ttl > 0)
                        subs.Add(new Dictionary<string, object> { ["product"] = (string)s["product"], ["ttl"] = ttl });
                }
            return Reply(ResultType.SUCCESS, "postbox_subscription", subs);
        }

        public static Dictionary<string, object> SubscriptionRegister(string uuid, string productUID)
        {
            JsonObject all = Read("subscriptions.json");
            JsonArray list = Child<JsonArray>(all, uuid);
            foreach (JsonNode old in list.Where(s => (string)s["product"] == productUID || (long)s["expire_at"] <= Now).ToList())
                list.Remove(old);
            list.Add(new JsonObject { ["product"] = productUID, ["expire_at"] = Now + SubscriptionDays * 86400L });
            Write("subscriptions.json", all);
            return Reply(ResultType.SUCCESS, "product", productUID);
        }

        // ---- coupons ----
        public static Dictionary<string, object> Coupon(string code)
        {
            string path = Path.Combine(Folder, CouponsFile);
            string wanted = (code ?? "").Trim();
            if (wanted.Length > 0 && File.Exists(path))
                foreach (string raw in File.ReadAllLines(path))
                {
                    string[] f = raw.Split(',');
                    if (f.Length < 3 || raw.TrimStart().StartsWith("#", StringComparison.Ordinal))
                        continue;
                    if (string.Equals(f[0].Trim(), wanted, StringComparison.OrdinalIgnoreCase)
                        && int.TryParse(f[2].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int count))
                        return Reply(ResultType.SUCCESS, "code", f[0].Trim(), "item_code", f[1].Trim(), "item_count", count);
                }
            return Reply(ResultType.ERROR, "message", "unknown coupon");
        }

        // ---- notice and forum ----
        /// <summary>The notice service's values by key; none without the file.</summary>
        public static Dictionary<string, string> Notice()
        {
            Dictionary<string, string> notice = new Dictionary<string, string>();
            foreach (string raw in Lines(NoticeFile))
            {
                string[] f = raw.Split('=', 2);
                if (f.Length == 2)
                    notice[f[0].Trim()] = f[1].Trim();
            }
            return notice;
        }

        public static Dictionary<string, object> Threads(int limit)
        {
            JSONArray threads = new JSONArray();
            foreach (string raw in Lines(ThreadsFile))
            {
                int comma = raw.LastIndexOf(',');
                if (comma < 0 || threads.Count >= limit)
                    continue;
                JSONObject node = new JSONObject();
                node.Add("title", new JSONString(raw.Substring(0, comma).Trim()));
                node.Add("url", new JSONString(raw.Substring(comma + 1).Trim()));
                threads.Add(node);
            }
            return Reply(ResultType.SUCCESS, "thread", threads);
        }

        /// <summary>A hand-written file's lines, less blank ones and "#" comments; none without the file.</summary>
        static IEnumerable<string> Lines(string file)
        {
            string path = Path.Combine(Folder, file);
            return File.Exists(path) ? File.ReadAllLines(path).Where(l => l.Trim().Length > 0 && !l.TrimStart().StartsWith("#", StringComparison.Ordinal))
                : Enumerable.Empty<string>();
        }

        // ---- postbox ----
        public static Dictionary<string, object> PostboxSend(string uuid, string itemCode, int itemCount, int expireDays, string message)
        {
            JsonObject box = Read("postbox.json");
            long uid = ((long?)box["next_uid"] ?? 1);
            box["next_uid"] = uid + 1;
            JsonArray items = Child<JsonArray>(Child<JsonObject>(box, "players"), uuid);
            // A mail sent without a message lists its message as the text "null", as the server answers it.
            items.Add(new JsonObject
            {
                ["uid"] = uid.ToString(CultureInfo.InvariantCulture), ["item_code"] = itemCode, ["item_count"] = itemCount,
                ["message"] = message ?? "null", ["expire_at"] = Now + Math.Max(0, expireDays) * 86400L,
            });
            Write("postbox.json", box);
            return Reply(ResultType.SUCCESS, "uid", uid.ToString(CultureInfo.InvariantCulture));
        }

        public static Dictionary<string, object> PostboxList(string uuid)
        {
            ArrayList list = new ArrayList();
            foreach (JsonNode mail in Items(Read("postbox.json"), uuid))
                list.Add(new Dictionary<string, object>
                {
                    ["uid"] = (string)mail["uid"], ["item_code"] = (string)mail["item_code"], ["item_count"] = (int)mail["item_count"],
                    ["message"] = (string)mail["message"], ["expire_sec"] = (long)mail["expire_at"] - Now,
                });
            return Reply(ResultType.SUCCESS, "item", list);
        }

        public static Dictionary<string, object> PostboxUse(string uuid, string itemUID)
        {
            JsonObject box = Read("postbox.json");
            JsonNode item = Items(box, uuid).FirstOrDefault(i => (string)i["uid"] == itemUID);
            if (item == null)
                return Reply(ResultType.ERROR, "message", "no such mail");
            ((JsonArray)box["players"][uuid]).Remove(item);
            Write("postbox.json", box);
            return Reply(ResultType.SUCCESS, "uid", itemUID, "item_code", (string)item["item_code"], "item_count", (int)item["item_count"]);
        }

        public static Dictionary<string, object> PostboxClear(string uuid)
        {
            JsonObject box = Read("postbox.json");
            if (box["players"] is JsonObject players)
                players.Remove(uuid);
            Write("postbox.json", box);
            return Reply(ResultType.SUCCESS);
        }

        /// <summary>The mail of a player that has not expired, oldest first.</summary>
        static List<JsonNode> Items(JsonObject box, string uuid) =>
            (box["players"]?[uuid] as JsonArray)?.Where(i => (long)i["expire_at"] > Now).ToList() ?? new List<JsonNode>();

        // ---- storage ----
        public static Dictionary<string, object> StorageSave(string uuid, string key, string value, bool canMove)
        {
            if (string.IsNullOrEmpty(key))
                return Reply(ResultType.ERROR, "message", "no storage key");
            JsonObject all = Read("storage.json");
            all[key] = new JsonObject { ["value"] = value, ["can_move"] = canMove, ["uuid"] = uuid, ["saved_at"] = Now };
            Write("storage.json", all);
            return Reply(ResultType.SUCCESS);
        }

        public static Dictionary<string, object> StorageLoad(string key)
        {
            JsonNode entry = string.IsNullOrEmpty(key) ? null : Read("storage.json")[key];
            return entry == null ? Reply(ResultType.ERROR, "message", "nothing stored")
                : Reply(ResultType.SUCCESS, "value", (string)entry["value"]);
        }

        // ---- ranking ----
        public static Dictionary<string, object> RankingRecord(string board, string uuid, string nickname, string nation, double score, string data)
        {
            JsonObject all = Read("ranking.json");
            JsonObject rows = Child<JsonObject>(all, board);
            JsonNode old = rows[uuid];
            if (old == null || score > (double)old["score"])
                rows[uuid] = new JsonObject
                {
                    ["nickname"] = nickname, ["nation"] = nation, ["score"] = score, ["player_data"] = data, ["recorded_at"] = Now,
                };
            else
                old["nickname"] = nickname;
            Write("ranking.json", all);
            return Reply(ResultType.SUCCESS);
        }

        public static Dictionary<string, object> Ranking(string board, int limit)
        {
            ArrayList order = new ArrayList();
            int n = 0;
            foreach (Dictionary<string, object> row in Rows(board))
                if (n++ < limit)
                    order.Add(row);
            return Reply(ResultType.SUCCESS, "order", order);
        }

        /// <summary>The player's own row; a player with no record is answered with ranking 0 and score 0.</summary>
        public static Dictionary<string, object> RankingMy(string board, string uuid, string nickname)
        {
            Dictionary<string, object> mine = Rows(board).FirstOrDefault(r => (string)r["uuid"] == uuid);
            Dictionary<string, object> reply = Reply(ResultType.SUCCESS);
            reply["ranking"] = mine?["ranking"] ?? 0;
            reply["nickname"] = mine?["nickname"] ?? nickname;
            reply["score"] = mine?["score"] ?? 0.0;
            reply["player_data"] = mine?["player_data"] ?? "";
            return reply;
        }

        /// <summary>The board's rows, best score first (an earlier record first on a tie), ranked from 1.</summary>
        static List<Dictionary<string, object>> Rows(string board)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            if (Read("ranking.json")[board] is JsonObject byPlayer)
                foreach (KeyValuePair<string, JsonNode> p in byPlayer
                    .OrderByDescending(p => (double)p.Value["score"]).ThenBy(p => (long)p.Value["recorded_at"]))
                    rows.Add(new Dictionary<string, object>
                    {
                        ["ranking"] = rows.Count + 1, ["uuid"] = p.Key, ["nickname"] = (string)p.Value["nickname"] ?? "",
                        ["nation"] = (string)p.Value["nation"] ?? "", ["score"] = (double)p.Value["score"],
                        ["player_data"] = (string)p.Value["player_data"] ?? "",
                    });
            return rows;
        }

        // ---- files ----
        internal static Dictionary<string, object> Reply(string status, params object[] keyValues)
        {
            Dictionary<string, object> d = new Dictionary<string, object> { ["status"] = status };
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
                d[(string)keyValues[i]] = keyValues[i + 1];
            return d;
        }

        static T Child<T>(JsonObject parent, string key) where T : JsonNode
        {
            if (parent[key] is T child)
                return child;
            T made = (T)(typeof(T) == typeof(JsonArray) ? (JsonNode)new JsonArray() : new JsonObject());
            parent[key] = made;
            return made;
        }

        static JsonObject Read(string file)
        {
            string path = Path.Combine(Folder, file);
            return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject() : new JsonObject();
        }

        static readonly JsonSerializerOptions Pretty = new JsonSerializerOptions
        {
            WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        static void Write(string file, JsonObject content)
        {
            string path = Path.Combine(Folder, file);
            File.WriteAllText(path + ".tmp", content.ToJsonString(Pretty));
            File.Move(path + ".tmp", path, true);
        }
    }
}
