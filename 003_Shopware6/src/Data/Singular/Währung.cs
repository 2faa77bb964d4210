/*
 * Represents a currency read from the admin API and exposes it to the cache. Its cache mode and
 * refresh time come from Plural.Währungen at each access, and Laden goes through Cacher<Währung>.
 * The entity is read-only: every save and delete override returns false without a request.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using System;

namespace Shopware_6.Data.Singular
{
    public class Währung : Timestamps_CU, IObjectLoaderSupport, ICacher
    {
        [JsonIgnore]
        public const string className = "Währung";

        public const string StaticApiAlias = "currency";

        public const string StaticKeyAlias = "currency";

        public const string StaticOid = "currencyId";

        /// <summary>
        /// Rounding settings are kept as raw JSON objects and not mapped to typed fields.
        /// </summary>
        [JsonProperty("itemRounding")]
        public JObject itemRounding;

        /// <summary>
        /// Read on every access, so a change to Plural.Währungen.CacheRefresh applies to existing
        /// instances too.
        /// </summary>
        [JsonIgnore]
        public int CacheRefresh { get => Plural.Währungen.CacheRefresh; }

        [JsonProperty("isoCode")]
        public string IsoCode = "";

        [JsonProperty("shortName")]
        public string Kurzname = "";

        [JsonProperty("name")]
        public string Name = "";

        [JsonProperty("symbol")]
        public string Währungszeichen = "";

        [JsonProperty("factor")]
        public decimal Umrechnungsfaktor;

        [JsonProperty("totalRounding")]
        public JObject totalRounding;

        [JsonIgnore]
        public override string ApiAlias => StaticApiAlias;

        [JsonIgnore]
        public override CacheMode Cache => Plural.Währungen.CacheMode;

        [JsonIgnore]
        public string UrlTerm => StaticApiAlias;

        protected override bool Speichern_Modifizieren()
        {
            return false;
        }

        protected override bool Speichern_Neu()
        {
            return false;
        }
        /// <summary>
        /// Uses the refresh time from Plural.Währungen, the same value CacheRefresh above reports.
        /// </summary>
        public static Währung Laden(Guid? id)
        {
            return Cacher<Währung>.GetCachedValue_or_Reload(id, Plural.Währungen.CacheRefresh);
        }

        /// <summary>
        /// Returns Name, which starts as an empty string.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        public override bool Löschen()
        {
            return false;
        }

        public override bool Speichern()
        {
            return false;
        }
    }
}
