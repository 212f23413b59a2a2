// Stand-in for the game's own server (the PhpApi that StudioAPI posts to) and for the web host of the
// level config. It serves HTTP on 127.0.0.1 as the proxy that HTTP_PROXY names, so the game's fixed URLs
// reach it unchanged (a proxied request carries the original URL):
// - PhpApi/read.php: the records of a player and game, {"records":[{..., "JsonData": "..."}]}, or 404
//   Not Found when there is none;
// - PhpApi/create.php and PhpApi/update.php: store the JsonData of that player and game;
// every PhpApi call carries the token the server was given, or is refused (401).
// - any other path: the file text a test or host put in Files under that path, or 404.
// Records are kept in memory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace StandIn
{
    public class GameServer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly string token;

        /// <summary>Stored player data, by player id and game name.</summary>
        public readonly ConcurrentDictionary<string, string> Records = new ConcurrentDictionary<string, string>();

        /// <summary>Files served by path, for example "/game/GameLevelsConfigNew.csv".</summary>
        public readonly ConcurrentDictionary<string, string> Files = new ConcurrentDictionary<string, string>();

        public GameServer(string token)
        {
            this.token = token;
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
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
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.UTF8);
                string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
                int length = 0;
                for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
                var body = new char[length];
                for (int read = 0; read < length;) read += reader.Read(body, read, length - read);
                string path = requestLine.Length > 1 ? new Uri(new Uri("http://localhost"), requestLine[1]).AbsolutePath : "/";

                int status;
                string text = Handle(path, Form(new string(body)), out status);
                byte[] content = Encoding.UTF8.GetBytes(text);
                string head = "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : status == 404 ? "Not Found" : "Unauthorized") +
                              "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(content, 0, content.Length);
            }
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

        static string Field(Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value : "";
        }

        public void Dispose() { listener.Stop(); }
    }
}
