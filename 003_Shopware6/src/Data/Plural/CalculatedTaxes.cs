/*
 * Holds one tax entry of a calculated price as read from JSON; it is read-only, since every save
 * and delete override returns false without a request.
 */
using Newtonsoft.Json;
using Shopware_6.Base;
using Shopware_6.Data.Base;

namespace Shopware_6.Data.Plural
{
    public class CalculatedTaxes : BaseObject
    {
        public const string StaticApiAlias = "tax_calculated";

        [JsonIgnore]
        public override string ApiAlias => StaticApiAlias;

        [JsonProperty("tax")]
        public decimal SteuerWert;

        [JsonProperty("taxRate")]
        public decimal Steuersatz;

        [JsonProperty("price")]
        public decimal PreisNetto;

        /// <summary>
        /// Entries are not kept in the cache.
        /// </summary>
        public override CacheMode Cache => CacheMode.None;

        /// <summary>
        /// Sums the two JSON values: price 100 with tax 19 gives 119.
        /// </summary>
        [JsonIgnore]
        public decimal PreisBrutto { get => PreisNetto + SteuerWert; }

        protected override bool Speichern_Modifizieren()
        {
            return false;
        }

        protected override bool Speichern_Neu()
        {
            return false;
        }

        public override bool Speichern()
        {
            return false;
        }

        public override bool Löschen()
        {
            return false;
        }
    }
}
