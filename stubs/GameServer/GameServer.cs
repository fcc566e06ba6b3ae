// Stand-in for the game's own servers, which the game reaches through WWW (GAME_SERVER_URL):
//  SaveDataUser.php  GET  ?GetUserData&userID=<id>   -> the user's record as JSON (UserGetData's
//                                                       fields), "0" when there is none
//                    POST RegisterNewUser + fields     -> "1" stored; "0" the id has a record already
//                    POST SetUserData + fields         -> "0" stored; "1" no record for that id
//  GiftCode.php      POST CheckGiftCode, Code, UserID  -> {"_id":[..],"_count":[..]} redeemed;
//                       "2" unknown code, "3" used up, "4" expired, "5" already redeemed by this
//                       user, "0" no user id
// The save records are kept in memory by user id. The codes come from a JSON data file
// ({"codes": [{code, id, count, expires (yyyy-MM-dd, last valid day), maxUses (0: no limit),
// usedBy}]}). While Down is set, every save request answers "error at <action>: ..." as the real
// server does when its database fails. Listens on http://127.0.0.1:<port>/ only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace GameServer
{
    public class SaveRecord
    {
        public string userID { get; set; }
        public string userName { get; set; }
        public string email { get; set; }
        public string platform { get; set; }
        public string version { get; set; }
        public string standardData { get; set; }
        public string itemBags { get; set; }
        public string heroInfo { get; set; }
        public string missionSystem { get; set; }
        public string missionDaily { get; set; }
        public string itemRefresh { get; set; }
        public string newMonster { get; set; }
        public int isBlock { get; set; }
    }

    public class GiftCodeRow
    {
        public string code { get; set; }
        public int[] id { get; set; }
        public int[] count { get; set; }
        public string expires { get; set; }
        public int maxUses { get; set; }
        public List<string> usedBy { get; set; } = new List<string>();
    }

    public sealed class GameServerStandIn : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly object gate = new object();
        readonly List<GiftCodeRow> codes;

        public GameServerStandIn(int port, string giftCodesFile)
        {
            Url = "http://127.0.0.1:" + port + "/";
            codes = JsonDocument.Parse(File.ReadAllText(giftCodesFile)).RootElement.GetProperty("codes").Deserialize<List<GiftCodeRow>>();
            listener.Prefixes.Add(Url);
        }

        public string Url { get; }

        public Dictionary<string, SaveRecord> Records { get; } = new Dictionary<string, SaveRecord>();

        /// <summary>The database is unreachable: save requests answer "error at ...".</summary>
        public bool Down { get; set; }

        public GameServerStandIn Start()
        {
            listener.Start();
            Task.Run(Serve);
            return this;
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                string reply;
                int status = 200;
                try
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    var fields = Parse(context.Request.Url.Query.TrimStart('?'));
                    foreach (var field in Parse(body)) fields[field.Key] = field.Value;
                    string page = context.Request.Url.AbsolutePath;
                    lock (gate)
                    {
                        if (page.EndsWith("/SaveDataUser.php")) reply = SaveDataUser(fields);
                        else if (page.EndsWith("/GiftCode.php")) reply = CheckGiftCode(fields);
                        else { status = 404; reply = "not found"; }
                    }
                }
                catch (Exception e) { status = 500; reply = e.Message; }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static Dictionary<string, string> Parse(string encoded)
        {
            var result = new Dictionary<string, string>();
            foreach (string pair in encoded.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                result[Unescape(key)] = Unescape(value);
            }
            return result;
        }

        static string Unescape(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        string SaveDataUser(Dictionary<string, string> f)
        {
            string action = f.ContainsKey("GetUserData") ? "GetUserData" : f.ContainsKey("SetUserData") ? "SetUserData" : f.ContainsKey("RegisterNewUser") ? "RegisterNewUser" : null;
            if (action == null) return "error at SaveDataUser: no action";
            if (Down) return "error at " + action + ": database unavailable";
            f.TryGetValue("userID", out string id);
            bool known = id != null && Records.ContainsKey(id);
            switch (action)
            {
                case "GetUserData":
                    return known ? JsonSerializer.Serialize(Records[id]) : "0";
                case "RegisterNewUser":
                    if (known || string.IsNullOrEmpty(id)) return "0";
                    Records[id] = Fill(new SaveRecord { userID = id }, f);
                    return "1";
                default:
                    if (!known) return "1";
                    Fill(Records[id], f);
                    return "0";
            }
        }

        static SaveRecord Fill(SaveRecord r, Dictionary<string, string> f)
        {
            foreach (var p in typeof(SaveRecord).GetProperties())
            {
                if (p.Name == "userID" || !f.TryGetValue(p.Name, out string v)) continue;
                p.SetValue(r, p.PropertyType == typeof(int) ? int.Parse(v, CultureInfo.InvariantCulture) : v);
            }
            return r;
        }

        string CheckGiftCode(Dictionary<string, string> f)
        {
            if (!f.TryGetValue("UserID", out string user) || string.IsNullOrEmpty(user)) return "0";
            f.TryGetValue("Code", out string code);
            GiftCodeRow row = codes.FirstOrDefault(c => c.code == code);
            if (row == null) return "2";
            if (row.usedBy.Contains(user)) return "5";
            if (DateTime.ParseExact(row.expires, "yyyy-MM-dd", CultureInfo.InvariantCulture) < DateTime.Today) return "4";
            if (row.maxUses > 0 && row.usedBy.Count >= row.maxUses) return "3";
            row.usedBy.Add(user);
            return JsonSerializer.Serialize(new { _id = row.id, _count = row.count });
        }

        public void Dispose() => listener.Close();
    }
}
