using Newtonsoft.Json;
using Shopware_6.Data.Base;
using Shopware_6.Data.Plural;
using Shopware_6.Json;
using System;

namespace Shopware_6.Data.Singular
{
	/// <summary>
	/// Price for one currency. List and regulation prices nest the same type.
	/// </summary>
	public class ErweiterterArtikelpreis : Prozente_Hilfsklasse
	{
		[JsonProperty("currencyId"), JsonConverter(typeof(CompressedGuidConverter))]
		public Guid WährungId;

		[JsonProperty("linked")]
		public bool BruttoNettoVerknüpft = true;

		[JsonProperty("listPrice")]
		public ErweiterterArtikelpreis? ListPrice;

		[JsonProperty("percentage")]
		public Prozente_Hilfsklasse? ProzentualerAufpreis;
		
		[JsonProperty("regulationPrice")]
		public ErweiterterArtikelpreis? RegulationPrice;

		/// <summary>
		/// Returns 0 if valid and 1 for a missing currency. A nested failure is scaled, e.g. a list
		/// price without currency gives 1000*1 = 1000. The list price is checked first; a valid one
		/// leaves the regulation price to be checked.
		/// </summary>
		public int Check()
        {
            if (WährungId == Guid.Empty) return 1;
            int listenFehler = ListPrice?.Check() ?? 0;
            if (listenFehler != 0) return 1000 * listenFehler;
            if (RegulationPrice != null) return 2000 * RegulationPrice.Check();

            return 0;
        }
	}
}
