// STAND-IN (part of stubs/Shopware6Server): the in-memory entity store behind the stand-in server.
// Entities are lists of JSON records with 32-hex ids, loaded from every seed/*.json file:
//   "integration":  {"clientId", "clientSecret", "basic"}               the OAuth2 client; the one Basic credential
//   "entities":     {"tax": [{...}], ...}                                records per entity (URL name)
//   "associations": {"sales-channel": {"languages": {"entity": "language", "in": "languageIds"}}}
//        "by":   this record's field holds the other's id   (one object)
//        "from": the other records' field holds this id     (list)
//        "in":   this record's field holds a list of ids    (list)
//   "required":     {"product": ["name", ...]}                           fields a create must carry (not empty or blank)
//        an association with "autoload": true is embedded in every record the store hands out
//   "translatable": {"product": ["name", ...]}   fields kept per language (header sw-language-id)
//   "systemLanguage": "<language id>"            the language of the records' own fields
// Later seed files add entities, associations and required fields to the ones before.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Shopware6Server
{
    public sealed class EntityStore
    {
        private readonly Dictionary<string, List<JObject>> daten = new Dictionary<string, List<JObject>>();
        private readonly Dictionary<string, JObject> assoziationen = new Dictionary<string, JObject>();
        private readonly Dictionary<string, JArray> pflichtfelder = new Dictionary<string, JArray>();
        private readonly Dictionary<string, JArray> übersetzbar = new Dictionary<string, JArray>();

        public string Systemsprache { get; private set; }

        public JObject Integration { get; private set; } = new JObject();

        public static EntityStore Laden(string seedOrdner)
        {
            var store = new EntityStore();
            foreach (string datei in Directory.GetFiles(seedOrdner, "*.json").OrderBy(d => d, StringComparer.Ordinal))
            {
                JObject seed = Lesen(File.ReadAllText(datei));
                if (seed["integration"] is JObject integration)
                {
                    store.Integration = integration;
                }
                foreach (var entity in (seed["entities"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                {
                    var liste = store.daten.TryGetValue(entity.Name, out var l) ? l : store.daten[entity.Name] = new List<JObject>();
                    foreach (JObject datensatz in entity.Value)
                    {
                        datensatz["id"] = ((string)datensatz["id"]).ToLowerInvariant();
                        liste.Add(datensatz);
                    }
                }
                foreach (var entity in (seed["associations"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                {
                    if (!store.assoziationen.TryAdd(entity.Name, (JObject)entity.Value))
                    {
                        store.assoziationen[entity.Name].Merge(entity.Value);
                    }
                }
                foreach (var entity in (seed["required"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                {
                    store.pflichtfelder[entity.Name] = (JArray)entity.Value;
                }
                foreach (var entity in (seed["translatable"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                {
                    store.übersetzbar[entity.Name] = (JArray)entity.Value;
                }
                store.Systemsprache = (string)seed["systemLanguage"] ?? store.Systemsprache;
            }
            return store;
        }

        /// <summary>
        /// Parses a request body or seed file; dates stay strings, anything but an object is refused.
        /// </summary>
        public static JObject Lesen(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return new JObject();
            }
            try
            {
                using var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
                return JToken.ReadFrom(reader) as JObject
                    ?? throw new StandInFehler(400, "INVALID_BODY", "The body must be a JSON object.");
            }
            catch (JsonException e)
            {
                throw new StandInFehler(400, "INVALID_JSON", e.Message);
            }
        }

        #region Lesen

        /// <summary>
        /// The stored records of an entity (not copies); 404 for an entity the seed doesn't name.
        /// </summary>
        public List<JObject> Datensätze(string entity)
            => daten.TryGetValue(entity, out var liste) ? liste : throw new StandInFehler(404, "UNKNOWN_ENTITY", $"Entity '{entity}' is unknown.");

        public JObject Finden(string entity, string id)
            => Datensätze(entity).FirstOrDefault(d => Id(d) == id?.ToLowerInvariant())
               ?? throw new StandInFehler(404, "NOT_FOUND", $"No {entity} with id '{id}'.");

        public JObject Einzeln(string entity, string id) => Ausgeben(entity, Finden(entity, id), null, null);

        public JObject Liste(string entity, int? limit, int page)
            => Seite(entity, Datensätze(entity), limit, page, null, null);

        /// <summary>
        /// GET {entity}/{id}/{association}: the associated records of one record, e.g. order/{id}/line-items.
        /// </summary>
        public JObject Verknüpfte(string entity, string id, string assoziation)
        {
            string name = Regex.Replace(assoziation, "-([a-z])", m => m.Groups[1].Value.ToUpperInvariant());
            var (ziel, _, datensätze) = Verknüpft(entity, Finden(entity, id), name);
            return Seite(ziel, datensätze.ToList(), null, 1, null, null);
        }

        /// <summary>
        /// POST search/{entity}: ids, filter, limit/page, associations and includes of the body.
        /// </summary>
        public JObject Suchen(string entity, JObject anfrage)
        {
            IEnumerable<JObject> treffer = Datensätze(entity);
            if (anfrage["ids"] is JArray ids)
            {
                var gesucht = ids.Select(i => ((string)i)?.ToLowerInvariant()).ToHashSet();
                treffer = treffer.Where(d => gesucht.Contains(Id(d)));
            }
            if (anfrage["filter"] is JArray filter)
            {
                treffer = treffer.Where(d => filter.All(f => Passt(entity, d, Objekt(f))));
            }
            return Seite(entity, treffer.ToList(), (int?)anfrage["limit"], (int?)anfrage["page"] ?? 1,
                anfrage["associations"] as JObject, anfrage["includes"] as JObject);
        }

        private JObject Seite(string entity, List<JObject> treffer, int? limit, int page, JObject assoziationen, JObject includes)
        {
            var seite = limit > 0 ? treffer.Skip((Math.Max(page, 1) - 1) * limit.Value).Take(limit.Value) : treffer;
            return new JObject
            {
                ["total"] = treffer.Count,
                ["data"] = new JArray(seite.Select(d => Ausgeben(entity, d, assoziationen, includes))),
            };
        }

        /// <summary>
        /// A copy of the record with the requested associations embedded (nested ones too) and, where
        /// includes names the entity (by its alias, e.g. sales_channel), only the named fields.
        /// </summary>
        private JObject Ausgeben(string entity, JObject datensatz, JObject assoziationen, JObject includes)
        {
            var kopie = (JObject)datensatz.DeepClone();
            var autoload = (this.assoziationen.TryGetValue(entity, out var a) ? a.Properties() : Enumerable.Empty<JProperty>())
                .Where(p => (bool?)p.Value["autoload"] == true && assoziationen?[p.Name] == null)
                .Select(p => new JProperty(p.Name, new JObject()));
            foreach (var assoziation in (assoziationen?.Properties() ?? Enumerable.Empty<JProperty>()).Concat(autoload))
            {
                var (ziel, einzeln, datensätze) = Verknüpft(entity, datensatz, assoziation.Name);
                var unter = (assoziation.Value as JObject)?["associations"] as JObject;
                var ausgegeben = datensätze.Select(d => Ausgeben(ziel, d, unter, includes));
                kopie[assoziation.Name] = einzeln ? ausgegeben.FirstOrDefault() : new JArray(ausgegeben);
            }
            if (includes?[Alias(entity)] is JArray felder)
            {
                var behalten = felder.Select(f => (string)f).ToHashSet();
                foreach (var feld in kopie.Properties().Where(p => !behalten.Contains(p.Name)).ToList())
                {
                    feld.Remove();
                }
            }
            return kopie;
        }

        private (string Ziel, bool Einzeln, IEnumerable<JObject> Datensätze) Verknüpft(string entity, JObject datensatz, string name)
        {
            var definition = (assoziationen.TryGetValue(entity, out var a) ? a[name] : null) as JObject
                ?? throw new StandInFehler(400, "UNKNOWN_ASSOCIATION", $"Entity '{entity}' has no association '{name}'.", "/associations/" + name);
            string ziel = (string)definition["entity"];
            var kandidaten = Datensätze(ziel);

            if (definition["by"] is JToken by)
            {
                string id = ((string)datensatz[(string)by])?.ToLowerInvariant();
                return (ziel, true, kandidaten.Where(d => Id(d) == id));
            }
            if (definition["from"] is JToken from)
            {
                return (ziel, false, kandidaten.Where(d => ((string)d[(string)from])?.ToLowerInvariant() == Id(datensatz)));
            }
            var ids = (datensatz[(string)definition["in"]] as JArray)?.Select(i => ((string)i).ToLowerInvariant()).ToList() ?? new List<string>();
            return (ziel, false, kandidaten.Where(d => ids.Contains(Id(d))));
        }

        #endregion Lesen

        #region Filter

        private bool Passt(string entity, JObject datensatz, JObject filter)
        {
            string typ = (string)filter["type"];
            if (typ == null)
            {
                // a nested query without a type: all of its filters must match
                return (filter["filter"] as JArray ?? new JArray()).All(f => Passt(entity, datensatz, Objekt(f)));
            }
            if (typ == "multi")
            {
                var abfragen = (filter["queries"] as JArray ?? new JArray()).Select(Objekt);
                return ((string)filter["operator"])?.ToLowerInvariant() == "or"
                    ? abfragen.Any(q => Passt(entity, datensatz, q))
                    : abfragen.All(q => Passt(entity, datensatz, q));
            }

            var werte = Werte(entity, datensatz, (string)filter["field"] ?? "").ToList();
            JToken wert = filter["value"];
            switch (typ)
            {
                case "equals":
                    return wert == null || wert.Type == JTokenType.Null
                        ? werte.All(w => w.Type == JTokenType.Null)
                        : werte.Any(w => Vergleich(w, wert) == 0);

                case "equalsAny":
                    var liste = wert is JArray array ? array.ToList() : Text(wert).Split('|').Select(s => (JToken)s).ToList();
                    return werte.Any(w => liste.Any(l => Vergleich(w, l) == 0));

                case "contains":
                    return werte.Any(w => Text(w).Contains(Text(wert), StringComparison.OrdinalIgnoreCase));

                case "prefix":
                    return werte.Any(w => Text(w).StartsWith(Text(wert), StringComparison.OrdinalIgnoreCase));

                case "suffix":
                    return werte.Any(w => Text(w).EndsWith(Text(wert), StringComparison.OrdinalIgnoreCase));

                case "range":
                    var grenzen = Objekt(filter["parameters"]).Properties().ToList();
                    return werte.Any(w => w.Type != JTokenType.Null && grenzen.All(g => g.Name switch
                    {
                        "gt" => Vergleich(w, g.Value) > 0,
                        "gte" => Vergleich(w, g.Value) >= 0,
                        "lt" => Vergleich(w, g.Value) < 0,
                        "lte" => Vergleich(w, g.Value) <= 0,
                        _ => throw new StandInFehler(400, "INVALID_FILTER", $"Unknown range parameter '{g.Name}'."),
                    }));
            }
            throw new StandInFehler(400, "INVALID_FILTER", $"Unknown filter type '{typ}'.", "/filter");
        }

        /// <summary>
        /// The values a field path reaches, e.g. "sales_channel.languages.name": the entity alias in
        /// front is dropped, each step goes into a field, a nested object or an association, and
        /// lists are flattened.
        /// </summary>
        private IEnumerable<JToken> Werte(string entity, JObject datensatz, string feld)
        {
            if (feld.StartsWith(Alias(entity) + "."))
            {
                feld = feld.Substring(Alias(entity).Length + 1);
            }
            IEnumerable<(string, JToken)> stand = new[] { (entity, (JToken)datensatz) };
            foreach (string teil in feld.Split('.'))
            {
                stand = stand.SelectMany(s => Schritt(s.Item1, s.Item2, teil)).ToList();
            }
            return stand.SelectMany(s => s.Item2 is JArray a ? a.ToList() : new List<JToken> { s.Item2 });
        }

        private IEnumerable<(string, JToken)> Schritt(string entity, JToken token, string teil)
        {
            if (token is JArray array)
            {
                return array.SelectMany(t => Schritt(entity, t, teil));
            }
            if (token is not JObject objekt)
            {
                return Enumerable.Empty<(string, JToken)>();
            }
            if (objekt.TryGetValue(teil, out JToken wert))
            {
                return new[] { ((string)null, wert) };
            }
            if (entity != null && assoziationen.TryGetValue(entity, out var a) && a[teil] != null)
            {
                var (ziel, _, datensätze) = Verknüpft(entity, objekt, teil);
                return datensätze.Select(d => (ziel, (JToken)d));
            }
            return Enumerable.Empty<(string, JToken)>();
        }

        /// <summary>
        /// Numbers compare as numbers, dates (with or without zone, taken as UTC) as dates, the rest as
        /// text ignoring case. Range bounds arrive as strings, e.g. "25" or "2999-12-31".
        /// </summary>
        private static int Vergleich(JToken a, JToken b)
        {
            string x = Text(a), y = Text(b);
            if (decimal.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal dx)
                && decimal.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal dy))
            {
                return dx.CompareTo(dy);
            }
            const DateTimeStyles utc = DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal;
            if (DateTime.TryParse(x, CultureInfo.InvariantCulture, utc, out DateTime tx)
                && DateTime.TryParse(y, CultureInfo.InvariantCulture, utc, out DateTime ty))
            {
                return tx.CompareTo(ty);
            }
            return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
        }

        private static string Text(JToken token)
            => token is JValue v ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) ?? "" : token?.ToString(Formatting.None) ?? "";

        private static JObject Objekt(JToken token)
            => token as JObject ?? throw new StandInFehler(400, "INVALID_FILTER", "A filter must be a JSON object.", "/filter");

        #endregion Filter

        #region Schreiben

        /// <summary>
        /// POST {entity}: stores the body as a new record (id given or made), createdAt set.
        /// </summary>
        public JObject Anlegen(string entity, JObject neu)
        {
            var liste = Datensätze(entity);
            string id = ((string)neu["id"] ?? Guid.NewGuid().ToString("N")).ToLowerInvariant();
            foreach (string feld in pflichtfelder.TryGetValue(entity, out var felder) ? felder.Values<string>() : Enumerable.Empty<string>())
            {
                if (string.IsNullOrWhiteSpace(neu[feld]?.ToString()))
                {
                    throw new StandInFehler(400, "MISSING_FIELD", $"The field '{feld}' is required for {entity}.", "/" + feld);
                }
            }
            Verweise_prüfen(entity, neu);

            neu["id"] = id;
            neu["createdAt"] ??= Jetzt();
            liste.Add(neu);
            return (JObject)neu.DeepClone();
        }

        /// <summary>
        /// PATCH {entity}/{id}: the given fields replace the stored ones, updatedAt set. In another
        /// language than the system's, translatable fields go to the record's "translations".
        /// </summary>
        public JObject Ändern(string entity, string id, JObject änderung, string sprache = null)
        {
            var datensatz = Finden(entity, id);
            Verweise_prüfen(entity, änderung);

            sprache = sprache?.ToLowerInvariant();
            if (sprache != null && sprache != Systemsprache && übersetzbar.TryGetValue(entity, out var felder))
            {
                var übersetzung = (JObject)(((JObject)(datensatz["translations"] ??= new JObject()))[sprache] ??= new JObject());
                foreach (var feld in änderung.Properties().Where(p => felder.Values<string>().Contains(p.Name)).ToList())
                {
                    übersetzung[feld.Name] = feld.Value;
                    feld.Remove();
                }
            }
            foreach (var feld in änderung.Properties().Where(p => p.Name != "id"))
            {
                datensatz[feld.Name] = feld.Value.DeepClone();
            }
            datensatz["updatedAt"] = Jetzt();
            return (JObject)datensatz.DeepClone();
        }

        /// <summary>
        /// A reply in the language of the header: in another language than the system's, each
        /// translatable field holds the record's translation (null where there is none); "translated"
        /// holds the translation or, failing that, the system language's value.
        /// </summary>
        public JObject Übersetzt(string entity, JObject antwort, string sprache)
        {
            sprache = sprache?.ToLowerInvariant() == Systemsprache ? null : sprache?.ToLowerInvariant();
            foreach (var datensatz in übersetzbar.TryGetValue(entity, out var felder)
                ? antwort["data"] is JArray liste ? liste.OfType<JObject>() : new[] { (JObject)antwort["data"] }
                : Enumerable.Empty<JObject>())
            {
                var übersetzung = sprache == null ? null : datensatz["translations"]?[sprache];
                var translated = new JObject();
                foreach (string feld in felder.Values<string>().Where(datensatz.ContainsKey))
                {
                    JToken übersetzt = übersetzung?[feld];
                    translated[feld] = übersetzt ?? datensatz[feld];
                    if (sprache != null)
                    {
                        datensatz[feld] = übersetzt ?? JValue.CreateNull();
                    }
                }
                if (translated.HasValues)
                {
                    datensatz["translated"] = translated;
                }
            }
            return antwort;
        }

        public void Löschen(string entity, string id) => Datensätze(entity).Remove(Finden(entity, id));

        /// <summary>
        /// A "by" association's field that is given must name an existing record.
        /// </summary>
        private void Verweise_prüfen(string entity, JObject datensatz)
        {
            foreach (var assoziation in assoziationen.TryGetValue(entity, out var a) ? a.Properties() : Enumerable.Empty<JProperty>())
            {
                string feld = (string)assoziation.Value["by"];
                string id = feld == null ? null : (string)datensatz[feld];
                if (id != null && !Datensätze((string)assoziation.Value["entity"]).Any(d => Id(d) == id.ToLowerInvariant()))
                {
                    throw new StandInFehler(400, "UNKNOWN_REFERENCE", $"'{feld}' names no {assoziation.Value["entity"]} '{id}'.", "/" + feld);
                }
            }
        }

        #endregion Schreiben

        private static string Id(JObject datensatz) => (string)datensatz["id"];

        /// <summary>
        /// The alias that includes and field paths use: "sales-channel" gives "sales_channel".
        /// </summary>
        private static string Alias(string entity) => entity.Replace('-', '_');

        private static string Jetzt() => DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'+00:00'", CultureInfo.InvariantCulture);
    }
}
