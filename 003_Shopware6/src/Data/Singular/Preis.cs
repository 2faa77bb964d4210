/*
 * Extends KostenBasis with the net, total, position and raw total amounts and the tax status
 * string of a price. The values come only from JSON, and the cache mode is None.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Base;

namespace Shopware_6.Data.Singular
{
	public class Preis : KostenBasis
	{
		// =======================================================

		#region Constructors
		public Preis()
		{ }
		#endregion

		#region Fields
		[JsonProperty("netPrice")]
		public decimal netPrice;
		[JsonProperty("totalPrice")]
		public decimal totalPrice;
		[JsonProperty("positionPrice")]
		public decimal positionPrice;
		[JsonProperty("taxStatus")]
		public string taxStatus;
		[JsonProperty("rawTotal")]
		public decimal rawTotal;


		#endregion

		#region Properties
		public override CacheMode Cache => CacheMode.None;

		#endregion
	}
}
