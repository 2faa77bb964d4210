/*
 * Holds one tax entry of an order line: the price it applies to, the tax amount and the rate, as
 * received. The class does not compute any of these from the others, and its cache mode is None.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Base;

namespace Shopware_6.Data.Singular
{
	/// <summary>
	/// Steuer einer OrderPosition
	/// </summary>
	public class OrderPositionTax : BaseObjectSimple
	{
		// =======================================================

		#region Constructors

		public OrderPositionTax()
		{ }

		#endregion

		#region Fields

		[JsonProperty("price")] public decimal Preis;
		[JsonProperty("tax")] public decimal Steuer;
		[JsonProperty("taxRate")] public decimal Steuersatz;
		#endregion

		// =======================================================

		#region Properties

		[JsonIgnore] public override CacheMode Cache => CacheMode.None;
		#endregion
	}
}
