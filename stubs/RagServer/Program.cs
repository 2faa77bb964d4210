// STAND-IN, not the real server: replaces the retrieval (RAG) server that Forms.Hilfe.KIChatbotFormular
// posts its questions to (its ServerUrl). It keeps a few short help documents in hilfedokumente.txt
// (one a line), picks the k that share the most words with the question and answers with their text.
// Settings (appsettings.json or --Port=... --ApiKey=...): Port (bound to 127.0.0.1) and ApiKey, the key
// that a request must send as header X-API-Key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace RagServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls($"http://127.0.0.1:{builder.Configuration.GetValue("Port", 5002)}");
            string apiKey = builder.Configuration["ApiKey"];
            List<string> dokumente = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "hilfedokumente.txt"))
                .Where(zeile => zeile.Trim().Length > 0).ToList();

            WebApplication app = builder.Build();
            app.MapPost("/ask", async (HttpContext context) =>
            {
                if (context.Request.Headers["X-API-Key"] != apiKey)
                    return Results.Unauthorized();

                JsonNode anfrage = JsonNode.Parse(await new StreamReader(context.Request.Body).ReadToEndAsync());
                string frage = (string)anfrage["frage"];
                int k = (int)anfrage["k"];

                HashSet<string> frageWörter = Wörter(frage);
                List<string> treffer = dokumente
                    .Select(dokument => new { dokument, gemeinsam = Wörter(dokument).Count(frageWörter.Contains) })
                    .Where(d => d.gemeinsam > 0)
                    .OrderByDescending(d => d.gemeinsam)
                    .Take(k)
                    .Select(d => d.dokument)
                    .ToList();

                string antwort = treffer.Count == 0
                    ? "Zu dieser Frage steht nichts in der Hilfe."
                    : "Laut Hilfe:\n" + string.Join("\n", treffer);
                return Results.Json(new { success = true, antwort, retrieved_docs = treffer.Count });
            });
            app.Run();
        }

        private static HashSet<string> Wörter(string text) =>
            Regex.Split(text.ToLowerInvariant(), @"\W+").Where(wort => wort.Length > 0).ToHashSet();
    }
}
