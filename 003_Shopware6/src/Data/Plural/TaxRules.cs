/*
 * Describes a tax rule object with percentage, rate and tax value read from JSON. It reports
 * CacheMode.None, and its four save, create, modify and delete overrides do nothing and return
 * false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Singular;


//https://developer.shopware.com/docs/resources/references/core-reference/dal-reference/entity-reference/tax-entity.html

namespace Shopware_6.Data.Plural
{
	public class TaxRules : BaseObject
	{
		public const string StaticApiAlias = "tax_rules";
		/// <summary>
		/// ApiAlias reports StaticApiAlias and is kept out of the JSON.
		/// </summary>
		[JsonIgnore]
		public override string ApiAlias => StaticApiAlias;

		[JsonProperty("percentage")]
		public decimal percentage;

		[JsonProperty("taxRate")]
		public decimal Steuersatz;

		[JsonProperty("tax")]
		public decimal SteuerWert;

		public override CacheMode Cache => CacheMode.None;

		protected override bool Speichern_Modifizieren() { return false; }
		protected override bool Speichern_Neu() { return false; }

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
