// Stand-in for the game server that HttpTool calls (leaderboard and nickname). A small HTTP server
// on this machine (127.0.0.1, a free port unless one is given) with an in-memory table of players:
//   GET /info?type=1&packageName=&userMark=&nickName=&headImage=  -> {"error":0} (creates or renames the player)
//   GET /score?packageName=&userMark=&score=                    -> {"error":0}, or {"error":10006} for a player with no info yet
//   GET /rank?packageName=&userMark=&type=&page=&pageSize=       -> {"error":0,"ranks":[row...],"self":row}
// where row = {"achievement":best score,"headImage":..,"nickName":..,"serial":rank from 1, or -1 when not ranked}.
// Started by tests and by the start when asked; the game finds it through GAME_SERVER_URL = BaseUrl.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

public sealed class GameServerStandIn : IDisposable
{
    public const int UserNotFound = 10006;

    public class Player
    {
        public string packageName, userMark, nickName;
        public int headImage, score;
        public bool hasInfo;
        public long order;
        public Player Copy() => (Player)MemberwiseClone();
    }

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    long counter;

    /// <summary>http://127.0.0.1:port/ once started.</summary>
    public string BaseUrl { get; private set; }
    public int RequestCount { get; private set; }

    /// <summary>Starts listening; port 0 picks a free port. Returns BaseUrl.</summary>
    public string Start(int port = 0)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        BaseUrl = $"http://127.0.0.1:{port}/";
        listener.Prefixes.Add(BaseUrl);
        listener.Start();
        Task.Run(Serve);
        return BaseUrl;
    }

    public void Stop()
    {
        if (listener.IsListening) listener.Stop();
        listener.Close();
    }

    public void Dispose() => Stop();

    /// <summary>Adds or replaces a player (e.g. other players on the board).</summary>
    public void SetPlayer(string packageName, string userMark, string nickName, int score, int headImage = 0)
    {
        lock (players)
        {
            var p = Get(packageName, userMark, true);
            p.nickName = nickName; p.score = score; p.headImage = headImage; p.hasInfo = true;
        }
    }

    /// <summary>A copy of the table.</summary>
    public List<Player> Players
    {
        get { lock (players) return players.Values.Select(p => p.Copy()).ToList(); }
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            try
            {
                var q = ctx.Request.QueryString;
                string api = ctx.Request.Url.AbsolutePath.Trim('/');
                object reply;
                lock (players)
                {
                    RequestCount++;
                    reply = Answer(api, k => q[k] ?? "");
                }
                if (reply == null) ctx.Response.StatusCode = 404;
                var body = Encoding.UTF8.GetBytes(reply == null ? "" : JsonConvert.SerializeObject(reply));
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception) { ctx.Response.StatusCode = 500; }
            finally { ctx.Response.Close(); }
        }
    }

    object Answer(string api, Func<string, string> arg)
    {
        string package = arg("packageName"), user = arg("userMark");
        switch (api)
        {
            case "info":
            {
                if (user == "") return new { error = 1 };
                var p = Get(package, user, true);
                p.nickName = arg("nickName");
                int.TryParse(arg("headImage"), out p.headImage);
                p.hasInfo = true;
                return new { error = 0 };
            }
            case "score":
            {
                var p = Get(package, user, false);
                if (p == null || !p.hasInfo) return new { error = UserNotFound };
                int.TryParse(arg("score"), out int score);
                if (score > p.score) { p.score = score; p.order = ++counter; }
                return new { error = 0 };
            }
            case "rank":
            {
                if (!int.TryParse(arg("page"), out int page) || page < 1) page = 1;
                if (!int.TryParse(arg("pageSize"), out int size) || size < 1) size = 30;
                var board = players.Values.Where(p => p.packageName == package && p.hasInfo)
                    .OrderByDescending(p => p.score).ThenBy(p => p.order).ToList();
                var self = Get(package, user, false);
                int selfIndex = self == null ? -1 : board.IndexOf(self);
                return new
                {
                    error = 0,
                    ranks = board.Skip((page - 1) * size).Take(size).Select((p, i) => Row(p, (page - 1) * size + i + 1)).ToList(),
                    self = selfIndex < 0 ? Row(self, -1) : Row(self, selfIndex + 1),
                };
            }
            default:
                return null;
        }
    }

    static object Row(Player p, int serial) => new
    {
        achievement = p?.score ?? 0,
        headImage = p?.headImage ?? 0,
        nickName = p?.nickName ?? "",
        serial,
    };

    Player Get(string package, string user, bool create)
    {
        string key = package + "\n" + user;
        if (players.TryGetValue(key, out var p) || !create) return p;
        return players[key] = new Player { packageName = package, userMark = user, order = ++counter };
    }
}
