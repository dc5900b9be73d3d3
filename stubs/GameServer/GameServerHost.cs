// Stand-in for the game's backend server: answers each endpoint from data/<endpoint>.json, keeps what is posted, on 127.0.0.1 only.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public static class GameServerHost
    {
        private static HttpListener s_listener;
        private static string s_dataDir;
        private static string s_stateDir;
        private static string s_root;

        // GET <endpoint> answers data/<endpoint with '/' as '_'>.json, GET assets/<path> the file data/assets/<path>;
        // POST <endpoint> appends {"player","data"} to <stateDir>/<endpoint>.jsonl, and POST auth makes the next player id.
        public static void Start(string baseUrl, string dataDir, string stateDir)
        {
            Uri uri = new Uri(baseUrl);
            if (uri.Host != "127.0.0.1")
            {
                throw new ArgumentException("the game server stand-in listens on 127.0.0.1 only, not " + baseUrl);
            }
            Stop();
            s_dataDir = dataDir;
            s_stateDir = stateDir;
            s_root = uri.AbsolutePath.TrimEnd('/') + "/";
            Directory.CreateDirectory(stateDir);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(uri.Scheme + "://127.0.0.1:" + uri.Port + s_root);
            listener.Start();
            s_listener = listener;
            Task.Run(() => Serve(listener));
        }

        public static void Stop()
        {
            if (s_listener != null)
            {
                s_listener.Close();
                s_listener = null;
            }
        }

        private static async Task Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine("[GameServer] " + e.Message);
                    context.Response.Abort();
                }
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath.Substring(s_root.Length).Trim('/');
            byte[] body = null;
            if (request.HttpMethod == "POST")
            {
                body = Encoding.UTF8.GetBytes(Post(path, request));
            }
            else if (!path.Contains(".."))
            {
                string file = path.StartsWith("assets/") ? Path.Combine(s_dataDir, path) : Path.Combine(s_dataDir, path.Replace('/', '_') + ".json");
                body = File.Exists(file) ? File.ReadAllBytes(file) : null;
            }
            context.Response.StatusCode = body == null ? 404 : 200;
            if (body != null)
            {
                context.Response.ContentType = path.StartsWith("assets/") ? "application/octet-stream" : "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            context.Response.Close();
        }

        private static string Post(string endpoint, HttpListenerRequest request)
        {
            string data;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                data = reader.ReadToEnd().Trim();
            }
            string log = Path.Combine(s_stateDir, endpoint.Replace('/', '_') + ".jsonl");
            string player = request.Headers["X-Player-Id"];
            if (endpoint == "auth")
            {
                player = "p" + ((File.Exists(log) ? File.ReadAllLines(log).Length : 0) + 1);
            }
            File.AppendAllText(log, "{\"player\":\"" + player + "\",\"data\":" + (data.Length > 0 ? data : "null") + "}\n");
            Console.WriteLine("[GameServer] " + endpoint + " from " + player + " kept");
            return endpoint != "auth" ? "{\"hits\":[]}"
                : "{\"hits\":[{\"id\":\"" + player + "\",\"type\":\"player\",\"data\":{\"id\":\"" + player + "\",\"acquisition\":[]}}]}";
        }
    }
}
