// Plain stand-in for the Unity engine: WWW, a real HTTP GET (or a file:// read) done in the background (a coroutine waits for it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<(string text, string error)> _request;

        public WWW(string url)
        {
            this.url = url;
            _request = Task.Run(() => Get(url));
        }

        public string url { get; }
        public bool isDone => _request.IsCompleted;
        public string text => isDone ? _request.Result.text : "";
        public string error => isDone ? _request.Result.error : null;
        public override bool keepWaiting => !isDone;

        public void Dispose()
        {
        }

        /// <summary>Sends only to this machine: the host is first mapped through Host.AddressMap, and any address
        /// that is then not a loopback one answers with an error instead of being called; a file:// URL reads that file.</summary>
        private static async Task<(string, string)> Get(string url)
        {
            // As Unity: only a URL that names the file scheme reads a local file.
            if (url.StartsWith("file://"))
            {
                string path = new Uri(url).LocalPath;
                return File.Exists(path) ? (await File.ReadAllTextAsync(path), null) : ("", "Cannot open file " + url);
            }
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || uri.Scheme != "http" && uri.Scheme != "https")
            {
                return ("", "Malformed URL: " + url);
            }
            var target = new UriBuilder(uri);
            if (Host.AddressMap.TryGetValue(uri.Host, out string mapped))
            {
                string[] hostPort = mapped.Split(':');
                target.Host = hostPort[0];
                target.Port = hostPort.Length > 1 ? int.Parse(hostPort[1]) : target.Port;
            }
            if (!IPAddress.TryParse(target.Host, out IPAddress ip) ? target.Host != "localhost" : !IPAddress.IsLoopback(ip))
            {
                return ("", "Cannot connect to destination host " + uri.Host);
            }
            try
            {
                using HttpResponseMessage response = await _client.GetAsync(target.Uri);
                string body = await response.Content.ReadAsStringAsync();
                return response.IsSuccessStatusCode ? (body, null) : (body, (int)response.StatusCode + " " + response.ReasonPhrase);
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                return ("", e.Message);
            }
        }
    }

    public static partial class Host
    {
        /// <summary>Maps a host name or address that the game's URLs name to "host[:port]" on this machine (WWW).</summary>
        public static Dictionary<string, string> AddressMap { get; } = new Dictionary<string, string>();
    }
}
