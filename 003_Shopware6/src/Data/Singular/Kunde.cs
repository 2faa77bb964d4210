/*
 * Maps a customer from the admin API with contact data, account type and default address ids, and
 * is never saved or deleted here. Derived members build display names, resolve the salutation
 * through the cache, and load billing and shipping addresses through AdminApi_Loader on every
 * access. Laden goes through Cacher<Kunde> with the Kunden refresh interval, or bypasses the cache
 * when forced.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Filter;
using Shopware_6.Data.Interfaces;
using Shopware_6.Json;
using Shopware_6.Data.Singular;
using System;

namespace Shopware_6.Data.Singular
{
    #region Main-Object

    public class Kunde : Timestamps_CU, IObjectLoaderSupport, ICacher
	{
		#region Konstanten

		[JsonIgnore]
		public const string className = nameof(Kunde);

		public const string StaticApiAlias = $"customer";
		public const string StaticGewerblich = "business";
		public const string StaticOid = "customerId";

		#endregion

		#region Properties

		[JsonProperty("active")]
		public bool Aktiv;

		[JsonProperty("email")]
		public string Email = string.Empty;

		[JsonProperty("accountType")]
		public string KontoTyp = string.Empty;

		[JsonProperty("guest")]
		public bool Gast;

		[JsonProperty("salutationId"), JsonConverter(typeof(CompressedGuidConverter))]
		public Guid? AnredeId;

		[JsonProperty("birthday")]
		public DateTime? Geburtstag;

		[JsonProperty("customerNumber")]
		public string Kundennummer = string.Empty;

		[JsonProperty("lastName")]
		public string Nachname = string.Empty;

		[JsonProperty("firstName")]
		public string Vorname = string.Empty;

		[JsonProperty("title")]
		public string? Titel;

		[JsonProperty("defaultShippingAddressId")]
		public Guid VsAdrId;

		[JsonProperty("vatIds")]
		public JArray? VAT_IDs;

		[JsonProperty("defaultBillingAddressId")]
		public Guid ReAdrId;

		#endregion

		#region Erweiterungen

		[JsonIgnore]
		public int CacheRefresh
		{
			get { return Plural.Kunden.CacheRefresh; }
		}

		[JsonIgnore]
		public bool Gewerblich
		{
			// Only the exact value "business" counts as commercial; an empty account type does
			// not.
			get { return (KontoTyp == StaticGewerblich); }
		}

		[JsonIgnore]
		public Shopware_6.Data.Singular.Anrede? Anrede
		{
			// Null when no salutation id is set; otherwise the value is looked up through
			// Cacher<Anrede>.GetCachedValue.
			get { return AnredeId == null ? null : Shopware_6.Data.Base.Cacher<Anrede>.GetCachedValue(AnredeId.Value, false);  }
		}

		[JsonIgnore]
		public string Name
		{
			get { return $"{Vorname} {Nachname}".Trim(); }
		}

		[JsonIgnore]
		public string Vollname
		{
			get 
			{
				// Null parts print as empty text and only the ends are trimmed, so a customer with
				// only a first and last name gets just those two words, but a salutation without a
				// title leaves a double space inside.
				return $"{this.Anrede} {Titel} {Name}".Trim();
			}
		}

		[JsonIgnore]
		public Kundenadresse? RechnungsAdresse
		{
			get
			{
				// Nothing is kept in the instance, so every read of this property calls the loader
				// again.
				return AdminApi_Loader.Load<Kundenadresse>(this.ReAdrId, true);
			}
		}

		[JsonIgnore]
		public Kundenadresse? VersandAdresse
		{
			get
			{
				return AdminApi_Loader.Load<Kundenadresse>(this.VsAdrId, true);
			}
		}

		[JsonIgnore]
		public override string ApiAlias
		{
			get { return StaticApiAlias; }
		}

		[JsonIgnore]
		public override CacheMode Cache
		{
			get { return Plural.Kunden.CacheMode; }
		}

		[JsonIgnore]
		public string UrlTerm
		{
			get { return StaticApiAlias; }
		}

		#endregion

		#region Methoden

		#region Speichern + Aktualsieren

		protected override bool Speichern_Modifizieren()
		{
			return false;
		}

		protected override bool Speichern_Neu()
		{
			return false;
		}

		#endregion

		#region Methoden IBaseObject

		public static Kunde? Laden(Guid? id, bool force = false)
		{
			// force selects Cacher.KeinCache instead of the Kunden refresh interval;
			// Bestellung.Kunde passes true here to get current data.
			return Base.Cacher<Kunde>.GetCachedValue_or_Reload(id, force ? Cacher.KeinCache : Plural.Kunden.CacheRefresh);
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
			// Uses Vollname, so the salutation lookup runs each time the customer is turned into
			// text.
			return this.Vollname;
        }

		#endregion

		#endregion
	}

	#endregion
}
