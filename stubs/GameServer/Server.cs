// Stand-in for the game's server (arcade-api, login and auth hosts): answers the game's requests over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Server
    {
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        // Asked before sign-in too: answered without a token (not with one the server does not know).
        private static readonly HashSet<string> ForGuests = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "/api/user/channel_advert" };

        private readonly HttpListener listener;
        private readonly Thread thread;
        private readonly ServerState state;
        private readonly JObject config;
        private readonly Dictionary<string, Func<NameValueCollection, object>> routes;
        private readonly Dictionary<string, Func<NameValueCollection, User, object>> userRoutes;

        public string BaseAddress { get; private set; }

        // Where each request is logged (method, path, status); null = silent.
        public TextWriter Log { get; set; }

        private Server(HttpListener listener, string baseAddress, ServerState state, JObject config)
        {
            this.listener = listener;
            this.state = state;
            this.config = config;
            BaseAddress = baseAddress;
            routes = new Dictionary<string, Func<NameValueCollection, object>>(StringComparer.OrdinalIgnoreCase)
            {
                { "/api/games_version", GamesVersion },
                { "/config/CloudConfig.json", f => new JObject { ["SystemConstant"] = config["SystemConstant"] } },
                { "/code2token.php", CodeToToken },
                { "/go/getUserInfo", CodeToToken },
                { "/tokenStatus.php", TokenStatus },
                { "/go/getUserStatus", TokenStatus },
                { "/api/wxApp/wxRegisterS", RegisterByCode },
                { "/api/wxApp/wxRegisterQ", RegisterByToken },
            };
            // these identify the user by "Authorization: Bearer <token>"
            userRoutes = new Dictionary<string, Func<NameValueCollection, User, object>>(StringComparer.OrdinalIgnoreCase)
            {
                { "/api/user/channel_advert", (f, u) => ChannelAdvert(f) },
                { "/api/advert/create", AdvertCreate },
                { "/api/advert/check_v3", AdvertCheck },
                { "/api/advert/advert_income_flow_rsa", AdvertIncomeFlow },
                { "/api/user", (f, u) => Ok(new { u.Level, u.UserId, u.Name, u.Avatar, u.VideoCoin, u.RegisterTime }) },
                { "/api/Pay/wxVideoCoinPaymentList", (f, u) => Ok(new { video_coin = u.VideoCoin, config = WithdrawOptions(u) }) },
                { "/api/Pay/wxVideoCoinPayment", Payment },
                { "/api/Pay/wxVideoCoinOrderStatus", OrderStatus },
                { "/api/Pay/wxVideoCoinPaymentRecords", (f, u) => PaymentRecords(u) },
            };
            thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            thread.Start();
        }

        /// <param name="port">0 = a free loopback port</param>
        /// <param name="stateFile">default: env ARCADE_SERVER_STATE, else ~/.arcade-hall/server-state.json</param>
        /// <param name="configFile">default: ServerConfig.json beside this assembly</param>
        public static Server Start(int port = 0, string stateFile = null, string configFile = null)
        {
            if (string.IsNullOrEmpty(stateFile))
            {
                stateFile = Environment.GetEnvironmentVariable("ARCADE_SERVER_STATE");
            }
            if (string.IsNullOrEmpty(stateFile))
            {
                stateFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".arcade-hall", "server-state.json");
            }
            if (string.IsNullOrEmpty(configFile))
            {
                configFile = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "ServerConfig.json");
            }
            JObject config = JObject.Parse(File.ReadAllText(configFile));
            ServerState state = ServerState.Load(stateFile);

            for (int attempt = 0; ; attempt++)
            {
                int tryPort = port;
                if (tryPort == 0)
                {
                    TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    tryPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                }
                string baseAddress = "http://127.0.0.1:" + tryPort;
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add(baseAddress + "/");
                try
                {
                    listener.Start();
                    return new Server(listener, baseAddress, state, config);
                }
                catch (HttpListenerException) when (port == 0 && attempt < 10)
                {
                    listener.Close();
                }
            }
        }

        public void Stop()
        {
            listener.Close();
            thread.Join();
        }

        private void Loop()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            int code = 200;
            object answer;
            try
            {
                NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd());
                if (userRoutes.TryGetValue(path, out Func<NameValueCollection, User, object> userRoute))
                {
                    User user = Authorize(request, out string token);
                    if (user == null && (token.Length > 0 || !ForGuests.Contains(path)))
                    {
                        code = 401;
                        answer = Fail(401, "登录已失效，请重新登录");
                    }
                    else
                    {
                        answer = userRoute(form, user);
                    }
                }
                else if (routes.TryGetValue(path, out Func<NameValueCollection, object> route))
                {
                    answer = route(form);
                }
                else
                {
                    code = 404;
                    answer = Fail(404, "没有这个接口");
                }
            }
            catch (Exception e)
            {
                code = 500;
                answer = Fail(500, e.Message);
            }
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
            // logged before the answer goes out, so that the client finds its request in the log
            Log?.WriteLine($"{request.HttpMethod} {path} {code}");
            try
            {
                context.Response.StatusCode = code;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception e) when (e is ObjectDisposedException || e is HttpListenerException || e is IOException)
            {
                // the listener has already answered (e.g. 411 to a POST without a length) or the client has gone
            }
        }

        private User Authorize(HttpListenerRequest request, out string token)
        {
            string header = request.Headers["Authorization"] ?? "";
            token = header.StartsWith("Bearer ") ? header.Substring(7).Trim() : "";
            return state.Tokens.TryGetValue(token, out string userId) ? state.Users[userId] : null;
        }

        private static object Ok(object data)
        {
            return new { status = true, data };
        }

        private static object Fail(int code, string msg)
        {
            return new { status = false, code, msg };
        }

        private static string NewId()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        private static int Today()
        {
            return (int)(DateTime.Now.Date - DateTime.UnixEpoch).TotalDays;
        }

        private object GamesVersion(NameValueCollection form)
        {
            string platform = form["platform"] ?? "";
            JObject gameVersion = (JObject)config["GameVersion"].DeepClone();
            gameVersion["platform"] = platform;
            JArray pushVersion = new JArray(config["PushVersion"].Select(p =>
            {
                JToken push = p.DeepClone();
                push["Platform"] = platform;
                return push;
            }));
            return Ok(new { GameVersion = gameVersion, PushVersion = pushVersion });
        }

        // WeChat answers each authorization code once; the account behind it is the one signed in on that app and device.
        private User SignIn(string appid, string deviceNo, string source, out bool isNew)
        {
            // The unionid here is only a hash of appid and device number, so one person gets a new
            // account on another device or under another appid. In WeChat a user's unionid follows
            // the person, not the device, and stays the same across the apps of one open-platform
            // account.
            string unionid = "o" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(appid + "|" + deviceNo))).Substring(0, 27);
            User user = state.Users.Values.FirstOrDefault(u => u.Unionid == unionid);
            isNew = user == null;
            if (isNew)
            {
                string userId = (state.NextUserId++).ToString();
                user = new User
                {
                    UserId = userId,
                    Unionid = unionid,
                    Name = "玩家" + userId,
                    Avatar = "https://thirdwx.qlogo.example/mmopen/" + unionid + "/132",
                    RegisterTime = DateTime.Now.ToString(TimeFormat),
                    Source = source,
                };
                state.Users.Add(userId, user);
            }
            return user;
        }

        private object Registered(User user, bool isNew)
        {
            string token = NewId();
            state.Tokens.Add(token, user.UserId);
            state.Save();
            return Ok(new
            {
                token = new { TokenID = token, isNew = isNew ? 1 : 0 },
                wechatData = new { unionid = user.Unionid, nickname = user.Name, headimgurl = user.Avatar },
            });
        }

        private bool TakeCode(string code)
        {
            // Any non-empty string passes once, whether or not WeChat issued it, and nothing here
            // ever removes a used code, so codes never expire. WeChat accepts only codes it issued
            // and refuses them after a short time.
            return !string.IsNullOrEmpty(code) && state.UsedCodes.Add(code);
        }

        private object RegisterByCode(NameValueCollection form)
        {
            if (string.IsNullOrEmpty(form["appid"]) || !TakeCode(form["code"]))
            {
                return Fail(40029, "无效的授权码");
            }
            User user = SignIn(form["appid"], form["device_no"] ?? "", form["source"], out bool isNew);
            return Registered(user, isNew);
        }

        private object CodeToToken(NameValueCollection form)
        {
            if (string.IsNullOrEmpty(form["appid"]) || !TakeCode(form["code"]))
            {
                return new { status = "fail", message = "无效的授权码" };
            }
            string token = NewId();
            state.LoginTokens.Add(token, new LoginToken { Appid = form["appid"] });
            state.Save();
            return new { status = "success", token };
        }

        // 99 while the user has not yet confirmed the sign-in (he does by the second poll), then 0; 1 for an unknown token.
        private object TokenStatus(NameValueCollection form)
        {
            if (!state.LoginTokens.TryGetValue(form["token"] ?? "", out LoginToken login) || login.Used)
            {
                return new { code = 1, msg = "token 无效" };
            }
            login.Polls++;
            state.Save();
            return new { code = login.Polls >= 2 ? 0 : 99 };
        }

        private object RegisterByToken(NameValueCollection form)
        {
            if (!state.LoginTokens.TryGetValue(form["token"] ?? "", out LoginToken login) || login.Used)
            {
                return Fail(40030, "登录凭证无效");
            }
            if (login.Polls < 2)
            {
                return Fail(40031, "登录未确认");
            }
            login.Used = true;
            User user = SignIn(login.Appid, form["device_no"] ?? "", form["source"], out bool isNew);
            return Registered(user, isNew);
        }

        private object ChannelAdvert(NameValueCollection form)
        {
            string channel = form["user_channel"] ?? "";
            JToken placements = config["ChannelAdvert"][channel];
            return placements == null ? Fail(3001, "渠道" + channel + "没有广告配置") : Ok(placements);
        }

        private object AdvertCreate(NameValueCollection form, User user)
        {
            string code = NewId();
            AdCode ad = new AdCode { UserId = user.UserId, Type = form["type"], Extra = NewId() };
            state.AdCodes.Add(code, ad);
            state.Save();
            return Ok(new { user_id = user.UserId, code, reward_amount = "1", reward_name = "视频币", extra = ad.Extra });
        }

        private object AdvertCheck(NameValueCollection form, User user)
        {
            string code = form["code"] ?? "";
            if (!state.AdCodes.TryGetValue(code, out AdCode ad) || ad.UserId != user.UserId || ad.Extra != form["extra"])
            {
                return Fail(3002, "广告校验失败");
            }
            state.AdCodes.Remove(code);
            if (user.VideoCoinDay != Today())
            {
                user.VideoCoinDay = Today();
                user.VideoCoinToday = 0;
            }
            if (user.VideoCoinToday < (int)config["VideoCoinDailyLimit"])
            {
                user.VideoCoinToday++;
                user.VideoCoin++;
            }
            state.Save();
            return Ok(new { data = new { user.VideoCoin } });
        }

        // data: base64 of the JSON text of the ad's income record (as LanberelPlugins.Social.getEncryptData encodes it).
        private object AdvertIncomeFlow(NameValueCollection form, User user)
        {
            JObject flow;
            try
            {
                flow = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(form["data"] ?? "")));
            }
            catch (Exception e) when (e is FormatException || e is JsonException)
            {
                return Fail(3003, "收益数据无法解析");
            }
            state.IncomeFlows.Add(new IncomeFlow { UserId = user.UserId, Time = DateTime.Now.ToString(TimeFormat), Data = flow });
            state.Save();
            return new { status = true };
        }

        // count: withdrawals left to this user at that option (-1 unlimited).
        private List<JObject> WithdrawOptions(User user)
        {
            return config["WithdrawOptions"].Select(o =>
            {
                int limit = (int)o["limit"];
                int used = state.Orders.Count(order => order.UserId == user.UserId && order.CashId == (int)o["id"]);
                return new JObject
                {
                    ["id"] = o["id"],
                    ["money"] = o["money"],
                    ["video_coin"] = o["video_coin"],
                    ["count"] = limit < 0 ? -1 : Math.Max(0, limit - used),
                };
            }).ToList();
        }

        private object Payment(NameValueCollection form, User user)
        {
            int.TryParse(form["cash_id"], out int cashId);
            int.TryParse(form["amount"], out int amount);
            JObject option = WithdrawOptions(user).Find(o => (int)o["id"] == cashId);
            if (option == null || (int)option["money"] != amount)
            {
                return Fail(2001, "提现档位不存在");
            }
            if ((int)option["count"] == 0)
            {
                return Fail(2002, "该档位提现次数已用完");
            }
            int need = (int)option["video_coin"];
            if (user.VideoCoin < need)
            {
                return Fail(2003, "视频币不足");
            }
            user.VideoCoin -= need;
            Order order = new Order
            {
                Id = state.Orders.Count + 1,
                UserId = user.UserId,
                CashId = cashId,
                Money = amount,
                VideoCoin = need,
                Status = 1,
                Msg = "提现成功",
                CreatedAt = DateTime.Now.ToString(TimeFormat),
            };
            order.Billno = "WX" + DateTime.Now.ToString("yyyyMMddHHmmss") + order.Id.ToString("D6");
            state.Orders.Add(order);
            state.Save();
            return Ok(new { video_coin = user.VideoCoin, orderID = order.Billno, decrement_video_coin = need });
        }

        private object OrderStatus(NameValueCollection form, User user)
        {
            Order order = state.Orders.Find(o => o.Billno == form["order_id"] && o.UserId == user.UserId);
            return order == null ? Fail(2004, "订单不存在") : Ok(new { message = order.Msg, payStatus = order.Status });
        }

        private object PaymentRecords(User user)
        {
            var records = state.Orders.Where(o => o.UserId == user.UserId).OrderByDescending(o => o.Id)
                .Select(o => new { id = o.Id, status = o.Status, billno = o.Billno, money = o.Money, msg = o.Msg, created_at = o.CreatedAt })
                .ToList();
            return records.Count == 0 ? Fail(2005, "无提现记录") : Ok(records);
        }
    }
}
