/*
 * Reuses all of Nummernkreis for a sales-channel link. Its new constants hide the base ones only
 * by name, so the inherited ApiAlias and UrlTerm still return number-range.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using Shopware_6.Json;

namespace Shopware_6.Data.Singular
{
	public class NummernkreisVerkaufsKanal : Nummernkreis
	{
		#region Aliases

		public new const string StaticApiAlias = "number-range-sales-channel";
		public new const string StaticKeyAlias = "numberRangeSalesChannels";
		public new const string StaticOid = "numberRangeSalesChannelId";
		#endregion
	}
}
