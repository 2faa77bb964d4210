/*
 * Holds an order line's unit price, total price, quantity and calculated taxes as sent by the API;
 * nothing is derived here.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Base;

namespace Shopware_6.Data.Singular
{
	/// <summary>
	/// Preis einer OrderPosition
	/// </summary>
	public class OrderPositionPrice : BaseObjectSimple
	{
		[JsonProperty("unitPrice")] public decimal EinzelpreisNetto;
		[JsonProperty("totalPrice")] public decimal GesamtpreisNetto;
		[JsonProperty("quantity")] public int Menge;
		/// <summary>
		/// Empty by default so the taxes can be iterated when the key is absent.
		/// </summary>
		[JsonProperty("calculatedTaxes")] public OrderPositionTax[] BerechneteSteuern = new OrderPositionTax[0];

		#region Properties

		[JsonIgnore] public override CacheMode Cache => CacheMode.None;
		#endregion
	}
}
