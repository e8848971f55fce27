// Stand-in for the game's score server on 127.0.0.1: POST auth/login/guest, PUT games/score,
// GET games/leader-boards. Users and scores live in memory. A user's league in a game is the league they last
// asked a table for; a table lists the users of that league who have a score, best first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    public class Server
    {
        class User { public int Id; public string Username, DeviceId; public DateTime Created; }
        class Score { public int Id, UserId, GameId; public long[] Values = new long[5]; public DateTime Created, Updated; }

        HttpListener listener;
        readonly object gate = new object();
        readonly Dictionary<string, User> tokens = new Dictionary<string, User>();
        readonly List<User> users = new List<User>();
        readonly List<Score> scores = new List<Score>();
        readonly Dictionary<(int user, int game), string> leagues = new Dictionary<(int, int), string>();
        readonly Dictionary<int, DateTime> games = new Dictionary<int, DateTime>();

        // Every request answered, as "METHOD path -> status", for tests to read.
        public readonly List<string> Requests = new List<string>();
        public int Port { get; private set; }
        public string BaseUrl => "http://127.0.0.1:" + Port + "/";

        // Port 0 picks a free port.
        public void Start(int port = 0)
        {
            if (port == 0) { var probe = new TcpListener(IPAddress.Loopback, 0); probe.Start(); port = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop(); }
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            Task.Run(Accept);
        }

        public void Stop()
        {
            try { listener?.Stop(); listener?.Close(); } catch (ObjectDisposedException) { }
        }

        async Task Accept()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            int status;
            JsonObject reply;
            try
            {
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                lock (gate) (status, reply) = Route(ctx.Request, body);
            }
            catch (JsonException e) { (status, reply) = Fail(400, "Bad JSON: " + e.Message); }
            catch (Exception e) { (status, reply) = Fail(500, e.Message); }
            string line = ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " -> " + status;
            lock (gate) Requests.Add(line);
            Console.WriteLine(line);
            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString());
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes);
            ctx.Response.Close();
        }

        static (int, JsonObject) Fail(int status, string message) => (status, new JsonObject { ["status"] = "failed", ["message"] = message });
        static (int, JsonObject) Ok(string message, JsonNode data) => (200, new JsonObject { ["status"] = "successful", ["message"] = message, ["data"] = data });
        static string Time(DateTime t) => t.ToString("o");

        (int, JsonObject) Route(HttpListenerRequest req, string body)
        {
            string path = req.Url.AbsolutePath.Trim('/');
            string method = req.HttpMethod;
            if (path == "auth/login/guest" && method == "POST") return Guest(body);
            if (path != "games/score" && path != "games/leader-boards") return Fail(404, "Not found: " + method + " " + path);
            string auth = req.Headers["Authorization"] ?? "";
            string token = auth.StartsWith("Bearer ") ? auth.Substring(7).Trim() : auth.Trim();
            if (!tokens.TryGetValue(token, out User user)) return Fail(401, "Unauthenticated.");
            if (path == "games/score" && method == "PUT") return PutScore(user, body);
            if (path == "games/leader-boards" && method == "GET") return LeaderBoard(user, req);
            return Fail(405, "Method not allowed: " + method + " " + path);
        }

        (int, JsonObject) Guest(string body)
        {
            JsonNode json = JsonNode.Parse(body);
            string device = (string)json?["device_id"];
            int gameId = (int?)json?["game_id"] ?? 0;
            if (string.IsNullOrEmpty(device)) return Fail(422, "device_id is required");
            DateTime now = DateTime.UtcNow;
            User user = users.FirstOrDefault(u => u.DeviceId == device);
            if (user == null) users.Add(user = new User { Id = users.Count + 1, Username = "guest_" + (users.Count + 1), DeviceId = device, Created = now });
            if (!games.ContainsKey(gameId)) games[gameId] = now;
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = user;
            var game = new JsonObject
            {
                ["id"] = gameId, ["name"] = "game_" + gameId, ["player_count"] = users.Count,
                ["score_1"] = true, ["score_2"] = true, ["score_3"] = true, ["score_4"] = true, ["score_5"] = true,
                ["mandatory_update"] = null, ["current_version"] = null,
                ["created_at"] = Time(games[gameId]), ["updated_at"] = Time(games[gameId]),
            };
            var userJson = new JsonObject
            {
                ["id"] = user.Id, ["username"] = user.Username, ["device_id"] = user.DeviceId, ["unique_id"] = null,
                ["data"] = null, ["role"] = "guest", ["created_at"] = Time(user.Created), ["updated_at"] = Time(user.Created),
            };
            var profile = new JsonObject { ["data"] = null, ["updated_at"] = Time(now), ["created_at"] = Time(user.Created) };
            return Ok("Signed in as guest", new JsonObject { ["access_token"] = token, ["game"] = game, ["user"] = userJson, ["user_game_profile"] = profile });
        }

        // The game sends all five columns, the unused ones as 0: a 0 leaves a stored value as it was.
        (int, JsonObject) PutScore(User user, string body)
        {
            JsonNode json = JsonNode.Parse(body);
            int gameId = (int?)json?["game_id"] ?? 0;
            DateTime now = DateTime.UtcNow;
            Score row = scores.FirstOrDefault(s => s.UserId == user.Id && s.GameId == gameId);
            if (row == null) scores.Add(row = new Score { Id = scores.Count + 1, UserId = user.Id, GameId = gameId, Created = now });
            for (int i = 0; i < 5; i++)
            {
                long v = (long?)json?["score_" + (i + 1)] ?? 0;
                if (v != 0) row.Values[i] = v;
            }
            row.Updated = now;
            var data = new JsonObject { ["id"] = row.Id, ["user_id"] = row.UserId, ["game_id"] = row.GameId };
            for (int i = 0; i < 5; i++) data["score_" + (i + 1)] = row.Values[i];
            data["created_at"] = Time(row.Created);
            data["updated_at"] = Time(row.Updated);
            return Ok("Score saved", data);
        }

        (int, JsonObject) LeaderBoard(User user, HttpListenerRequest req)
        {
            var q = req.QueryString;
            if (!int.TryParse(q["game_id"], out int gameId)) return Fail(422, "game_id is required");
            int count = int.TryParse(q["count"], out int c) ? c : 10;
            string key = q["order_by_key"] ?? "score_1";
            int column = key.StartsWith("score_") && int.TryParse(key.Substring(6), out int k) && k >= 1 && k <= 5 ? k - 1 : -1;
            if (column < 0) return Fail(422, "order_by_key must be score_1 .. score_5");
            string league = q["league"] ?? "";
            leagues[(user.Id, gameId)] = league;
            List<Score> table = scores
                .Where(s => s.GameId == gameId && leagues.TryGetValue((s.UserId, gameId), out string l) && l == league)
                .OrderByDescending(s => s.Values[column]).ThenBy(s => s.Updated).ToList();
            var rows = new JsonArray();
            foreach (Score s in table.Take(count))
            {
                User u = users.First(x => x.Id == s.UserId);
                var row = new JsonObject { ["user"] = new JsonObject { ["id"] = u.Id, ["username"] = u.Username, ["data"] = null } };
                for (int i = 0; i < 5; i++) row["score_" + (i + 1)] = s.Values[i];
                rows.Add(row);
            }
            int rank = table.FindIndex(s => s.UserId == user.Id) + 1;
            return Ok("Leader board", new JsonObject { ["league"] = rows, ["updated_at"] = Time(DateTime.UtcNow), ["userRank"] = rank });
        }
    }
}
