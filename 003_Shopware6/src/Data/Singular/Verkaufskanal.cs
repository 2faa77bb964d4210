/*
 * Represents a sales channel with its active flag, name, default language, currency, shipping and
 * payment ids, and arrays of supported entries. Laden fetches it through Cacher, then swaps the
 * deserialized stub entries in those arrays for the instances held in each type's cache, once per
 * instance. StandardSprache and StandardWährung load lazily and remember the result.
 * Update_UnterstützteSprachen copies locales from cached languages onto the array entries.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using System;

namespace Shopware_6.Data.Singular
{
	public class Verkaufskanal : Timestamps_CU, IObjectLoaderSupport, ICacher
	{
		#region Public Fields

		public const string className = "Verkaufskanal";
		public const string StaticApiAlias = "sales-channel";

		#endregion Public Fields

		#region Public Properties

		[JsonIgnore]
		public override string ApiAlias => StaticApiAlias;

		public override CacheMode Cache => Plural.Verkaufskanäle.CacheMode;

		[JsonIgnore]
		public int CacheRefresh => Plural.Verkaufskanäle.CacheRefresh;

		/// <summary>
		/// The first successful load is stored and reused. When the load returns null, nothing is
		/// stored and an ArgumentNullException is thrown, so the next access tries again.
		/// </summary>
		[JsonIgnore]
		public Sprache StandardSprache => standardSprache ??= Plural.Sprachen.Laden(SprachId, true) ?? throw new ArgumentNullException(MethodNameHelper.CallerMemberName(className));

		[JsonIgnore]
		public Währung StandardWährung => standardWährung ??= Währung.Laden(WährungId) ?? throw new ArgumentNullException(MethodNameHelper.CallerMemberName(className));

		[JsonIgnore]
		public string UrlTerm => StaticApiAlias;

		#endregion Public Properties

		#region Public Fields

		[JsonProperty("active")]
		public bool Aktiv;

		[JsonProperty("name")]
		public string Name = "";

		[JsonProperty("languages")]
		public Sprache[] UnterstützteSprachen = Array.Empty<Sprache>();

		[JsonProperty("shippingMethods")]
		public Versandart[] UnterstützteVersandarten = Array.Empty<Versandart>();

		[JsonProperty("currencies")]
		public Währung[] UnterstützteWährungen = Array.Empty<Währung>();

		[JsonProperty("paymentMethods")]
		public Zahlungsart[] UnterstützteZahlungsarten = Array.Empty<Zahlungsart>();

		[JsonProperty("languageId")]
		[JsonConverter(typeof(Json.CompressedGuidConverter))]
		public Guid SprachId;

		[JsonProperty("shippingMethodId")]
		[JsonConverter(typeof(Json.CompressedGuidConverter))]
		public Guid VersandartId;

		[JsonProperty("currencyId")]
		[JsonConverter(typeof(Json.CompressedGuidConverter))]
		public Guid WährungId;

		[JsonProperty("paymentMethodId")]
		[JsonConverter(typeof(Json.CompressedGuidConverter))]
		public Guid ZahlungsartId;

		#endregion Public Fields

		#region Private Fields

		[JsonIgnore]
		private Sprache standardSprache = null;

		[JsonIgnore]
		private Währung standardWährung = null;

		/// <summary>
		/// Starts true for each new instance and is cleared after the first replacement, so
		/// repeated Laden calls do not repeat the cache lookups.
		/// </summary>
		[JsonIgnore]
		private bool stubsOnly = true;

		#endregion Private Fields

		#region Private Methods

		private void Stubs2Instances()
		{
			if (stubsOnly)
			{
				Cacher<Sprache>.Replace_Stub2Instance(UnterstützteSprachen);
				Cacher<Währung>.Replace_Stub2Instance(UnterstützteWährungen);
				Cacher<Versandart>.Replace_Stub2Instance(UnterstützteVersandarten);
				Cacher<Zahlungsart>.Replace_Stub2Instance(UnterstützteZahlungsarten);
				stubsOnly = false;
			}
		}

		#endregion Private Methods

		#region Methods

		protected override bool Speichern_Modifizieren() => false;

		protected override bool Speichern_Neu() => false;

		public static Verkaufskanal Laden(Guid? id, int? refresh = null)
		{
			// The refresh argument overrides the Verkaufskanäle default for this call only. A null
			// result skips the stub step and is returned as it is.
			Verkaufskanal verkaufskanal = Cacher<Verkaufskanal>.GetCachedValue_or_Reload(id, refresh ?? Plural.Verkaufskanäle.CacheRefresh);

			if (verkaufskanal?.stubsOnly ?? false)
				verkaufskanal.Stubs2Instances();

			return verkaufskanal;
		}

		public override bool Löschen() => false;

		public override bool Speichern() => false;

		public override string ToString() => Name;

		public void Update_UnterstützteSprachen()
		{
			for (int i = 0; i < UnterstützteSprachen.Length; i++)
			{
				Sprache temp = UnterstützteSprachen[i];
				// The cached language, if found, gives its Locale to the array entry only when
				// that entry has none.
				Sprache x = Cacher<Sprache>.GetCachedValue(temp.Id, true);
				_ = x?.UpdateIetfLanguageTag(temp);
			}
		}
		#endregion Methods
	}
}
