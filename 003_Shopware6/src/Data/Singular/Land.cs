/*
 * Represents one country from the API alias country, with its name, two- and three-letter ISO
 * codes and active and shipping flags. Loading goes through Cacher<Land>. The cache mode and the
 * refresh value both come from the Länder collection, so single objects and the collection share
 * one setting. Saving and deleting return false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using Shopware_6.Json;
using System;

namespace Shopware_6.Data.Singular
{
	public class Land : Timestamps_CU, IObjectLoaderSupport, ICacher
	{
		// =======================================================

		#region Constructors

		public Land() { }

		#endregion

		// =======================================================

		#region Album

		public const string className = "Land";
		public const string StaticApiAlias = "country";
		public const string StaticKeyAlias = "country";
		public const string StaticOid = "countryId";

		[JsonProperty("name")] public string Name;
		[JsonProperty("iso")] public string IsoCode;
		[JsonProperty("iso3")] public string Iso3Code;
		/// <summary>
		/// Nullable so a flag missing from the JSON stays null rather than reading as false.
		/// </summary>
		[JsonProperty("active")] public bool? Aktiv;
		[JsonProperty("shippingAvailable")] public bool? VersandMöglich;

		[JsonIgnore] public int CacheRefresh => Länder.CacheRefresh;
		#endregion
		// =======================================================

		#region IObjectLoaderSupport

		[JsonIgnore] public override string ApiAlias => StaticApiAlias;
		[JsonIgnore] public override CacheMode Cache => Länder.CacheMode;
		[JsonIgnore] public string UrlTerm => StaticApiAlias;
		#endregion

		// =======================================================

		#region Methods

		protected override bool Speichern_Modifizieren() => false;
		protected override bool Speichern_Neu() => false;

		public static Land Laden(Guid? id) => Cacher<Land>.GetCachedValue_or_Reload(id: id, Länder.CacheRefresh);

		/// <summary>
		/// Gives an empty string instead of null when no name was loaded, so callers can print the
		/// result directly.
		/// </summary>
		public override string ToString() => Name ?? "";
		public override bool Löschen() => false;
		public override bool Speichern() => false;
		#endregion
	}
}
