/*
 * Gives cached access to shipping methods. The static constructor registers the single-item loader
 * and the cache mode and refresh interval for Versandart. Alle fetches page 1 with limit 500 from
 * the shipping-method endpoint.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Singular;
using System;


namespace Shopware_6.Data.Plural
{
	public class Versandarten : Cacher<Versandart>
	{
		public const string StaticKeyAlias = "shippingMethods";

		/// <summary>
		/// new hides a CacheMode member of the base, and this value is the one the static
		/// constructor registers.
		/// </summary>
		public new static CacheMode CacheMode = CacheMode.Permanent;
		public static int CacheRefresh = Cacher.ZehnMinuteInSekunden;


		static Versandarten()
		{
			LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);
			DictCacheTO.Add(typeof(Versandart), (CacheMode, CacheRefresh));

		}

		static Versandart dlgt4Laden(Guid id, bool caching = true)
		{
			return AdminApi_Loader.Load<Versandart>(id, true);
		}

		public static Versandart[] Alle()
		{
			var (result, codeAndContent) = HttpHelper<Versandart>.AllObjects("shipping-method", SwDeliveryRangeUrl.Q500P1);
			return GetAllItems((result, codeAndContent));
		}
	}
}
