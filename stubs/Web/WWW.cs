// Stand-in for UnityEngine.WWW: real HTTP (System.Net.Http) on a background task, finished on the player loop in the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        sealed class Answer
        {
            public int status;
            public string reason;
            public byte[] body;
            public Dictionary<string, string> headers;
            public string failure;
        }

        readonly Task<Answer> m_Task;
        byte[] m_Bytes = new byte[0];


        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Task = Task.Run(() => Send(url, postData, headers));
            // The next frame waits for the answer (real network time, off the virtual clock), so a
            // request always finishes exactly one frame after it starts.
            ServiceLoop.Post(Finish);
        }

        static async Task<Answer> Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, FileServer.Local(url));
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var response = await s_Client.SendAsync(request).ConfigureAwait(false))
                {
                    var answer = new Answer
                    {
                        status = (int)response.StatusCode,
                        reason = response.ReasonPhrase,
                        body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false),
                        headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase),
                    };
                    answer.headers["STATUS"] = $"HTTP/{response.Version} {answer.status} {answer.reason}";
                    foreach (var h in response.Headers.Concat(response.Content.Headers))
                        answer.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    return answer;
                }
            }
            catch (Exception ex)
            {
                var cause = ex is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
                return new Answer { failure = cause + " (" + (ex.InnerException ?? ex).Message + ")" };
            }
        }

        void Finish()
        {
            // This blocks the frame until the answer arrives, for up to 35 seconds; Unity's WWW
            // never blocks and becomes done whenever the download ends.
            var answer = m_Task.Wait(TimeSpan.FromSeconds(35)) ? m_Task.Result : new Answer { failure = "Request timeout" };
            if (answer.failure != null) error = answer.failure;
            else
            {
                m_Bytes = answer.body;
                responseHeaders = answer.headers;
                if (answer.status >= 400) error = answer.status + " " + answer.reason;
            }
            isDone = true;
        }

        public string url { get; }
        public bool isDone { get; private set; }
        /// <summary>
        /// This jumps straight from 0 to 1; Unity's WWW reports fractional progress while the
        /// download runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        /// <summary>Null on success; "404 Not Found"-style text for HTTP errors, or the connection failure.</summary>
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public string text => Encoding.UTF8.GetString(m_Bytes);

        /// <summary>A new texture holding the downloaded image.</summary>
        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(m_Bytes);
                return tex;
            }
        }

        public override bool keepWaiting => !isDone;

        /// <summary>
        /// The body is empty here, so the request still runs to its end; Unity's WWW aborts an
        /// unfinished download and frees it.
        /// </summary>
        public void Dispose() { }
    }
}
