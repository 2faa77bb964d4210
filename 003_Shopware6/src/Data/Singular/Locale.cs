/*
 * Maps a locale record, whose code field holds a language tag such as de-DE, and gives it a
 * permanent cache mode. It declares no ApiAlias or UrlTerm, and deleting and both save hooks
 * return false.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;

namespace Shopware_6.Data.Singular
{
	public class Locale : Timestamps_CU
	{
		// =======================================================

		#region Fields

		public const string StaticApiAlias = "locale";
		public const string StaticKeyAlias = "locale";
		public const string StaticOid = "localeId";

		[JsonProperty("code")] public string IetfLanguageTag = ""; // Bezeichnung
		#endregion

		// =======================================================

		#region Properties


		public override CacheMode Cache => CacheMode.Permanent;
		#endregion

		// =======================================================

		#region Methods

		public override bool Löschen() => false;
		protected override bool Speichern_Modifizieren() => false;
		protected override bool Speichern_Neu() => false;
		#endregion
	}
}
