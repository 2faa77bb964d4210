/*
 * Represents a product unit read from the unit entity, with a name and short code that fall back
 * to the translated values when the untranslated ones are null. Instances come from Laden, which
 * goes through Cacher with the refresh interval of Produkteinheiten. Saving, modifying and
 * deleting are disabled, because every write method returns false.
 */
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using System;
using System.Net.Http;
using Newtonsoft.Json;

namespace Shopware_6.Data.Singular
{
	public class Produkteinheit : Timestamps_CU, IObjectLoaderSupport, ICacher
	{
		[JsonIgnore] public const string className = "Produkteinheit";
		[JsonIgnore] public const string StaticApiAlias = "unit";
		[JsonIgnore] public const string StaticKeyAlias = "unit";
		[JsonIgnore] public const string StaticOid = "unitId";

		#region PrivateFields

		[JsonProperty("shortCode")]
		private string kurzzeichen;

		[JsonProperty("name")]
		private string name;

		[JsonProperty("translated")]
		internal TranslateD Translated;

		#endregion PrivateFields

		#region PublicProperties

		[JsonIgnore]
		public override string ApiAlias => StaticApiAlias;

		[JsonIgnore]
		public string Bezeichnung
		{
			// The untranslated name wins. The translated one is used only when the name field is
			// null, and the result is null when neither was delivered.
			get => name ?? Translated?.Bezeichnung;
			set => name = value;
		}

		[JsonIgnore]
		public override CacheMode Cache => Produkteinheiten.CacheMode;

		[JsonIgnore]
		public int CacheRefresh => Produkteinheiten.CacheRefresh;

		[JsonIgnore]
		public string Kurzzeichen
		{
			get => kurzzeichen ?? Translated?.Kurzzeichen;
			set => kurzzeichen = value;
		}

		[JsonIgnore]
		public string UrlTerm => "unit";

		#endregion PublicProperties

		#region Methods

		protected override bool Speichern_Modifizieren()
		{
			return false;
		}

		protected override bool Speichern_Neu()
		{
			return false;
		}

		public static Produkteinheit Laden(Guid? id)
		{
			return Cacher<Produkteinheit>.GetCachedValue_or_Reload(id, Produkteinheiten.CacheRefresh);
		}

		public override bool Löschen()
		{
			return false;
		}

		public override bool Speichern()
		{
			return false;
		}

		/// <summary>
		/// Returns an empty string rather than null when no name is known, so display code can use
		/// it directly.
		/// </summary>
		public override string ToString() => Bezeichnung ?? "";

		#endregion Methods

		#region Structs

		internal class TranslateD
		{
			[JsonProperty("name")]
			internal string Bezeichnung;

			[JsonProperty("shortCode")]
			internal string Kurzzeichen;
		}

		#endregion Structs

	}

}
