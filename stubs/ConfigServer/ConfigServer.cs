// Stand-in for the game's remote config host: a small HTTP server on this machine's loopback that
// answers every GET with one body (by default the sample config.json, shaped as Config.Processjson
// reads it). Point the game at it with UNITY_WWW_HOST=http://127.0.0.1:PORT.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ConfigServer
{
    public sealed class ConfigServer : IDisposable
    {
        public const string Malformed = "{\"DefaultValues\": {\"BoosterBoxTimeMin\": 1,";

        readonly HttpListener listener = new HttpListener();
        readonly byte[] body;

        public string Url { get; }
        public int Requests { get; private set; }

        public static string SampleConfig
        {
            get { return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "config.json")); }
        }

        /// <summary>Starts serving body (the sample config when null) on 127.0.0.1:port (a free port when 0).</summary>
        public ConfigServer(string body = null, int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            this.body = Encoding.UTF8.GetBytes(body ?? SampleConfig);
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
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
                Requests++;
                Console.WriteLine("config server: GET " + context.Request.Url.PathAndQuery);
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        /// <summary>dotnet run --project stubs/ConfigServer [PORT] [--malformed]</summary>
        public static void Main(string[] args)
        {
            int port = 8080;
            bool malformed = false;
            foreach (string arg in args)
            {
                if (arg == "--malformed")
                {
                    malformed = true;
                }
                else
                {
                    port = int.Parse(arg);
                }
            }
            using (var server = new ConfigServer(malformed ? Malformed : null, port))
            {
                Console.WriteLine("config server on " + server.Url + (malformed ? " (malformed body)" : "") + "; UNITY_WWW_HOST=" + server.Url + "; Ctrl+C stops it");
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
