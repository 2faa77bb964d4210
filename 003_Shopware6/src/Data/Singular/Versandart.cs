/*
 * Models a shipping method with an active flag, position, technical name, tax settings and
 * references to a rule, a delivery time and media. Name and TrackingUrl prefer their own JSON
 * fields and fall back to a Versandart built lazily from the raw translated object. Laden does not
 * use Cacher: it sends a GET for the single entity and unwraps its data property, even though
 * Cache reports Permanent. Saving and deleting return false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Shopware_6.Data.Singular
{
    public class Versandart : Timestamps_CU, ICacher, IObjectLoaderSupport
    {
        #region Public Fields

        public const string StaticApiAlias = "shipping-method";
        public const string StaticKeyAlias = "shipping_method";
        public const string StaticOid = "shippingMethodId";

        #endregion Public Fields

        #region Public Properties

        [JsonIgnore] public override CacheMode Cache => CacheMode.Permanent;
        [JsonIgnore] public int CacheRefresh => Plural.Versandarten.CacheRefresh;

        [JsonIgnore]
        public string Name
        {
            // The name field starts as an empty string, so the translated name is used only when
            // the JSON explicitly delivers null for name.
            get => name ?? Translated?.Name;
            set => name = value;
        }

        [JsonIgnore]
        public string TrackingUrl
        {
            get => trackingUrl ?? Translated?.TrackingUrl;
            set => trackingUrl = value;
        }

        [JsonIgnore]
        public string UrlTerm => StaticApiAlias;

        #endregion Public Properties

        #region Public Fields

        [JsonProperty("active")]
        public bool Aktiv;

        [JsonProperty("availabilityRuleId")]
        [JsonConverter(typeof(Json.CompressedGuidConverter))]
        public Guid? AvailabilityRuleId;

        [JsonProperty("deliveryTimeId")]
        [JsonConverter(typeof(Json.CompressedGuidConverter))]
        public Guid DeliveryTimeId;

        [JsonProperty("mediaId")]
        [JsonConverter(typeof(Json.CompressedGuidConverter))]
        public Guid? MediaId;

        [JsonProperty("position")]
        public int Position;

        [JsonProperty("taxId")]
        [JsonConverter(typeof(Json.CompressedGuidConverter))]
        public Guid? TaxId;

        [JsonProperty("taxType")]
        public string TaxType;

        [JsonProperty("technicalName")]
        public string TechnischerName;

        #endregion Public Fields

        #region Private Fields

        [JsonProperty("name")]
        private string name = "";

        [JsonProperty("trackingUrl")]
        private string trackingUrl;

        [JsonIgnore]
        private Versandart translatedVersandart = null;

        [JsonProperty("translated")]
        private JObject translated;

        #endregion Private Fields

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

        /// <summary>
        /// The id is written as a hex string in the URL path. Every failure, including a
        /// non-success status, lands in the catch and yields null, and a No Content reply gives
        /// null too.
        /// </summary>
        public static Versandart Laden(Guid id)
        {
            try
            {
                HttpRequestMessage httpReq = HttpHelper.CreateHttpRequestMessage(
                  HttpRequest.GET, $"{StaticApiAlias}/{GuidHelper.ToHexString(id)}",
                  "", out _, true);
                HttpClient httpClient = HttpHelper.GetHttpClientJson();

                using (Task<HttpResponseMessage> req = httpClient.SendAsync(httpReq))
                {
                    // The pooled client is returned before the status check, also when the send
                    // throws, so an exception cannot keep it.
                    try { req.Wait(); }
                    finally { HttpHelper.ReturnHttpClientJson(httpClient, true); }

                    HttpResponseMessage httpResp = req.Result;

                    // The status is checked here without decoding the body first, so a failed
                    // request goes straight to the catch.
                    httpResp.EnsureSuccessStatusCode();

                    if (httpResp.StatusCode != HttpStatusCode.NoContent)
                    {
                        Task<string> contents = httpResp.Content.ReadAsStringAsync();
                        contents.Wait();

                        // The reply wraps the entity in a data property, which ObjectJAH unwraps;
                        // a null deserialization gives null.
                        return JsonConvert.DeserializeObject<ObjectJAH<Versandart>>(contents.Result)?.Data;
                    }
                }
            }
            catch (Exception x)
            {
                string dbgX = x.Message;
            }

            return null;
        }

        public override bool Löschen()
        {
            return false;
        }

        public override string ToString() => Name ?? "";

        /// <summary>
        /// On first use, converts the raw translated JObject into a second Versandart and keeps it.
        /// If the conversion throws, null is returned and nothing is stored, so the next access
        /// tries again. Without a translated object the result is null.
        /// </summary>
        public Versandart Translated
        {
            get
            {
                if (translatedVersandart == null && translated != null)
                {
                    try
                    {
                        translatedVersandart = translated.ToObject(typeof(Versandart)) as Versandart;
                    }
                    catch
                    {
                        return null;
                    }
                }

                return translatedVersandart;
            }
        }

        #endregion Public Methods
    }
}
