// STAND-IN, not the real server: a small replacement for the Shopware 6 admin API, which can't be
// had here. 003_Shopware6 (and 002_ValnefenHttpSupport) talk to it instead of a shop. It keeps the
// entities of seed/*.json in memory (EntityStore) and answers every api/ request from that store:
// OAuth2 client_credentials against the seed's integration, Bearer tokens with expiry, the one Basic
// credential that the integration names (compared as it arrives, nothing decoded), list, single
// record, search, create, patch and delete.
//
// Start in process (tests reference this project):
//     using var server = StandInServer.Start();      // port 0: a free port on 127.0.0.1
//     new ShopwareService(server.BaseUrl);           // "http://127.0.0.1:PORT/"
//     server.Dispose();                              // ends it (or the using block)
// Start from a shell: dotnet run --project stubs/Shopware6Server -- 8006
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace Shopware6Server
{
    public sealed class StandInServer : IDisposable
    {
        private readonly WebApplication app;

        /// <summary>
        /// Issued access tokens with their expiry (UTC).
        /// </summary>
        private readonly ConcurrentDictionary<string, DateTime> tokens = new ConcurrentDictionary<string, DateTime>();

        private int ausgegebeneTokens;

        public EntityStore Store { get; }

        /// <summary>
        /// "http://127.0.0.1:PORT/", the form ShopwareService takes.
        /// </summary>
        public string BaseUrl { get; }

        public int Port { get; }

        /// <summary>
        /// Seconds a new access token lives (expires_in).
        /// </summary>
        public int TokenLebenszeit { get; set; } = 600;

        /// <summary>
        /// Number of access tokens issued since the start.
        /// </summary>
        public int AusgegebeneTokens => ausgegebeneTokens;

        /// <summary>
        /// Starts the stand-in on 127.0.0.1; port 0 takes a free port. The seed folder defaults to
        /// seed/ next to this assembly.
        /// </summary>
        public static StandInServer Start(int port = 0, string seedOrdner = null)
            => new StandInServer(port, seedOrdner ?? Path.Combine(AppContext.BaseDirectory, "seed"));

        private StandInServer(int port, string seedOrdner)
        {
            Store = EntityStore.Laden(seedOrdner);

            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            app = builder.Build();
            app.Map("/api/{**pfad}", Antworten);
            app.StartAsync().GetAwaiter().GetResult();

            BaseUrl = app.Urls.First().TrimEnd('/') + "/";
            Port = new Uri(BaseUrl).Port;
        }

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }

        /// <summary>
        /// Blocks until the process is stopped (Ctrl+C).
        /// </summary>
        public void Warten() => app.WaitForShutdown();

        private async Task Antworten(HttpContext ctx)
        {
            var request = ctx.Request;
            string body = await new StreamReader(request.Body).ReadToEndAsync();
            string pfad = ((string)request.RouteValues["pfad"] ?? "").Trim('/');

            int status;
            JToken antwort;
            try
            {
                (status, antwort) = Bearbeiten(request, pfad.Split('/'), body);
            }
            catch (StandInFehler f)
            {
                (status, antwort) = (f.Status, f.AlsAntwort());
            }

            ctx.Response.StatusCode = status;
            if (antwort != null)
            {
                ctx.Response.ContentType = "application/json";
                await ctx.Response.WriteAsync(antwort.ToString(Formatting.None));
            }
        }

        private (int, JToken) Bearbeiten(HttpRequest request, string[] teile, string body)
        {
            if (request.Method == "POST" && teile is ["oauth", "token"])
            {
                return Token(body);
            }

            if (!Berechtigt(request.Headers.Authorization.ToString()))
            {
                throw new StandInFehler(401, "UNAUTHORIZED", "Access token missing, unknown or expired.");
            }

            bool mitAntwort = request.Query.ContainsKey("_response");
            string sprache = request.Headers["sw-language-id"];
            lock (Store)
            {
                switch (request.Method, teile)
                {
                    case ("POST", ["search", var entity]):
                        return (200, Store.Übersetzt(entity, Store.Suchen(entity, EntityStore.Lesen(body)), sprache));

                    case ("GET", [var entity]):
                        return (200, Store.Übersetzt(entity, Store.Liste(entity, Zahl(request, "limit"), Zahl(request, "page") ?? 1), sprache));

                    case ("POST", [var entity]):
                        var neu = Store.Anlegen(entity, EntityStore.Lesen(body));
                        return mitAntwort ? (200, new JObject { ["data"] = neu }) : (204, null);

                    case ("GET", [var entity, var id]):
                        return (200, Store.Übersetzt(entity, new JObject { ["data"] = Store.Einzeln(entity, id) }, sprache));

                    case ("PATCH", [var entity, var id]):
                        var geändert = Store.Ändern(entity, id, EntityStore.Lesen(body), sprache);
                        return mitAntwort ? (200, new JObject { ["data"] = geändert }) : (204, null);

                    case ("DELETE", [var entity, var id]):
                        Store.Löschen(entity, id);
                        return (204, null);

                    case ("GET", [var entity, var id, var assoziation]):
                        return (200, Store.Verknüpfte(entity, id, assoziation));
                }
            }
            throw new StandInFehler(404, "NOT_FOUND", $"No route {request.Method} api/{string.Join('/', teile)}.");
        }

        private static int? Zahl(HttpRequest request, string name)
            => int.TryParse(request.Query[name], out int wert) ? wert : null;

        /// <summary>
        /// Bearer tokens must have been issued here and not have expired; a Basic value must be the
        /// integration's "basic" (the Base64 of 002's phrase as HttpHelper sends it, compared as it arrives).
        /// </summary>
        private bool Berechtigt(string header)
        {
            if (header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return header.Substring(6).Trim() == (string)Store.Integration["basic"];
            }
            return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
                && tokens.TryGetValue(header.Substring(7).Trim(), out DateTime bis)
                && bis > DateTime.UtcNow;
        }

        private (int, JToken) Token(string body)
        {
            JObject anfrage = EntityStore.Lesen(body);

            if ((string)anfrage["grant_type"] != "client_credentials")
            {
                throw new StandInFehler(400, "UNSUPPORTED_GRANT_TYPE", "Only grant_type client_credentials is served.", "/grant_type");
            }
            var integration = Store.Integration;
            if ((string)anfrage["client_id"] != (string)integration["clientId"]
                || (string)anfrage["client_secret"] != (string)integration["clientSecret"])
            {
                throw new StandInFehler(401, "INVALID_CLIENT", "Client id or secret is wrong.");
            }

            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
            tokens[token] = DateTime.UtcNow.AddSeconds(TokenLebenszeit);
            Interlocked.Increment(ref ausgegebeneTokens);

            return (200, new JObject
            {
                ["token_type"] = "Bearer",
                ["expires_in"] = TokenLebenszeit,
                ["access_token"] = token,
            });
        }
    }

    /// <summary>
    /// An error reply: {"errors":[{"status","code","title","detail","source","meta"}]}.
    /// </summary>
    public sealed class StandInFehler : Exception
    {
        public int Status { get; }
        public string Code { get; }
        public string Pointer { get; }

        public StandInFehler(int status, string code, string detail, string pointer = null) : base(detail)
        {
            Status = status;
            Code = code;
            Pointer = pointer;
        }

        public JObject AlsAntwort()
        {
            var fehler = new JObject
            {
                ["status"] = Status.ToString(),
                ["code"] = Code,
                ["title"] = Status switch { 400 => "Bad Request", 401 => "Unauthorized", 404 => "Not Found", _ => "Error" },
                ["detail"] = Message,
                ["meta"] = new JObject(),
            };
            if (Pointer != null)
            {
                fehler["source"] = new JObject { ["pointer"] = Pointer };
            }
            return new JObject { ["errors"] = new JArray(fehler) };
        }
    }
}
