/*
 * Holds one customer address as read from the Shopware API under the alias customer-address, with
 * its JSON keys mapped onto German-named fields. The related country, state and salutation are not
 * stored. They are fetched on demand through the Laden methods of Land, Bundesland and Anrede,
 * keyed by the stored ids. Speichern, Löschen and both save hooks return false, so the type only
 * carries data.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Json;
using System;
using static Newtonsoft.Json.JsonConvert;

namespace Shopware_6.Data.Singular
{
	public class Kundenadresse : Timestamps_CU, IObjectLoaderSupport
	{
		// =======================================================

		#region Constructors

		public Kundenadresse()
		{ }

		#endregion

		#region Album

		/// <summary>
		/// Default for accountType and the value Gewerblich compares against: any other string, or
		/// null, makes the address count as commercial.
		/// </summary>
		private const string _private = "private";

		public const string className = "Kundenadresse";
		public const string StaticApiAlias = "customer-address";

		[JsonProperty("zipcode")] public string PLZ = "";
		[JsonProperty("street")] public string Strasse = "";
		[JsonProperty("city")] public string Stadt = "";
		[JsonProperty("firstName")] public string Vorname = "";
		[JsonProperty("lastName")] public string Nachname = "";
		[JsonProperty("company")] public string Firma;
		[JsonProperty("department")] public string Abteilung;
		[JsonProperty("title")] public string Titel;
		/// <summary>
		/// Private, so callers see the account type only through the Gewerblich flag.
		/// </summary>
		[JsonProperty("accountType")] private string accountType = _private;
		[JsonProperty("guest")] public bool Gast = false;
		[JsonProperty("active")] public bool Aktiv = true;

		[JsonProperty("customerId"), JsonConverter(typeof(CompressedGuidConverter))] public Guid KundeId;
		[JsonProperty("countryId"), JsonConverter(typeof(CompressedGuidConverter))] public Guid LandId;
		/// <summary>
		/// Nullable because an address may have no state; Bundesland returns null instead of
		/// calling Laden when it has no value.
		/// </summary>
		[JsonProperty("countryStateId"), JsonConverter(typeof(CompressedGuidConverter))] public Guid? BundeslandId;
		[JsonProperty("salutationId"), JsonConverter(typeof(CompressedGuidConverter))] public Guid AnredeId;

		[JsonProperty("vatIds")] private string VAT_IDs;

		[JsonProperty("phoneNumber")] public string Telefon;
		[JsonProperty("additionalAddressLine1")] public string Adresszusatz1;
		[JsonProperty("additionalAddressLine2")] public string Adresszusatz2;

		#endregion

		// =======================================================

		#region Properties

		public Land Land => Shopware_6.Data.Singular.Land.Laden(LandId);
		public Bundesland Bundesland => BundeslandId.HasValue ? Shopware_6.Data.Singular.Bundesland.Laden(BundeslandId) : null;
		[JsonIgnore]
		public bool Gewerblich => accountType != _private;
		[JsonIgnore]
		public Anrede Anrede => Shopware_6.Data.Singular.Anrede.Laden(AnredeId);

		#endregion

		// =======================================================

		#region IObjectLoaderSupport

		[JsonIgnore] public override string ApiAlias => StaticApiAlias;

		[JsonIgnore] public override CacheMode Cache => CacheMode.None;
		public string UrlTerm => StaticApiAlias;

		/// <summary>
		/// The save hooks, Speichern and Löschen all return false, so no changes are sent to the
		/// API through this class.
		/// </summary>
		protected override bool Speichern_Modifizieren() => false;
		protected override bool Speichern_Neu() => false;

		public override bool Speichern() => false;
		public override bool Löschen() => false;
		#endregion
	}

}
