using Newtonsoft.Json;
using System;

namespace Shopware_6.Data.Singular
{
	/// <summary>
	/// Hilfsklasse für die Bündelung der (Netto-)Preisansätze.
	/// </summary>
	public class Prozente_Hilfsklasse
	{
		/// <summary>
		/// Preisansatz Netto.
		/// </summary>
		[JsonProperty("net")]
		public decimal Netto;

		/// <summary>
		/// Preisansatz Brutto.
		/// </summary>
		[JsonProperty("gross")]
		public decimal Brutto;

		/// <summary>
		/// Derives net from gross. For example, 119.00 / 1.19 gives 100.00. The tax argument is a
		/// factor, not a percentage.
		/// </summary>
		public void SetBrutto_Netto(decimal brutto, decimal tax = 1.19M, int decimals = 2)
        {
			Brutto = brutto;
			Netto = Math.Round(brutto / tax, decimals);
		}

		/// <summary>
		/// Derives gross from net. For example, 10.00 * 1.19 gives 11.90, rounded to the given
		/// decimals using banker's rounding by default.
		/// </summary>
		public void SetNetto_Brutto(decimal netto, decimal tax = 1.19M, int decimals = 2)
		{
			Netto = netto;
			Brutto = Math.Round(netto * tax, decimals);
		}
	}
}
