/*
 * Represents an order read from the admin API, with totals, billing address, deliveries, customer
 * data and line items; saving and deleting always return false. Related objects are resolved on
 * demand. The customer and currency are loaded on every access, while the default delivery address
 * and the order's address list are loaded once and held in private fields. After loading, the base
 * class calls OnPostLoading, which turns the order's rule ids into the Payments list by keeping
 * only rules flagged for payment.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Filter;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using Shopware_6.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shopware_6.Data.Singular
{
	public class Bestellung : Timestamps_CU, IObjectLoaderSupport, IObjectLoaderPostSupport
	{
		[JsonIgnore]
		public const string className = nameof(Bestellung);

		public const string StaticApiAlias = $"order";
		public const string StaticKeyAlias = "order";
		public const string StaticOid = "orderId";

		#region Eigenschafen

		[JsonProperty("orderDateTime")] public DateTime Bestellt;

		/// <summary>
		/// Preis brutto.
		/// </summary>
		[JsonProperty("amountTotal")] public decimal GesamtPreis;

		/// <summary>
		/// Preis netto.
		/// </summary>
		[JsonProperty("amountNet")] public decimal GesamtPreisNetto;

		[JsonIgnore]
		private UniversalAdresse[] ? bestellungsAdressen = null;

		[JsonProperty("billingAddress")]
		public UniversalAdresse StandardRechnungsAdresse = new UniversalAdresse();

		[JsonProperty("deliveries")]
		public Shopware_6.Data.Singular.Lieferdaten[] Lieferungen_Daten = Array.Empty<Lieferdaten>();

		[JsonIgnore]
		private UniversalAdresse? stdLieferadresse = null;

		/// <summary>
		/// Auch: Auftragsnummer.
		/// </summary>
		[JsonProperty("orderNumber")]
		public string Bestellnummer = string.Empty;

		[JsonProperty("orderCustomer")]
		public OrderCustomer? Bestellung_Kunde;

		[JsonProperty("lineItems")]
		public Bestellposition[] Bestellpositionen = Array.Empty<Bestellposition>();

		/// <summary>
		/// Filled only by ZahlungsbedingungenAktualisieren, never from JSON.
		/// </summary>
		[JsonIgnore]
		public List<Regel> Payments = new List<Regel>();

		[JsonProperty("price")]
		public Preis? Preis;
		
		/// <summary>
		/// Rechnungsadresse.
		/// </summary>
		[JsonProperty("billingAddressId"), JsonConverter(typeof(CompressedGuidConverter))]
		public Guid RechnungsAdresseId;

		/// <summary>
		/// Versionsspezifische Rechnungsadresse.
		/// </summary>
		[JsonProperty("billingAddressVersionId"), JsonConverter(typeof(CompressedGuidConverter))]
		public Guid RechnungsAdresseVersionId;

		/// <summary>
		/// Umrechnungsfaktor Währung.
		/// </summary>
		[JsonProperty("currencyFactor")]
		public decimal UmrechnungsFaktor_Währung;

		/// <summary>
		/// Regeln für Verrechnung mit Kunden ...
		/// </summary>
		[JsonProperty("ruleIds")]
		public List<Guid>? RegelIds;

		[JsonProperty("shippingCosts")]
		public Versandkosten? Versandkosten;

		[JsonProperty("taxStatus")]
		public string TaxStatus = string.Empty;

		[JsonProperty("currencyId"), JsonConverter(typeof(CompressedGuidConverter))]
		public Guid WährungId;

		#endregion

		#region Erweiterungen

		/// <summary>
		/// Abstrakter Kunde für Ansprache.
		/// </summary>
		[JsonIgnore]
		public Kunde? Kunde
		{
			get
			{
				// Returns null when there is no order customer to take an id from.
				if (Bestellung_Kunde?.KundeId == null) return null;

				// With force set, Kunde.Laden uses Cacher.KeinCache, so each read of this property
				// fetches the customer again instead of using the cache.
				bool force = true;
				bool result = Bestellung_Kunde != default;
				if (result)
				{
					return Kunde.Laden(Bestellung_Kunde!.KundeId, force);
				}
				return null;
			}
		}

		/// <summary>
		/// Währung
		/// </summary>
		[JsonIgnore]
		public Währung Währung
		{
			// Loaded through Währung.Laden on each access; the null-forgiving operator only
			// silences the compiler and does not turn a null result into an object.
			get { return Währung.Laden(WährungId)!; }
		}

        /// <summary>
        /// Weist auf den Api-Alias hin ...
        /// </summary>
        [JsonIgnore]
		public override string ApiAlias
		{
			get { return StaticApiAlias; }
		}

		/// <summary>
		/// Beeinflusst die lokale bzw. serverseitige Methodenausführung => Laden ist transparent ausgelegt so das die Daten immer vom Server kommen (und 
		/// auch gecached sind) - unabhängig vom sich ändernden Status hier.
		/// </summary>
		[JsonIgnore]
		public override CacheMode Cache
		{
			get { return CacheMode.None; }
		}

		/// <summary>
		/// Das Callback wird nach dem Laden / Löschen in der Basisklasse aufgerufen.
		/// </summary>
		[JsonIgnore] public Interfaces.PostLoading OnPostLoading { get => ZahlungsbedingungenAktualisieren; }

		[JsonIgnore]
		public bool Rechnungsadresse_gleich_Lieferadresse
		{
			// Reads StandardLieferadresse, so it throws in the same cases as that property, for
			// example on an order without deliveries.
			get { return this.StandardRechnungsAdresse!.Id == this.StandardLieferadresse!.Id; }
		}

		/// <summary>
		/// Standard- bzw. erste Lieferadresse.
		/// </summary>
		public UniversalAdresse StandardLieferadresse
		{
			get
			{
				// Computed once and then served from stdLieferadresse.
				if (stdLieferadresse == null)
				{
					if (Lieferungen_Daten.Length == 0) 
					{
						throw new ArgumentException(MethodNameHelper.CallerMemberName(className), $"{nameof(Lieferungen_Daten)} ist leer.");
					}

					// Only the first delivery decides the default address; with two deliveries,
					// the second one's address is ignored.
					Lieferdaten lfd = Lieferungen_Daten[0];

					var rechnungsadresse = StandardRechnungsAdresse!;
					// When the first delivery ships to the billing address, that object is reused
					// and no extra server request is made.
					if (rechnungsadresse.Id == lfd.LieferadresseId)
					{
						stdLieferadresse = rechnungsadresse;
					}
					else
					{
						// Otherwise the order's addresses are loaded once and searched for the
						// delivery's address id, and a missing match or an empty id throws
						// ArgumentException.
						UniversalAdresse[] adressen = bestellungsAdressen ?? ladeBestellungsAdressen();
						if (adressen == null || adressen.Length < 0) throw new ArgumentException(MethodNameHelper.CallerMemberName(className), $"Keine LS-Adresse gefunden!"); ;

						rechnungsadresse = adressen.FirstOrDefault(x => x.Id == lfd.LieferadresseId);
						stdLieferadresse =
						(rechnungsadresse != null && rechnungsadresse.Id != Guid.Empty) ?
							rechnungsadresse :
							throw new ArgumentException(MethodNameHelper.CallerMemberName(className), $"Keine LS-Adresse gefunden!");
					}

				}
				return (stdLieferadresse == null) ? new UniversalAdresse() : stdLieferadresse;
			
			}
		}

		/// <summary>
		/// Standard-Versandart, durch das erste Lieferung_Daten-Object bestimmt.
		/// </summary>
		[JsonIgnore]
		public Versandart? StandardVersandart
		{
			// Null when there are no deliveries; otherwise the first delivery's shipping method,
			// which may itself be null.
			get { return (Lieferungen_Daten.Length == 0) ? null : Lieferungen_Daten[0].Versandart; }
		}

        /// <summary>
        /// Url ...
        /// </summary>
        [JsonIgnore]
		public string UrlTerm
		{
			get { return StaticApiAlias; }
		}

        private UniversalAdresse[] ladeBestellungsAdressen()
        {
            if (bestellungsAdressen == null)
            {
                // The filter selects addresses whose orderId equals this order's id in hex form.
                string filterCmd = JsonEqualsFilter.CreateFilterString(StaticOid, GuidHelper.ToHexString(Id));

				// Stored in the field so that later calls, including later reads of
				// StandardLieferadresse, reuse the list.
				bestellungsAdressen = UniversalAdresse.GetBestellungsAdressen(filterCmd);
				if (bestellungsAdressen.Length != 1)
				{
				}
            }

            return bestellungsAdressen;
        }

        #endregion

        #region Methoden

        #region Speichern

        protected override bool Speichern_Modifizieren()
		{
			// Bestellung kann nicht gespeichert werden ...

			return false;
		}

        protected override bool Speichern_Neu()
        {
			return false;
        }

		#endregion

		/// <summary>
		/// Auch als #region Laden
		/// </summary>
		public static Bestellung? GetOrder(Guid id)
		{
			#region Auflösung für (alten) SW-Load
			return AdminApi_Loader.Load<Bestellung>(id, true);
			#endregion
		}

		public override bool Löschen()
		{
			return false;
		}

		public override bool Speichern()
		{
			return false;
		}

		public bool ZahlungsbedingungenAktualisieren()
        {
			// A null RegelIds makes the lifted comparison false, so both null and empty lists
			// return false without loading anything.
			if (this.RegelIds?.Count > 0)
			{
				foreach (Guid guid in RegelIds)
				{
					// Each rule is loaded with true as the second argument; null results and rules
					// without the Payment flag are skipped.
					Regel? regel = Regel.Laden(guid, true);
					if ((regel != null) && regel.Bereiche.HasFlag(Regel.ModulTyp.Payment))
					{
						// Payments is not cleared first, so calling this method again appends the
						// same rules a second time.
						this.Payments.Add(regel);	
					}
				}
				// True when Payments holds at least one rule after the loop, including entries
				// added by earlier calls.
				return this.Payments.Count > 0;
			}
			return false;
        }

        #endregion
    }
}
