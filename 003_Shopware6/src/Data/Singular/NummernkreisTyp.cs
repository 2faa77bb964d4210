/*
 * Represents a number range type under the number-range-type alias, with a display name, a
 * technical name and a global flag. When present in the JSON, it also holds its ranges,
 * sales-channel links and state. It shares the cache mode and refresh value of Nummernkreise, and
 * deleting and both save hooks return false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using Shopware_6.Json;

namespace Shopware_6.Data.Singular
{
	public class NummernkreisTyp : Timestamps_CU, IObjectLoaderSupport, ICacher
	{
		#region Aliases

		public const string StaticApiAlias = "number-range-type";
		public const string StaticKeyAlias = "type";
		public const string StaticOid = "numberRangeTypeId";
		public const string className = "Nummernkreis";

		#endregion

		#region Fields
		[JsonProperty("typeName")] public string Name = "";
		[JsonProperty("technicalName")] public string TechnischerName = "";
		[JsonProperty("global")] public bool Global;
		/// <summary>
		/// Unlike in Nummernkreis, these arrays have no default and stay null when the JSON omits
		/// them.
		/// </summary>
		[JsonProperty("numberRanges")] public Nummernkreis[] Bereiche;
		[JsonProperty("numberRangeSalesChannels")] public NummernkreisVerkaufsKanal[] NummernKreiseVerkaufsKanäle;
		[JsonProperty("state")] public NumberRangeState Status;


		[JsonIgnore] public int CacheRefresh => Nummernkreise.CacheRefresh;
		#endregion

		#region IObjectLoaderSupport
		[JsonIgnore] public override string ApiAlias => StaticApiAlias;
		[JsonIgnore] public override CacheMode Cache => Nummernkreise.CacheMode;
		[JsonIgnore] public string UrlTerm => StaticApiAlias;
		protected override bool Speichern_Modifizieren() => false;
		protected override bool Speichern_Neu() => false;
		public override bool Löschen() => false;
		#endregion
	}
}
