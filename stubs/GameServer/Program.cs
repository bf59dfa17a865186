// Plain stand-in of the game's server (the host in GameServerAPI, http://game-server.example):
// serves files from a folder (default: the www folder next to this project) and keeps what is
// posted (one JSON line per POST in posted.log), plus the leaderboard and arena scores in memory.
// Usage: dotnet run --project stubs/GameServer [port] [root]
//   port: GAME_SERVER_PORT, default 8765; root: GAME_SERVER_ROOT, default www;
//   GAME_SERVER_DATA: folder of posted.log, default <temp>/game-server-stand-in.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Web;

static class Program
{
    class Score { public string UserId, UserName, Board, CharacterId; public int Value, Level; }

    static readonly List<Score> leaderboard = new List<Score>();
    static readonly List<Score> arena = new List<Score>();
    static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    static void Main(string[] args)
    {
        string port = Arg(args, 0, "GAME_SERVER_PORT", "8765");
        string root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(Arg(args, 1, "GAME_SERVER_ROOT", Path.Combine(AppContext.BaseDirectory, "www"))));
        string data = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
        if (string.IsNullOrEmpty(data)) data = Path.Combine(Path.GetTempPath(), "game-server-stand-in");
        Directory.CreateDirectory(data);
        string log = Path.Combine(data, "posted.log");

        string prefix = "http://127.0.0.1:" + port + "/";
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("Game server stand-in listening on " + prefix + " serving " + root);

        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            int status;
            try { status = Handle(ctx, root, log); }
            catch (Exception e) { Console.Error.WriteLine(e); status = Send(ctx, 500, null, null); }
            Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.RawUrl + " -> " + status);
        }
    }

    static string Arg(string[] args, int index, string env, string fallback)
    {
        if (args.Length > index && args[index].Length > 0) return args[index];
        string value = Environment.GetEnvironmentVariable(env);
        return string.IsNullOrEmpty(value) ? fallback : value;
    }

    static int Handle(HttpListenerContext ctx, string root, string log)
    {
        HttpListenerRequest req = ctx.Request;
        string path = Uri.UnescapeDataString(req.Url.AbsolutePath);
        NameValueCollection query = HttpUtility.ParseQueryString(req.Url.Query);

        if (req.HttpMethod == "POST")
        {
            string body;
            using (var reader = new StreamReader(req.InputStream, req.ContentEncoding ?? Encoding.UTF8)) body = reader.ReadToEnd();
            File.AppendAllText(log, JsonSerializer.Serialize(new { path, query = req.Url.Query.TrimStart('?'), body }, json) + "\n");
            NameValueCollection form = HttpUtility.ParseQueryString(body);

            if (path.EndsWith("/leaderboard/postScores"))
                Keep(leaderboard, form["user_id"], form["user_name"], form["leaderboard_id"], null, form["scores"], null);
            else if (path.EndsWith("/arena/postScores"))
                Keep(arena, query["user_id"], query["user_name"], query["arena_id"], query["character_id"], query["score"], query["player_level"]);
            else if (path.EndsWith("/arena/getTopScores"))
                return ArenaTop(ctx, query["arena_id"]);
            return Send(ctx, 200, "application/json", "{\"success\": true}");
        }

        const string friends = "/api/1.0/leaderboard/getScoresFriends/";
        if (path.StartsWith(friends))
        {
            string[] parts = path.Substring(friends.Length).Split('/');
            string board = parts.Length > 1 ? parts[1] : "";
            var rows = leaderboard.Where(s => s.Board == board).OrderByDescending(s => s.Value)
                .Select((s, i) => new { fb_id = s.UserId, fb_name = s.UserName, scores = s.Value, rank = i + 1 });
            return Send(ctx, 200, "application/json", JsonSerializer.Serialize(rows, json));
        }
        if (path == "/api/1.0/arena/getTopScores") return ArenaTop(ctx, query["arena_id"]);

        string file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
        if (file != root && !file.StartsWith(root + Path.DirectorySeparatorChar)) return Send(ctx, 404, null, null);
        if (Directory.Exists(file)) file = Path.Combine(file, "index.json");
        if (!File.Exists(file)) return Send(ctx, 404, null, null);
        string type = file.EndsWith(".json") ? "application/json" : "application/octet-stream";
        return Send(ctx, 200, type, File.ReadAllBytes(file));
    }

    // One entry per user and board (arena): the best score posted.
    static void Keep(List<Score> list, string userId, string userName, string board, string characterId, string value, string level)
    {
        int score, playerLevel;
        int.TryParse(value, out score);
        int.TryParse(level, out playerLevel);
        Score old = list.FirstOrDefault(s => s.UserId == userId && s.Board == board);
        if (old != null && old.Value > score) return;
        list.Remove(old);
        list.Add(new Score { UserId = userId, UserName = userName, Board = board, CharacterId = characterId, Value = score, Level = playerLevel });
    }

    static int ArenaTop(HttpListenerContext ctx, string arenaId)
    {
        var rows = arena.Where(s => arenaId == null || s.Board == arenaId).OrderByDescending(s => s.Value)
            .Select((s, i) => new { user_id = s.UserId, user_name = s.UserName, score = s.Value, rank = i + 1,
                                    player_level = s.Level, arena_id = s.Board, character_id = s.CharacterId });
        return Send(ctx, 200, "application/json", JsonSerializer.Serialize(rows, json));
    }

    static int Send(HttpListenerContext ctx, int status, string type, object body)
    {
        byte[] bytes = body as byte[] ?? Encoding.UTF8.GetBytes((string)body ?? "");
        ctx.Response.StatusCode = status;
        if (type != null) ctx.Response.ContentType = type;
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
        return status;
    }
}
