/*
 * Models an order address with name, street, postal code, city and company, plus references to
 * salutation, country and state. GetBestellungsAdressen posts a search to the order-address
 * endpoint, waits synchronously on a pooled JSON client, and reads the data array through
 * UniversalAdresseJAH. Anrede, Land and Bundesland resolve their ids through those types' Laden
 * methods on every access, while the address itself is never cached. Rechnungsadresse reuses the
 * shape unchanged, and all write methods return false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Shopware_6.Data.Singular
{
    #region Public Classes

    public class UniversalAdresse : Timestamps_CU
    {
        #region Public Fields

        [JsonIgnore]
        public const string className = "UniversalAdresse";

        [JsonIgnore]
        public const string StaticApiAlias = "order-address";

        #endregion Public Fields

        #region Public Methods

        /// <summary>
        /// The filter is wrapped in a one-element list that SearchHelper joins into the request
        /// body. The result is never null: an error, a No Content reply or a null deserialization
        /// all give an empty array.
        /// </summary>
        public static UniversalAdresse[] GetBestellungsAdressen(string filter = "")
        {
            HttpRequestMessage httpReq = HttpHelper.CreateHttpRequestMessage(
              HttpRequest.POST, $"search/{StaticApiAlias}",
              SearchHelper.Join(new List<string> { filter }),
              out HttpRequestMessage body
            );

            try
            {
                HttpClient httpClient = HttpHelper.GetHttpClientJson();
                using (Task<HttpResponseMessage> req = httpClient.SendAsync(httpReq))
                {
                    // The client goes back to the pool before the response is examined, also when
                    // the send throws, so it is not held during parsing.
                    try { req.Wait(); }
                    finally { HttpHelper.ReturnHttpClientJson(httpClient, true); }

                    HttpResponseMessage httpResp = req.Result;

                    // The body is decoded before EnsureSuccessStatusCode throws, so it can be
                    // inspected while debugging; the throw then lands in the catch below.
                    if (!httpResp.IsSuccessStatusCode)
                    {
                        string httpRespDbg = AsyncHelper.DecodeHttpResponseMessage(httpResp);

                        httpResp.EnsureSuccessStatusCode();
                    }

                    if (httpResp.StatusCode != HttpStatusCode.NoContent)
                    {

                        Task<string> contents = httpResp.Content.ReadAsStringAsync();
                        contents.Wait();

                        UniversalAdresseJAH jObj = JsonConvert.DeserializeObject<UniversalAdresseJAH>(contents.Result);

                        // A null deserialization, for example a body holding the JSON literal
                        // null, yields an empty array.
                        return jObj == null ? Array.Empty<UniversalAdresse>() : jObj.Data;
                    }
                }
            }
            catch (Exception x)
            {
                // Any failure, including a non-success status, ends here, so callers cannot tell
                // an error from an empty result.
                string dbgX = x.Message;
            }

            return Array.Empty<UniversalAdresse>();
        }

        #endregion Public Methods

        #region Public Fields

        [JsonProperty("zipcode")]
        public string PLZ;

        [JsonProperty("department")]
        public string
            Department;
        #endregion Public Fields

        #region Public Properties

        [JsonIgnore]
        public override string ApiAlias => StaticApiAlias;

        #endregion Public Properties

        #region Public Fields

        [JsonProperty("street")]
        public string Strasse = "";

        [JsonProperty("city")]
        public string Stadt = "";

        [JsonProperty("company")]
        public string Firma = "";

        [JsonProperty("firstName")]
        public string Vorname = "";

        [JsonProperty("lastName")]
        public string Nachname = "";

        [JsonProperty("salutationId")]
        [JsonConverter(typeof(Json.CompressedGuidConverter))]
        public Guid? AnredeGuid;

        [JsonProperty("title")]
        public string Titel;

        [JsonProperty("customerId")]
        [JsonConverter(typeof(Json.CompressedGuidConverter))]
        public Guid KundeId;

        [JsonProperty("countryId")]
        [JsonConverter(typeof(Json.CompressedGuidConverter))]
        public Guid LandId;

        [JsonProperty("countryStateId")]
        [JsonConverter(typeof(Json.CompressedGuidConverter))]
        public Guid? BundeslandId;

        [JsonProperty("phoneNumber")]
        public string Telefon;

        [JsonProperty("additionalAddressLine1")]
        public string ZusatzAdresse1;

        [JsonProperty("additionalAddressLine2")]
        public string ZusatzAdresse2;

        #endregion Public Fields

        #region Public Constructors

        public UniversalAdresse()
            : base() { }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Each read calls Anrede.Laden again with the current id, so a change to AnredeGuid takes
        /// effect at once.
        /// </summary>
        [JsonIgnore]
        public Anrede Anrede => Anrede.Laden(AnredeGuid);

        [JsonIgnore]
        public override CacheMode Cache => CacheMode.None;

        [JsonIgnore]
        public Land Land => Land.Laden(LandId);

        /// <summary>
        /// The missing state id is checked before loading, because Bundesland.Laden takes a plain
        /// Guid.
        /// </summary>
        [JsonIgnore]
        public Bundesland Bundesland => BundeslandId == null ? null : Bundesland.Laden(BundeslandId.Value);

        #endregion Public Properties

        #region Protected Methods

        protected override bool Speichern_Modifizieren()
        {
            return false;
        }

        protected override bool Speichern_Neu()
        {
            return false;
        }

        #endregion Protected Methods

        #region Public Methods

        public override bool Speichern()
        {
            return false;
        }

        public override bool Löschen()
        {
            return false;
        }

        public override string ToString()
        {
            // Doubled braces print literal braces around the id. With an empty id only that is
            // shown. Otherwise the parts are joined by spaces, and Trim removes only outer blanks:
            // an empty Vorname with Nachname Roth gives "Roth Hauptstr 1 12345 Köln {id}".
            return Id == Guid.Empty ? $"{{{Id}}}" : $"{Vorname} {Nachname} {Strasse} {PLZ} {Stadt} {{{Id}}}".Trim();
        }

        #endregion Public Methods
    }

    public class Rechnungsadresse : UniversalAdresse
    {
        public Rechnungsadresse() : base() { }
    }

    #endregion Public Classes

    #region Public Classes

    /// <summary>
    /// Wraps the search reply and maps only its data array. That array starts empty, so a reply
    /// without data does not leave it null.
    /// </summary>
    public class UniversalAdresseJAH : JArrayHelperBase
    {
        #region Public Properties

        [JsonProperty("data")]
        public UniversalAdresse[] Data { get; set; } = Array.Empty<UniversalAdresse>();

        #endregion Public Properties
    }

    #endregion Public Classes
}
