/*
 * Represents a product manufacturer read from the shop API, with name, id and language id mapped
 * from JSON. Its cache mode and refresh span are taken from HerstellerListe. Laden fetches one
 * manufacturer through the shared cache, while the save and delete methods here return false
 * without doing anything.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using Shopware_6.Json;
using System;
using System.Net.Http;

namespace Shopware_6.Data.Singular
{
    /*
            Hersteller-Verwaltung
    */
    public class Hersteller : Timestamps_CU, IObjectLoaderSupport, ICacher
    {
        [JsonIgnore]
        public const string className = nameof(Hersteller);
        public const string StaticApiAlias = "product-manufacturer";
        public const string StaticKeyAlias = "product_manufacturer";
        public const string StaticOid = "productManufacturerId";

        [JsonProperty("name")]
        public string Name;

        /// <summary>
        /// Read from product_manufacturer_id through CompressedGuidConverter; the cache keys its
        /// entries by this id.
        /// </summary>
        [JsonProperty("product_manufacturer_id"), JsonConverter(typeof(CompressedGuidConverter))]
        public Guid? Id;

        [JsonProperty("languageId"), JsonConverter(typeof(CompressedGuidConverter))]
        public Guid? SpracheId;

        /// <summary>
        /// Cache mode and refresh come from HerstellerListe, so all manufacturers share one
        /// setting.
        /// </summary>
        [JsonIgnore]
        public int CacheRefresh => HerstellerListe.CacheRefresh;

        [JsonIgnore]
        public override string ApiAlias => StaticApiAlias;

        [JsonIgnore]
        public override CacheMode Cache => HerstellerListe.CacheMode;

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
        /// A null id gives null; otherwise this returns the cached manufacturer if it was stored
        /// within HerstellerListe.CacheRefresh seconds, else a reload through
        /// Cacher&lt;Hersteller&gt;.LadeItemDlgt.
        /// </summary>
        public static Hersteller Laden(Guid? id)
        {
            return Cacher<Hersteller>.GetCachedValue_or_Reload(id, HerstellerListe.CacheRefresh);
        }

        /// <summary>
        /// A null name prints as an empty string.
        /// </summary>
        public override string ToString()
        {
            return Name ?? "";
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
