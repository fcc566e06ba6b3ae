// Stand-in for UnityEngine.WWW and WWWForm. No request leaves this machine: every URL is sent to
// the game-server address in the setting GAME_SERVER_URL (e.g. http://127.0.0.1:8080), keeping
// the URL's path and query. Without the setting the request fails with an error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool done;
        AssetBundle bundle;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(server))
            {
                error = "No game server: set GAME_SERVER_URL";
                done = true;
                return;
            }
            var original = new Uri(url);
            var target = new Uri(new Uri(server), original.PathAndQuery);
            Task.Run(() => Send(target, postData, headers));
        }

        async Task Send(Uri target, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", headers != null && headers.TryGetValue("Content-Type", out string ct) ? ct : "application/x-www-form-urlencoded");
                }
                using HttpResponseMessage response = await client.SendAsync(request);
                bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
                bytes = new byte[0];
            }
            done = true;
        }

        /// <summary>
        /// The version is ignored and nothing is cached here, unlike Unity, which keeps downloaded
        /// asset bundles in a cache keyed by version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        public string url { get; }

        public override bool keepWaiting => !done;

        public string error { get; private set; }

        public byte[] bytes { get; private set; } = new byte[0];

        public string text => Encoding.UTF8.GetString(bytes);

        public AssetBundle assetBundle => bundle ??= error == null && done ? AssetBundle.LoadFromMemory(bytes) : null;

        /// <summary>
        /// Dispose does nothing here, unlike Unity's WWW, which aborts a running request and
        /// releases its data.
        /// </summary>
        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));

        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
    }
}
