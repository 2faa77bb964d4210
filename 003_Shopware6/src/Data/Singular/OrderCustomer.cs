/*
 * Holds the customer data stored with an order: customer id and number, salutation, title, names,
 * company, email, remote address and order time. Saving and deleting return false, and the cache
 * mode is None.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Base;
using Shopware_6.Json;
using System;

namespace Shopware_6.Data.Singular
{
	/// <summary>
	/// Bestellter Kunde mit Email / Vorname / Nachname
	/// </summary>
	public class OrderCustomer : Timestamps_CU
	{
		// =======================================================

		#region Constructors

		public OrderCustomer()
		{ }

		#endregion

		#region Album

		public const string className = "OrderCustomer";
		public const string StaticApiAlias = "order-customer";

		[JsonProperty("customerId"), JsonConverter(typeof(CompressedGuidConverter))] public Guid KundeId;
		/// <summary>
		/// Not read from JSON and not set in this class, so it stays null unless other code assigns
		/// it; only KundeId comes from the response.
		/// </summary>
		[JsonIgnore] public Kunde Kunde = null;

		[JsonProperty("customerNumber")] public string KundenNummer;
		[JsonProperty("salutation")] public string Anrede;
		[JsonProperty("title")] public string Title;
		[JsonProperty("firstName")] public string Vorname;
		[JsonProperty("lastName")] public string Nachname;
		[JsonProperty("company")] public string Firma;
		[JsonProperty("email")] public string Email;
		[JsonProperty("remote_address")] public string remote_address;

		[JsonProperty("orderDateTime")] public DateTime Bestellt;

		#endregion

		protected override bool Speichern_Modifizieren() => false;
		protected override bool Speichern_Neu() => false;

		[JsonIgnore] public override string ApiAlias => StaticApiAlias;
		[JsonIgnore] public override CacheMode Cache => CacheMode.None;

		public override bool Speichern() => false;
		public override bool Löschen() => false;
	}
}
