// The game server stand-in: host start-up (Program, GameServerHost) and the request plumbing (lenient parameters, session cookie, envelope).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GameServer.Data;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = GameServerHost.Build(args, null);
            app.Start();
            Console.WriteLine("Game server stand-in listening on " + GameServerHost.Address(app));
            app.WaitForShutdown();
        }
    }

    /// <summary>Starts a server with its own fresh state (tests start one in-process on a free loopback port).</summary>
    public static class GameServerHost
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        public static WebApplication Start(string url = "http://127.0.0.1:0")
        {
            var app = Build(new string[0], url);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        /// <summary>The bound base URL, e.g. http://127.0.0.1:43123 (no trailing slash).</summary>
        public static string Address(WebApplication app)
        {
            var feature = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>();
            string a = feature?.Addresses.FirstOrDefault() ?? app.Urls.FirstOrDefault() ?? DefaultUrl;
            return a.TrimEnd('/');
        }

        internal static WebApplication Build(string[] args, string url)
        {
            var all = args.Concat(new[] { "--hostBuilder:reloadConfigOnChange=false" }).ToArray();
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = all, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            if (url != null) builder.WebHost.UseUrls(url);
            else if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls(DefaultUrl);
            var app = builder.Build();
            var state = new State();
            Endpoints.Map(new Router(app, state));
            return app;
        }
    }

    /// <summary>The answer of an endpoint: code 1 with info, or code 0 with a reason text.</summary>
    public class Reply
    {
        public int Code; public object Info;
        public static Reply Ok(object info) => new Reply { Code = 1, Info = info };
        public static Reply No(string why) => new Reply { Code = 0, Info = why };
    }

    /// <summary>One request: its parameters (query and form, parsed leniently), the session user and the state.</summary>
    public class Req
    {
        public HttpContext Ctx; public State S; public User User;
        public Dictionary<string, string> P = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public bool Has(params string[] names) => names.Any(n => P.ContainsKey(n) && P[n] != "");
        public string Str(params string[] names) { foreach (var n in names) if (P.TryGetValue(n, out var v)) return v; return null; }
        public int Int(int def, params string[] names)
        {
            var v = Str(names);
            if (v == null) return def;
            if (int.TryParse(v.Trim(), out int i)) return i;
            return double.TryParse(v.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? (int)d : def;
        }
        public double Dbl(double def, params string[] names) =>
            double.TryParse(Str(names)?.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? d : def;
        public bool Bool(bool def, params string[] names) { var v = Str(names)?.Trim(); return v == null ? def : v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase); }
        /// <summary>A JSON array parameter (a single object counts as one element); empty when missing or unreadable.</summary>
        public JArray Json(string name)
        {
            var v = Str(name);
            if (string.IsNullOrWhiteSpace(v)) return new JArray();
            try { var t = JToken.Parse(v); return t as JArray ?? new JArray(t); } catch (JsonException) { return new JArray(); }
        }
    }

    public class Router
    {
        // every parameter name the client sends: a '&' followed by one of these starts a new parameter even inside raw JSON
        static readonly HashSet<string> Known = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "username", "password", "password2", "nick", "gender", "x", "y", "range", "buildingId", "layer", "name", "slot", "bigType",
            "id", "storeId", "storeId2", "userItems", "userCharacters", "gold", "leaflets", "userLevel", "userExp", "money",
            "unlockIndex", "index", "level", "mainType", "containerId", "itemType", "deliveryItems", "shopBuildingId", "userItemId",
            "amount", "price", "tradeTableId", "tarId", "tarType", "ucid", "uiid", "characterType", "characterId", "userCharacterId",
            "uuid", "processingId", "ToType", "ToId", "deliveryId", "userId" };
        static readonly Regex KeyLike = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");

        readonly WebApplication app; readonly State state;
        public Router(WebApplication app, State state) { this.app = app; this.state = state; }
        public State State => state;

        /// <summary>Maps GET and POST of a path; needUser refuses the request when no one is logged in on this session.</summary>
        public void On(string path, bool needUser, Func<Req, Reply> handler)
        {
            app.MapMethods(path, new[] { "GET", "POST" }, (HttpContext ctx) => Handle(ctx, needUser, handler));
        }

        async Task Handle(HttpContext ctx, bool needUser, Func<Req, Reply> handler)
        {
            var req = new Req { Ctx = ctx, S = state };
            foreach (var kv in ParseQuery(ctx.Request.QueryString.Value)) req.P[kv.Key] = kv.Value;
            if (ctx.Request.HasFormContentType)
            {
                var form = await ctx.Request.ReadFormAsync();
                foreach (var kv in form) req.P[kv.Key] = kv.Value.ToString();
            }
            JObject body;
            lock (state)   // one request at a time; the answer is serialized before another request may change the state
            {
                if (ctx.Request.Cookies.TryGetValue("session", out var token) && state.Sessions.TryGetValue(token, out int uid))
                    req.User = state.UserById(uid);
                Reply reply;
                try { reply = needUser && req.User == null ? Reply.No("请先登录") : handler(req); }
                catch (Exception e) { reply = Reply.No("服务器错误: " + e.Message); }
                try { body = new JObject { ["code"] = reply.Code, ["info"] = reply.Info == null ? JValue.CreateNull() : JToken.FromObject(reply.Info) }; }
                catch (Exception e) { body = new JObject { ["code"] = 0, ["info"] = "服务器错误: " + e.Message }; }
            }
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync(body.ToString(Formatting.None), Encoding.UTF8);
        }

        /// <summary>Splits a raw query on '&amp;' only where a parameter name follows, so raw JSON values (escaped by Uri.EscapeUriString only) survive.</summary>
        public static List<KeyValuePair<string, string>> ParseQuery(string raw)
        {
            var list = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(raw)) return list;
            foreach (var part in raw.TrimStart('?').Split('&'))
            {
                int eq = part.IndexOf('=');
                string key = eq < 0 ? part : part.Substring(0, eq);
                bool newParam = KeyLike.IsMatch(key) && (Known.Contains(key) || list.Count == 0 || Balanced(list[list.Count - 1].Value));
                if (newParam || list.Count == 0)
                    list.Add(new KeyValuePair<string, string>(key, eq < 0 ? "" : Unescape(part.Substring(eq + 1))));
                else
                {
                    var last = list[list.Count - 1];
                    list[list.Count - 1] = new KeyValuePair<string, string>(last.Key, last.Value + "&" + Unescape(part));
                }
            }
            return list;
        }

        static string Unescape(string s) { try { return Uri.UnescapeDataString(s); } catch (Exception) { return s; } }
        static bool Balanced(string v) => v.Count(c => c == '{' || c == '[') <= v.Count(c => c == '}' || c == ']');
    }
}
