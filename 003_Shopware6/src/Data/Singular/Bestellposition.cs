/*
 * Maps one order line item from the admin API: product, label, description, quantity, position,
 * price and the owning order's id. Line items are read-only here, since every save and delete
 * override returns false. The product is fetched on first access and kept in the instance.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Data.Base;
using Shopware_6.Data.Filter;
using Shopware_6.Data.Interfaces;
using Shopware_6.Json;
using System;

namespace Shopware_6.Data.Singular
{
	public class Bestellposition : Timestamps_CU, IObjectLoaderSupport
	{
		#region Konstanten

		[JsonIgnore]
		public const string className = nameof(Bestellposition);

		public const string StaticApiAlias = $"order-line-item";

		#endregion

		#region Lokale Properties

		[JsonProperty("payload")]
		public JObject? Beifang_TODO = new JObject();

		[JsonProperty("productId"), JsonConverter(typeof(CompressedGuidConverter))]
		public Guid ArtikelId;

		[JsonIgnore]
		private Artikel? product = null;

		[JsonProperty("description")]
		public string Beschreibung = string.Empty;

		[JsonProperty("label")]
		public string Bezeichnung = string.Empty;

		[JsonProperty("price")]
		public OrderPositionPrice? Preis = null;

		[JsonProperty("orderId"), JsonConverter(typeof(CompressedGuidConverter))]
		public Guid BestellungId;
		
		/// <summary>
		/// Not filled from JSON, because only BestellungId is deserialized, so this stays null
		/// unless code assigns it.
		/// </summary>
		[JsonIgnore]
		public Bestellung? Bestellung;

		[JsonProperty("quantity")]
		public int Menge;

		[JsonProperty("position")]
		public int Position;


		#endregion

		#region Erweiterungen

		[JsonIgnore]
		public override string ApiAlias
		{
			get { return StaticApiAlias; }
		}

		/// <summary>
		/// Artikel ansprechen bzw. auch ggf. vom Server laden.
		/// </summary>
		[JsonIgnore]
		public Artikel? Artikel
		{
			// A null result from Artikel.Laden is not kept, so the load is tried again on the next
			// access.
			get { return product ??= Artikel.Laden(ArtikelId); }
		}

		[JsonIgnore]
		public override CacheMode Cache
		{
			get { return CacheMode.None; }
		}

		[JsonIgnore]
		public string UrlTerm
		{
			// The verbatim interpolated string turns the doubled braces into a literal {0}, so the
			// order id must still be formatted into the term before use.
			get { return $@"order/{{0}}/line-items"; }
		}

        #endregion

        #region Speichern

        protected override bool Speichern_Modifizieren()
		{
			return false;
		}
		protected override bool Speichern_Neu()
		{
			return false;
		}

		public override bool Speichern()
		{
			return false;
		}

		public override bool Löschen() => false;

		#endregion


	}
}
