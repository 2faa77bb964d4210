/*
 * Holds one text in several languages as a language-to-text dictionary, read and written through
 * the single language taken from the IsoCode. The constructor parses JSON input or stores any
 * other non-empty value as that language's text; GetString and SetString work on that language's
 * entry, and JSON serializes the whole dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using WindowsControlLibrary.Benutzerverwaltung;

namespace DatabaseLibrary.JSON {
    /// <summary>
    /// Mehrsprachiger Text, gespeichert als JSON-Objekt {"de":"Text","en":"Text"}, gesehen in einer Sprache.
    /// Ein Spaltenwert, der kein solches Objekt ist, gilt als Text dieser Sprache.
    /// </summary>
    public class ZJson {
        private readonly Dictionary<string, string> texte;
        private readonly string sprache;

        public ZJson(IsoCode iso) : this(iso, null) {
        }

        public ZJson(IsoCode iso, string json) : this(iso, json, 0) {
        }

        public ZJson(IsoCode iso, string json, int id) {
            sprache = iso.ToString();
            if(IsJSON(json)) {
                texte = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            } else {
                texte = new Dictionary<string, string>();
                // Null or empty input leaves the dictionary empty, so GetString returns "". Plain
                // text such as Hallo under language de becomes {"de":"Hallo"}.
                if(!string.IsNullOrEmpty(json)) {
                    texte[sprache] = json;
                }
            }
        }

        public string JSON => JsonConvert.SerializeObject(texte);

        /// <summary>
        /// Der Text in der Sprache; fehlt er, der erste vorhandene.
        /// </summary>
        public string GetString() {
            // Falls back to the first value in dictionary order, and to "" when there are no
            // entries or that value is null.
            return texte.TryGetValue(sprache, out string text) ? text : texte.Values.FirstOrDefault() ?? "";
        }

        public void SetString(string text) {
            texte[sprache] = text;
        }

        public static bool IsJSON(string text) {
            // Text not wrapped in braces fails without parsing; otherwise it counts only if it
            // deserializes into a string dictionary without a JsonException.
            if(text == null || !text.StartsWith("{") || !text.EndsWith("}")) {
                return false;
            }
            try {
                JsonConvert.DeserializeObject<Dictionary<string, string>>(text);
                return true;
            } catch(JsonException) {
                return false;
            }
        }

        public override string ToString() {
            return GetString();
        }
    }
}
