// Stand-in for the game's remote file hosting: a loopback HTTP server (System.Net.HttpListener) over a local folder (stubs/server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Serves a folder's files over HTTP GET on http://localhost:PORT/ (PORT from GAME_SERVER_PORT, default 8765).
    /// In .json files {{ROOT}} becomes RootUrl, {{TODAY}} today's UTC date (yyyy-MM-dd), for date-keyed manifests, and
    /// {{TOMORROW}} the next day's, for served events that end with it (over a day left, at any hour).
    /// </summary>
    public static class FileServer
    {
        static HttpListener s_Listener;
        static string s_Root;

        static readonly Dictionary<string, string> s_Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".json", "application/json" }, { ".txt", "text/plain" }, { ".html", "text/html" },
            { ".png", "image/png" }, { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" },
        };

        public static int Port =>
            int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out var port) ? port : 8765;

        /// <summary>The root every remote URL of the game's configs points at, e.g. http://localhost:8765/.</summary>
        public static string RootUrl => "http://localhost:" + Port + "/";

        /// <summary>The game's configs name the server's default root; requests to it go to the port GAME_SERVER_PORT sets.</summary>
        internal static string Local(string url) =>
            url.StartsWith("http://localhost:8765/", StringComparison.Ordinal) ? RootUrl + url.Substring(22) : url;

        /// <summary>Starts serving the folder; a second call in the same process does nothing.</summary>
        public static void Start(string folder)
        {
            if (s_Root != null) return;
            s_Root = Path.GetFullPath(folder);
            try
            {
                s_Listener = new HttpListener();
                s_Listener.Prefixes.Add(RootUrl);
                s_Listener.Start();
            }
            catch (Exception ex)
            {
                Debug.LogWarning($"[Server] Port {Port} is taken ({ex.Message}); using whatever already serves it.");
                return;
            }
            Debug.Log($"[Server] Serving {s_Root} on {RootUrl}");
            Task.Run(Serve);
        }

        static async Task Serve()
        {
            while (s_Listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await s_Listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(context));
            }
        }

        static void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
                var path = Path.GetFullPath(Path.Combine(s_Root, relative));
                if (context.Request.HttpMethod != "GET" && context.Request.HttpMethod != "HEAD")
                    response.StatusCode = 405;
                else if (!path.StartsWith(s_Root, StringComparison.Ordinal) || !File.Exists(path))
                    response.StatusCode = 404;
                else
                {
                    var ext = Path.GetExtension(path);
                    var body = File.ReadAllBytes(path);
                    DateTime today = DateTime.UtcNow.Date;
                    if (ext.Equals(".json", StringComparison.OrdinalIgnoreCase))
                        body = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(body).Replace("{{ROOT}}", RootUrl)
                            .Replace("{{TODAY}}", today.ToString("yyyy-MM-dd")).Replace("{{TOMORROW}}", today.AddDays(1).ToString("yyyy-MM-dd")));
                    response.ContentType = s_Types.TryGetValue(ext, out var type) ? type : "application/octet-stream";
                    response.ContentLength64 = body.Length;
                    if (context.Request.HttpMethod == "GET") response.OutputStream.Write(body, 0, body.Length);
                }
            }
            catch (Exception)
            {
                response.StatusCode = 500;
            }
            finally
            {
                try { response.Close(); } catch (Exception) { }
            }
        }
    }
}
