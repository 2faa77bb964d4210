/*
 * Represents a number range under the number-range alias: name, pattern, start value and global
 * flag. Its type, current state and sales-channel links are deserialized as nested objects when
 * the JSON contains them. Cache mode and refresh value come from the Nummernkreise collection, and
 * deleting and both save hooks return false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using Shopware_6.Json;
using System;
using static Newtonsoft.Json.JsonConvert;

namespace Shopware_6.Data.Singular
{
	public class Nummernkreis : Timestamps_CU, IObjectLoaderSupport, ICacher
	{
		#region Aliases

		public const string StaticApiAlias = "number-range";
		public const string StaticKeyAlias = "numberRanges";
		public const string StaticOid = "numberRangeId";
		public const string className = "Nummernkreis";

		#endregion

		// =======================================================

		#region Fields

		[JsonProperty("name")] public string Name = "";
		[JsonProperty("pattern")] public string Muster = "";
		[JsonProperty("typeId"), JsonConverter(typeof(CompressedGuidConverter))] public Guid TypId;
		[JsonProperty("global")] public bool Global;
		/// <summary>
		/// Start is the configured first value; the last value handed out is held separately in
		/// Status.LetzterWert.
		/// </summary>
		[JsonProperty("start")] public long Start;
		[JsonProperty("type")] public NummernkreisTyp Typ;
		[JsonProperty("state")] public NumberRangeState Status;
		/// <summary>
		/// Starts empty so the links can be iterated when the JSON has no such key.
		/// </summary>
		[JsonProperty("numberRangeSalesChannels")] public NummernkreisVerkaufsKanal[] NummernKreiseVerkaufsKanäle = new NummernkreisVerkaufsKanal[0];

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
