/*
 * Holds the current state of a number range: the last value handed out and the range it belongs
 * to, both as an id and, when present, as a nested Nummernkreis. Its cache mode comes from
 * Nummernkreise and its refresh value from Regeln. Deleting and both save hooks return false.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using Shopware_6.Json;
using System;

namespace Shopware_6.Data.Singular
{
	public class NumberRangeState : Timestamps_CU, IObjectLoaderSupport, ICacher
	{
		public const string className = "NumberRangeState";
		public const string StaticApiAlias = "number-range-state";

		[JsonProperty("lastValue")] public long LetzterWert;
		[JsonProperty("numberRange")] public Nummernkreis Nummernkreis;
		[JsonProperty("numberRangeId"), JsonConverter(typeof(CompressedGuidConverter))] public Guid NummernkreisId;

		public override CacheMode Cache => Data.Plural.Nummernkreise.CacheMode;

		[JsonIgnore] public int CacheRefresh => Regeln.CacheRefresh;
		[JsonIgnore] public string UrlTerm => StaticApiAlias;
		protected override bool Speichern_Modifizieren() => false;
		protected override bool Speichern_Neu() => false;
		public override bool Löschen() => false;
	}
}
