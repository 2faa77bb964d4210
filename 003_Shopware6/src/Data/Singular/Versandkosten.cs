/*
 * Carries the price fields of a shipping cost entry: unit price, quantity, total price, and
 * optional reference, list and regulation prices. Cache reports None, so entries are not cached.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Base;

namespace Shopware_6.Data.Singular
{
	public class Versandkosten : KostenBasis
	{
		#region Public Fields

		[JsonProperty("unitPrice")]
		public decimal unitPrice;

		[JsonProperty("quantity")]
		public decimal quantity;

		[JsonProperty("totalPrice")]
		public decimal totalPrice;

		[JsonProperty("referencePrice")]
		public decimal? referencePrice;

		[JsonProperty("listPrice")]
		public decimal? listPrice;

		[JsonProperty("regulationPrice")]
		public decimal? regulationPrice;

		#endregion Public Fields
		public override CacheMode Cache => CacheMode.None;
	}
}
