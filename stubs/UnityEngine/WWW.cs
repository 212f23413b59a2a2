// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm): real HTTP through one HttpClient, which honours
// HTTP_PROXY (for every request, https through a tunnel) and NO_PROXY, and trusts besides valid
// certificates only those the game server stand-in made. A coroutine that yields a WWW waits until the
// answer is in. On an offline device (NetworkReachability.NotReachable) a request fails as one to an
// unreachable host does.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static HttpClient client;
        readonly Task<HttpResponseMessage> request;
        byte[] body;
        string failure;
        bool finished;

        internal static void Reset()
        {
            if (client != null) client.Dispose();
            client = null;
        }

        static HttpClient Client
        {
            get
            {
                if (client != null) return client;
                var handler = new HttpClientHandler();
                handler.ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None || StandIn.GameServer.IsOwnCertificate(certificate);
                string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
                if (!string.IsNullOrEmpty(proxy))
                {
                    string noProxy = Environment.GetEnvironmentVariable("NO_PROXY") ?? Environment.GetEnvironmentVariable("no_proxy") ?? "";
                    handler.Proxy = new WebProxy(proxy, false, noProxy.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                    handler.UseProxy = true;
                }
                client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
                return client;
            }
        }

        public WWW(string url)
        {
            this.url = url;
            request = Start(() => Client.GetAsync(url));
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            request = Start(() => Client.PostAsync(url, new FormUrlEncodedContent(form.fields)));
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            request = Start(() =>
            {
                var message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) message.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                        if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value) && message.Content != null) message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                return Client.SendAsync(message);
            });
        }

        static Task<HttpResponseMessage> Start(Func<Task<HttpResponseMessage>> send)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable) return Task.FromException<HttpResponseMessage>(new HttpRequestException("Network is unreachable"));
            try { return send(); }
            catch (Exception e) { return Task.FromException<HttpResponseMessage>(e); }
        }

        public string url { get; private set; }

        public bool isDone
        {
            get
            {
                if (finished) return true;
                // A frame lasts its real time while an answer is awaited, so the network keeps pace
                // with the game's clock.
                if (!request.IsCompleted && !((IAsyncResult)request).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(Runtime.frameStep))) return false;
                try
                {
                    HttpResponseMessage response = request.Result;
                    body = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { failure = (e.InnerException ?? e).Message; body = new byte[0]; }
                finished = true;
                return true;
            }
        }

        public override bool keepWaiting { get { return !isDone; } }

        public string error { get { return isDone ? failure : null; } }

        public byte[] bytes { get { return isDone ? body : new byte[0]; } }

        public string text { get { return isDone && body != null ? System.Text.Encoding.UTF8.GetString(body) : ""; } }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }

        public void Dispose() { }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }
}
