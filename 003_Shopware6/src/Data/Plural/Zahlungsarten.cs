/*
 * Gives cached access to payment methods. The static constructor registers the single-item loader
 * and the cache mode and refresh interval for Zahlungsart. Alle fetches page 1 with limit 500 from
 * the payment-method endpoint.
 */
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using System;

namespace Shopware_6.Data.Plural
{
	public class Zahlungsarten : Cacher<Zahlungsart>
	{
		public const string StaticKeyAlias = "paymentMethods";

		public static CacheMode CacheMode = CacheMode.Permanent;
		public static int CacheRefresh = Cacher.ZehnMinuteInSekunden;

		static Zahlungsarten()
		{
			LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);
			DictCacheTO.Add(typeof(Zahlungsart), (CacheMode, CacheRefresh));
		}

		static Zahlungsart dlgt4Laden(Guid id, bool caching = true)
		{
			// The caching argument is not forwarded; the loader is always called with true.
			return AdminApi_Loader.Load<Zahlungsart>(id, true);
		}

		public static Zahlungsart[] Alle()
		{
			var (result, codeAndContent) = HttpHelper<Zahlungsart>.AllObjects("payment-method", SwDeliveryRangeUrl.Q500P1);
			return GetAllItems((result, codeAndContent));
		}
	}
}
