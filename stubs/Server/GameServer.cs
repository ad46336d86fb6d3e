// Stand-in for a game's server: plain. On 127.0.0.1:PORT it serves the remote table files from a folder (GET /header.json
// and GET /.json, as the table host answers DataManager.FirebaseDBUrl) and prints each POST it receives (the log server's
// reqData, the chat webhook's body). The game reaches it through the setting HOSTS.
using System;
using System.IO;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace StandIn
{
    public sealed class GameServer : IDisposable
    {
        readonly WebApplication app;

        /// <summary>Starts serving at once; print gets one line a request.</summary>
        public GameServer(string folder, int port, Action<string> print)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            app = builder.Build();
            app.Urls.Add("http://127.0.0.1:" + port);
            app.Run(async context =>
            {
                HttpRequest request = context.Request;
                string line = "[server] " + request.Method + " " + request.Host + request.Path;
                if (request.Method == "POST")
                {
                    string body = await new StreamReader(request.Body).ReadToEndAsync();
                    print(line + " " + (request.HasFormContentType ? WebUtility.UrlDecode(body) : body));
                    await context.Response.WriteAsync("{\"result\":\"ok\"}");
                    return;
                }
                string file = Path.Combine(folder, request.Path.Value.TrimStart('/'));
                print(line + (File.Exists(file) ? "" : ": not found"));
                if (!File.Exists(file))
                {
                    context.Response.StatusCode = 404;
                    return;
                }
                await context.Response.SendFileAsync(file);
            });
            app.StartAsync().Wait();
        }

        public void Dispose()
        {
            app.StopAsync().Wait();
        }

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Server FOLDER [PORT]");
                return;
            }
            int port = args.Length > 1 ? int.Parse(args[1]) : 8080;
            using (GameServer server = new GameServer(Path.GetFullPath(args[0]), port, Console.WriteLine))
            {
                Console.WriteLine("[server] serving " + args[0] + " on 127.0.0.1:" + port + " (Ctrl+C stops)");
                server.app.WaitForShutdown();
            }
        }
    }
}
