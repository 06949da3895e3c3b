// Stand-in for UnityEngine.WWW and WWWForm: real HTTP through one HttpClient. A host maps a host name that the
// game names to an address on this machine (Host.Redirect), so no run calls a fixed remote address.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value) { fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? "")); }

        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        /// <summary>
        /// A request still running after 10 seconds is cancelled and its exception message becomes
        /// error; Unity's WWW sets no such time limit.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        internal static readonly Dictionary<string, string> redirects = new Dictionary<string, string>();
        readonly Task<(byte[] body, string error)> request;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Redirected(url));
            if (postData != null)
            {
                message.Content = new ByteArrayContent(postData);
                message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
                foreach (var h in headers) message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            request = Send(message);
        }

        static string Redirected(string url)
        {
            var uri = new Uri(url);
            return redirects.TryGetValue(uri.Host, out string target) ? target.TrimEnd('/') + uri.PathAndQuery : url;
        }

        static async Task<(byte[], string)> Send(HttpRequestMessage message)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(message))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync();
                    return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                return (new byte[0], e.Message);
            }
        }

        public string url { get; }
        public bool isDone { get { return request.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? request.Result.error : null; } }
        public byte[] bytes { get { return isDone ? request.Result.body : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>The image's size read from its PNG header (a 1x1 texture for other data); pixels are not decoded.</summary>
        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
                int Read(int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
                return png ? new Texture2D(Read(16), Read(20)) : new Texture2D(1, 1);
            }
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }

        /// <summary>
        /// The body is empty, so an unfinished request keeps running; Unity's Dispose aborts a
        /// download still in progress and frees its memory.
        /// </summary>
        public void Dispose() { }
    }
}
