// Stand-in for the game's server: holds the game state of data.json and applies the one change that each action's name says.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer {
    /// <summary>
    /// The constructor parses the JSON file into state, listens on the loopback address, and serves
    /// requests on a background thread. Serve reads each request's path as the action name and its
    /// body as a JSON object. Under a lock on state, it records the pair in received and passes it
    /// to Handle. While the user has a true "deleted" flag, Handle answers every action with status
    /// 16. Otherwise it changes the sections under "models" in place. Ok copies the named sections
    /// into the reply and hands over the queued "events", emptying the queue. Error uses the i18n
    /// text for its key when models holds one.
    /// </summary>
    public sealed class Server : IDisposable {
        public static readonly string DataFile = Path.Combine(AppContext.BaseDirectory, "data.json");

        /// <summary>Receipt checks are refused unless a test's own call sets this.</summary>
        public bool acceptReceipts;
        public readonly List<KeyValuePair<string, JObject>> received = new List<KeyValuePair<string, JObject>>();
        public readonly JObject state;
        public readonly string address;
        private readonly HttpListener _listener = new HttpListener();

        public Server(int port, string dataFile = null) {
            state = JObject.Parse(File.ReadAllText(dataFile ?? DataFile));
            address = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(address + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static int FreePort() {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public JObject Models { get { return (JObject)state["models"]; } }
        private JObject User { get { return (JObject)Models["user"]; } }
        private JObject Town { get { return (JObject)Models["town"]; } }
        private JObject Con { get { return (JObject)Models["con"]; } }

        private void Serve() {
            while (_listener.IsListening) {
                HttpListenerContext context;
                try {
                    context = _listener.GetContext();
                } catch (HttpListenerException) {
                    return;
                }
                var action = context.Request.Url.AbsolutePath.Trim('/');
                var body = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                string reply;
                lock (state) {
                    received.Add(new KeyValuePair<string, JObject>(action, body));
                    reply = Handle(action, body).ToString();
                }
                var bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private JObject Handle(string action, JObject body) {
            if ((bool?)User["deleted"] == true) {
                return new JObject { ["statusCode"] = 16, ["msg"] = "account.deleted" };
            }
            switch (action) {
            case "LoadGame":
                return Ok(null, Models.Properties().Select(p => p.Name).ToArray());
            case "ReportClientError":
            case "AcceptTerms":
                return Ok(null);
            case "PayApplePayment":
            case "PayGooglePayment":
            case "PayAmazonPayment":
                return acceptReceipts ? Ok(null) : Error("payment.refused", 2);
            case "AddCredentials":
                if (state["takenEmails"]?.Any(e => (string)e == (string)body["email"]) == true) {
                    return Error("credentials.emailTaken");
                }
                User["email"] = body["email"];
                return Ok(null, "user");
            case "ModifyUserSystem":
                if ((string)body["key"] == "tutorialComplete" && !User["tutorial"].Values<string>().Contains((string)body["value"])) {
                    ((JArray)User["tutorial"]).Add(body["value"]);
                }
                return Ok(null, "user");
            case "BuySkinItem": {
                var skin = (string)body["skinType"];
                if (!Pay((int)Con["skinItems"][skin]["coin"])) {
                    return Error("shop.notEnoughCoins");
                }
                User["skinItems"][skin] = false;
                return Ok(null, "user");
            }
            case "ActivateSkinItem": {
                var skin = (string)body["skinType"];
                var owned = (JObject)User["skinItems"];
                if (owned[skin] == null) {
                    return Error("shop.skinNotBought");
                }
                foreach (var p in owned.Properties()) {
                    p.Value = p.Name == skin;
                }
                User["currentSkin"] = skin;
                return Ok(null, "user");
            }
            case "RecruitUnits":
                return Recruit((string)body["unitClass"]["clazz"], (int)body["count"], 0);
            case "BuyAndStartUnits":
                return Recruit((string)body["unitClass"]["clazz"], (int)body["count"], (int)body["coins"]);
            case "FinishNext": {
                var recruits = (JArray)Town["recruits"];
                var next = recruits.FirstOrDefault(r => (int)r["nextID"] == (int)body["nextID"]);
                if (next == null) {
                    return Error("recruit.notFound");
                }
                if (!Pay((int)next["coins"])) {
                    return Error("shop.notEnoughCoins");
                }
                Town["units"][(string)next["clazz"]] = (int)Town["units"][(string)next["clazz"]] + (int)next["num"];
                next.Remove();
                return Ok(null, "user", "town");
            }
            case "ClaimAdventCalendarReward": {
                var doors = (JObject)User["adventCalendarEvent"]["doors"];
                var day = (string)body["day"];
                if ((string)doors[day] != "UNLOCKED") {
                    return Error("advent.doorLocked");
                }
                doors[day] = "OPENED";
                return Ok(new JObject { ["reward"] = state["adventRewards"][day] }, "user");
            }
            case "ClaimEasterReward":
                return Claim((JObject)User["easterEvent"], "eggs");
            case "ClaimHalloweenReward": {
                var key = (string)body["rewardKey"];
                return Claim((JObject)User["halloweenEvent"], key == "halloweenBat" ? "bats" : key == "halloweenPumpkin" ? "pumpkins" : "spiders");
            }
            case "GetGroupWarInfo": {
                var info = state["groupWarInfos"][(string)body["warID"]];
                if (info == null) {
                    return Error("groupWar.notFound");
                }
                return Ok(new JObject { ["warInfo"] = info });
            }
            case "GetDuelOpponent":
                return Ok(new JObject { ["duel"] = state["duel"] });
            default:
                return Error("unknown action " + action);
            }
        }

        private bool Pay(int coins) {
            if ((int)User["coin"] < coins) {
                return false;
            }
            User["coin"] = (int)User["coin"] - coins;
            return true;
        }

        /// <summary>Recruits take the first unit of the class; coins pay for the wares the town lacks.</summary>
        private JObject Recruit(string clazz, int count, int coins) {
            var unit = Con["units"].Values<JProperty>().Select(p => p.Value).First(u => (string)u["clazz"] == clazz);
            var wares = (JObject)Town["wares"];
            var cost = ((JObject)unit["costs"]).Properties().ToList();
            if (coins == 0 && cost.Any(c => (int)wares[c.Name] < (int)c.Value * count)) {
                return Error("recruit.notEnoughWares");
            }
            if (!Pay(coins)) {
                return Error("shop.notEnoughCoins");
            }
            foreach (var c in cost) {
                wares[c.Name] = Math.Max(0, (int)wares[c.Name] - (int)c.Value * count);
            }
            var recruits = (JArray)Town["recruits"];
            var seconds = (double)unit["duration"] * count;
            recruits.Add(new JObject {
                ["nextID"] = recruits.Select(r => (int)r["nextID"]).DefaultIfEmpty(0).Max() + 1,
                ["clazz"] = clazz,
                ["num"] = count,
                ["coins"] = (int)Math.Ceiling(seconds / 60),
                ["dtEnd"] = DateTime.UtcNow.AddSeconds(seconds),
            });
            return Ok(null, "user", "town");
        }

        private JObject Claim(JObject e, string field) {
            if ((int)e[field] < (int)e[field + "Needed"]) {
                return Error("event.notEnough");
            }
            e[field] = (int)e[field] - (int)e[field + "Needed"];
            return Ok(null, "user");
        }

        /// <summary>Answers with the named sections and hands on the events waiting in the state.</summary>
        private JObject Ok(JObject result, params string[] sections) {
            var models = new JObject();
            foreach (var s in sections) {
                models[s] = Models[s].DeepClone();
            }
            var events = state["events"] ?? new JArray();
            state["events"] = new JArray();
            return new JObject { ["statusCode"] = 1, ["models"] = models, ["events"] = events, ["result"] = result };
        }

        private JObject Error(string msgKey, int? status = null) {
            return new JObject { ["statusCode"] = status ?? (int?)state["errorStatus"] ?? 2, ["msg"] = (string)Models["i18n"]["texts"][msgKey] ?? msgKey };
        }

        public void Dispose() {
            _listener.Close();
        }
    }
}
