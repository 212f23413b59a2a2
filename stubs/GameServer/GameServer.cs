// Stand-in for the game's own server (the PhpApi that StudioAPI posts to) and for the web host of the
// level config. It serves HTTP on 127.0.0.1 as the proxy that HTTP_PROXY names, so the game's fixed URLs
// reach it unchanged (a proxied request carries the original URL):
// - PhpApi/read.php: the records of a player and game, {"records":[{..., "JsonData": "..."}]}, or 404
//   Not Found when there is none;
// - PhpApi/create.php and PhpApi/update.php: store the JsonData of that player and game;
// every PhpApi call carries the token the server was given, or is refused (401).
// - v1/score/save and v1/score/load: the online layer's social maps, scores and player data, saved by
//   each player and loaded by the player and their friends' social ids;
// - v1/userdevice: the device record, kept as sent, and the purchase tier set in Tiers;
// - v1/purchase/apple and v1/purchase/google: every receipt answered as unverified (status -1), since a
//   store's signature can't be checked here;
// every v1 call carries the API key the server was given in x-api-key, or is refused (401).
// - a Facebook profile picture (.../<id>/picture): a blank placeholder image;
// - any other path: the file text a test or host put in Files under that path, or 404.
// An https request comes as a CONNECT tunnel: the server answers it with TLS on a certificate it makes
// at start, which the WWW stand-in trusts for this server alone, and then as above.
// Records are kept in memory. A client gone mid-answer ends that answer only.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public class GameServer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly string token;
        readonly string apiKey;
        readonly object online = new object();
        readonly Dictionary<string, JObject> socialMaps = new Dictionary<string, JObject>();
        readonly Dictionary<string, Dictionary<long, long>> scores = new Dictionary<string, Dictionary<long, long>>();
        readonly Dictionary<string, JToken> userData = new Dictionary<string, JToken>();
        readonly Dictionary<string, JObject> devices = new Dictionary<string, JObject>();
        readonly X509Certificate2 certificate = MakeCertificate();

        /// <summary>The certificates the servers of this process made, the only ones the WWW stand-in trusts beside valid ones.</summary>
        static readonly ConcurrentDictionary<string, bool> certificates = new ConcurrentDictionary<string, bool>();

        /// <summary>The purchase tier of each advertiser id, as the store's records would give it.</summary>
        public readonly ConcurrentDictionary<string, float> Tiers = new ConcurrentDictionary<string, float>();

        /// <summary>Stored player data, by player id and game name.</summary>
        public readonly ConcurrentDictionary<string, string> Records = new ConcurrentDictionary<string, string>();

        /// <summary>Files served by path, for example "/game/GameLevelsConfigNew.csv".</summary>
        public readonly ConcurrentDictionary<string, string> Files = new ConcurrentDictionary<string, string>();

        public GameServer(string token, string apiKey = null)
        {
            this.token = token;
            this.apiKey = apiKey;
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        static X509Certificate2 MakeCertificate()
        {
            using (RSA key = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=standin-game-server", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                using (X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1)))
                {
                    X509Certificate2 certificate = X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
                    certificates[certificate.Thumbprint] = true;
                    return certificate;
                }
            }
        }

        internal static bool IsOwnCertificate(X509Certificate certificate)
        {
            return certificate != null && certificates.ContainsKey(certificate.GetCertHashString());
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>The value for HTTP_PROXY that sends the game's requests here.</summary>
        public string ProxyUrl { get { return "http://127.0.0.1:" + Port; } }

        public static string Key(string playerId, string gameName) { return playerId + "/" + gameName; }

        void Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(client));
            }
        }

        void Answer(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    Answer(stream, true);
                }
            }
            catch (IOException) { }
            catch (AuthenticationException) { }
        }

        void Answer(Stream stream, bool tunnel)
        {
            var reader = new StreamReader(stream, Encoding.UTF8);
            string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
            int length = 0;
            string key = null;
            for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
            {
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
                if (line.StartsWith("x-api-key:", StringComparison.OrdinalIgnoreCase)) key = line.Substring(10).Trim();
            }
            if (tunnel && requestLine[0] == "CONNECT")
            {
                byte[] established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection Established\r\n\r\n");
                stream.Write(established, 0, established.Length);
                using (var tls = new SslStream(stream))
                {
                    tls.AuthenticateAsServer(certificate);
                    Answer(tls, false);
                }
                return;
            }
            var body = new char[length];
            for (int read = 0; read < length;) read += reader.Read(body, read, length - read);
            string path = requestLine.Length > 1 ? new Uri(new Uri("http://localhost"), requestLine[1]).AbsolutePath : "/";

            int status = 200;
            byte[] content = path.EndsWith("/picture") ? new UnityEngine.Texture2D(128, 128).EncodeToPNG()
                : Encoding.UTF8.GetBytes(path.StartsWith("/v1/") ? Online(path.Substring(4), key, new string(body), ref status) : Handle(path, Form(new string(body)), out status));
            string head = "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : status == 404 ? "Not Found" : "Unauthorized") +
                          "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(content, 0, content.Length);
        }

        static Dictionary<string, string> Form(string body)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                form[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : "";
            }
            return form;
        }

        string Handle(string path, Dictionary<string, string> form, out int status)
        {
            status = 200;
            if (!path.StartsWith("/PhpApi/"))
            {
                string file;
                if (Files.TryGetValue(path, out file)) return file;
                status = 404;
                return "Not Found";
            }
            string value;
            if (!form.TryGetValue("token", out value) || value != token)
            {
                status = 401;
                return "{\"message\":\"Unauthorized\"}";
            }
            string key = Key(Field(form, "facebookId"), Field(form, "gameName"));
            string data;
            switch (path)
            {
                case "/PhpApi/read.php":
                    if (Records.TryGetValue(key, out data))
                    {
                        var record = new Dictionary<string, string> { { "facebookId", Field(form, "facebookId") }, { "gameName", Field(form, "gameName") }, { "JsonData", data } };
                        return JsonConvert.SerializeObject(new Dictionary<string, object> { { "records", new[] { record } } });
                    }
                    status = 404;
                    return "{\"message\":\"Not Found\"}";
                case "/PhpApi/create.php":
                case "/PhpApi/update.php":
                    Records[key] = Field(form, "JsonData");
                    return "{\"message\":\"Saved\"}";
            }
            status = 404;
            return "{\"message\":\"Not Found\"}";
        }

        string Online(string path, string key, string body, ref int status)
        {
            if (key != apiKey)
            {
                status = 401;
                return "{\"ErrorMessage\":\"Unauthorized\"}";
            }
            JObject request = JObject.Parse(body);
            lock (online)
            {
                switch (path)
                {
                    case "score/save":
                        return Save(request).ToString(Formatting.None);
                    case "score/load":
                        return Load(request).ToString(Formatting.None);
                    case "userdevice":
                        string advId = (string)request["AdvId"] ?? "";
                        JObject device;
                        if (!devices.TryGetValue(advId, out device)) devices[advId] = device = new JObject();
                        if (request["ToSaveDevice"] is JObject sent) device.Merge(sent);
                        float tier;
                        Tiers.TryGetValue(advId, out tier);
                        var answer = new JObject { ["Status"] = 0 };
                        if ((bool?)request["OpGetDevice"] == true) answer["MyDevice"] = device;
                        if ((bool?)request["OpGetPurchase"] == true) answer["MyPurchase"] = new JObject { ["TierValue"] = tier };
                        return answer.ToString(Formatting.None);
                    case "purchase/apple":
                    case "purchase/google":
                        return "{\"Status\":-1,\"Data\":{\"IsTest\":false}}";
                }
            }
            status = 404;
            return "{\"ErrorMessage\":\"Not Found\"}";
        }

        JObject Save(JObject request)
        {
            string userId = (string)request["UserId"] ?? "";
            var savedMaps = new JArray();
            foreach (JObject map in request["SocialMaps"] ?? new JArray())
            {
                socialMaps[(string)map["SocialId"]] = map;
                savedMaps.Add(map);
            }
            var savedScores = new JArray();
            foreach (JObject score in request["Scores"] ?? new JArray())
            {
                long level = (long)score["LevelId"], value = (long)score["ScoreValue"];
                if (!scores.ContainsKey(userId)) scores[userId] = new Dictionary<long, long>();
                long best;
                scores[userId][level] = scores[userId].TryGetValue(level, out best) ? Math.Max(best, value) : value;
                savedScores.Add(new JObject { ["LevelId"] = level, ["UserId"] = userId, ["ScoreValue"] = scores[userId][level] });
            }
            if (request["MyData"] != null) userData[userId] = request["MyData"];
            return new JObject { ["SocialMaps"] = savedMaps, ["Scores"] = savedScores, ["MyDataSaved"] = request["MyData"] != null };
        }

        JObject Load(JObject request)
        {
            var answer = new JObject();
            var users = new List<string>();
            string userId = (string)request["UserId"];
            if (!string.IsNullOrEmpty(userId))
            {
                users.Add(userId);
                if (userData.ContainsKey(userId)) answer["MyUserData"] = userData[userId];
            }
            var maps = new JArray();
            foreach (JToken socialId in request["SocialIds"] ?? new JArray())
            {
                JObject map;
                if (!socialMaps.TryGetValue((string)socialId, out map)) continue;
                maps.Add(map);
                users.Add((string)map["UserId"]);
            }
            answer["SocialMaps"] = maps;
            var found = new JArray();
            foreach (string user in users)
                if (scores.ContainsKey(user))
                    foreach (KeyValuePair<long, long> score in scores[user])
                        found.Add(new JObject { ["LevelId"] = score.Key, ["UserId"] = user, ["ScoreValue"] = score.Value });
            answer["Scores"] = found;
            return answer;
        }

        static string Field(Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value : "";
        }

        public void Dispose() { listener.Stop(); }
    }
}
