/*
 * Describes a country state with its name, short code, active flag and country id, read from the
 * admin API and never saved or deleted here. Cache mode and refresh interval come from the
 * Bundesländer collection. Laden returns a cached instance or reloads it through
 * Cacher<Bundesland> using that interval.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using Shopware_6.Json;
using System;
using Newtonsoft.Json;
using Shopware_6.Data.Filter;

namespace Shopware_6.Data.Singular
{
	public class Bundesland : Timestamps_CU, IObjectLoaderSupport, ICacher
	{
		[JsonIgnore]
		public const string className = nameof(Bundesland);

		public const string StaticApiAlias = $"country-state";
		public const string StaticKeyAlias = "country_state";
		public const string StaticOid = "countryStateId";

		[JsonProperty("name")]
		public string Name = "";

		[JsonProperty("countryId"), JsonConverter(typeof(CompressedGuidConverter))]
		public Guid LandId;

		[JsonProperty("shortCode")]
		public string? Kurzzeichen;

		[JsonProperty("active")]
		public bool? Aktiv;

		[JsonIgnore]
		public override string ApiAlias
		{
			get { return StaticApiAlias; }
		}

		[JsonIgnore]
		public override CacheMode Cache
		{
			// Shares the collection's setting, so changing it in Bundesländer affects every state.
			get { return Bundesländer.CacheMode; }
		}

		[JsonIgnore]
		public int CacheRefresh
		{
			get { return Bundesländer.CacheRefresh; }
		}

		[JsonIgnore]
		public string UrlTerm
		{
			get { return StaticApiAlias; }
		}

		protected override bool Speichern_Modifizieren()
		{
			return false;
		}

		protected override bool Speichern_Neu()
		{
			return false;
		}

		public static Bundesland? Laden(Guid? id)
		{
			return Cacher<Bundesland>.GetCachedValue_or_Reload(id, Bundesländer.CacheRefresh);
		}

		public override bool Löschen()
		{
			return false;
		}

		public override bool Speichern()
		{
			return false;
		}

		public override string ToString()
		{
			return this.Name;
		}
	}
}
