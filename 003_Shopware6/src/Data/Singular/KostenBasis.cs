/*
 * Carries the tax part of a calculated price: the API alias, the computed taxes and the tax rules
 * applied, with caching switched off.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Data.Base;
using Shopware_6.Data.Plural;

namespace Shopware_6.Data.Singular
{
	public class KostenBasis : BaseObjectSimple
	{
		[JsonProperty("apiAlias")]
		public string? ApiAlias;

		[JsonProperty("calculatedTaxes")]
		public CalculatedTaxes[]? BerechneteSteuern;

		[JsonProperty("taxRules")]
		public TaxRules[]? TaxRules;

		[JsonIgnore]
		public override CacheMode Cache { get => CacheMode.None; }

	}
}
