/*
 * Describes a language entity with its name, a locale reference, and parent and translation-code
 * ids, all read through the compressed GUID converter. Instances come from Laden via Cacher with
 * the Sprachen refresh interval, and writes and deletion return false. UpdateIetfLanguageTag lets
 * a loaded cached language hand its Locale to another instance that lacks one, as Verkaufskanal
 * does for its supported languages.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using System;
using System.Net.Http;

namespace Shopware_6.Data.Singular
{
    public class Sprache : Timestamps_CU, ICacher, ICacheUpdateHelper<Sprache>, IObjectLoaderSupport
    {
        #region Public Fields

        [JsonIgnore] public const string className = "Sprache";
        [JsonIgnore] public const string StaticApiAlias = "language";
        [JsonIgnore] public const string StaticOid = "languageId";
        [JsonIgnore] public const string StaticKeyAlias = "language";

        #endregion Public Fields

        #region Public Properties

        [JsonIgnore] public int CacheRefresh => Plural.Sprachen.CacheRefresh;

        #endregion Public Properties

        #region Public Constructors

        public Sprache() : base() { }

        #endregion Public Constructors

        #region Public Fields

        [JsonProperty("locale")]
        public Locale Locale;

        [JsonProperty("localeId")]
        [JsonConverter(typeof(Json.CompressedGuidConverter))]
        public Guid Locale_id;

        [JsonProperty("name")]
        public string Name = "";

        [JsonProperty("parentId")]
        [JsonConverter(typeof(Json.CompressedGuidConverter))]
        public Guid? Parent_id;

        [JsonProperty("translationCodeId")]
        [JsonConverter(typeof(Json.CompressedGuidConverter))]
        public Guid? TranslationCodeId;

        #endregion Public Fields

        #region Public Properties

        public override CacheMode Cache => Plural.Sprachen.CacheMode;

        public string UrlTerm => "language";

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

        public static Sprache Laden(Guid? id)
        {
            return Cacher<Sprache>.GetCachedValue_or_Reload(id, Plural.Sprachen.CacheRefresh);
        }

        public override bool Löschen()
        {
            return false;
        }

        public override string ToString() => Name;

        /// <summary>
        /// Copies this instance's Locale onto value only when this one has a Locale and value has
        /// none, and returns true only in that case. An existing Locale on value is never
        /// overwritten. value must not be null, because its Locale is read before any check.
        /// </summary>
        public bool UpdateIetfLanguageTag(Sprache value)
        {
            if (Locale != null && value.Locale == null)
            {
                value.Locale = Locale;

                return true;
            }

            return false;
        }

        #endregion Public Methods
    }
}
