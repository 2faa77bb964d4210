/*
 * Holds a tax entity with its name and rate, loaded through Cacher with the Steuern refresh
 * interval. Saving, modifying and deleting all return false, and ToString shows the name together
 * with the formatted rate.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using System;

namespace Shopware_6.Data.Singular
{
    public class Steuer : Timestamps_CU, IObjectLoaderSupport, ICacher
    {
        #region Public Fields

        [JsonIgnore]
        public const string className = "Steuer";

        [JsonIgnore]
        public const string StaticApiAlias = "tax";

        [JsonIgnore]
        public const string StaticOid = "taxId";

        #endregion Public Fields

        #region Public Properties

        [JsonIgnore]
        public int CacheRefresh => Steuern.CacheRefresh;

        #endregion Public Properties

        #region Public Fields

        [JsonProperty("name")]
        public string Name = "";

        /// <summary>
        /// Mapped from the lowercase JSON key taxrate. It holds a percentage, since ToString
        /// appends a percent sign.
        /// </summary>
        [JsonProperty("taxrate")]
        public decimal Steuersatz;

        #endregion Public Fields

        #region Public Properties

        [JsonIgnore]
        public override string ApiAlias => StaticApiAlias;

        [JsonIgnore]
        public override CacheMode Cache => Plural.Steuern.CacheMode;

        [JsonIgnore]
        public string UrlTerm => StaticApiAlias;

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

        public static Steuer Laden(Guid? id)
        {
            return Cacher<Steuer>.GetCachedValue_or_Reload(id, Plural.Steuern.CacheRefresh);
        }

        public override bool Löschen()
        {
            return false;
        }

        public override bool Speichern()
        {
            return false;
        }

        /// <summary>
        /// N2 formats with the current culture and two decimals. A tax named Standard with rate 19
        /// prints as "Standard / 19.00 %" under an English culture.
        /// </summary>
        public override string ToString() => $"{Name} / {Steuersatz:N2} %";

        #endregion Public Methods
    }
}
