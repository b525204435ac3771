// Stand-in for the game server's storage: users, tokens, advert codes, withdraw orders, kept in one JSON file.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class User
    {
        public string UserId;
        public string Unionid;
        public string Name;
        public string Avatar;
        public int Level = 1;
        public int VideoCoin;
        public string RegisterTime;
        public string Source;
        public int VideoCoinDay;
        public int VideoCoinToday;
    }

    // A token handed out by code2token: it waits until its user has confirmed the sign-in.
    public class LoginToken
    {
        public string Appid;
        public int Polls;
        public bool Used;
    }

    public class AdCode
    {
        public string UserId;
        public string Type;
        public string Extra;
    }

    public class Order
    {
        public int Id;
        public string UserId;
        public int CashId;
        public int Money;
        public int VideoCoin;
        public string Billno;
        public int Status;
        public string Msg;
        public string CreatedAt;
    }

    public class IncomeFlow
    {
        public string UserId;
        public string Time;
        public JObject Data;
    }

    public class ServerState
    {
        public int NextUserId = 100001;
        public Dictionary<string, User> Users = new Dictionary<string, User>();
        public Dictionary<string, string> Tokens = new Dictionary<string, string>();
        public Dictionary<string, LoginToken> LoginTokens = new Dictionary<string, LoginToken>();
        public HashSet<string> UsedCodes = new HashSet<string>();
        public Dictionary<string, AdCode> AdCodes = new Dictionary<string, AdCode>();
        public List<Order> Orders = new List<Order>();
        public List<IncomeFlow> IncomeFlows = new List<IncomeFlow>();

        [JsonIgnore]
        public string FilePath;

        public static ServerState Load(string path)
        {
            ServerState state = File.Exists(path)
                ? JsonConvert.DeserializeObject<ServerState>(File.ReadAllText(path)) ?? new ServerState()
                : new ServerState();
            state.FilePath = path;
            return state;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
