/*
 * Gives cached access to rule entities. The static constructor registers the loader for single
 * rules and records the cache mode and refresh interval for Regel. Alle fetches page 1 with limit
 * 500 from the rule endpoint and passes the result to GetAllItems.
 */
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Singular;
using System;

namespace Shopware_6.Data.Plural
{
	public class Regeln : Cacher<Regel>
	{
		public static CacheMode CacheMode = CacheMode.Permanent;
		public static int CacheRefresh = Cacher.ZehnMinuteInSekunden;

		static Regeln()
		{
			LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);

			DictCacheTO.Add(typeof(Regel), (CacheMode, CacheRefresh));
		}

		static Regel dlgt4Laden(Guid id, bool caching = true)
		{
			// The caching argument is not forwarded; the loader is always called with true.
			return AdminApi_Loader.Load<Regel>(id, true);
		}


		public static Regel[] Alle()
		{
			var (result, codeAndContent) = HttpHelper<Regel>.AllObjects("rule", SwDeliveryRangeUrl.Q500P1);
			return GetAllItems((result, codeAndContent));
		}


	}
}
