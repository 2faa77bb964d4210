/*
 * Gives cached access to currencies. The static constructor registers the single-item loader and
 * the cache mode and refresh interval for Währung. Alle fetches page 1 with limit 500 from the
 * currency endpoint.
 */
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Singular;
using System;



namespace Shopware_6.Data.Plural
{
	public class Währungen : Cacher<Währung>
	{
		public static int CacheRefresh = Cacher.ZehnMinuteInSekunden;
		/// <summary>
		/// new hides a CacheMode member of the base; the static constructor registers this value.
		/// </summary>
		public new static CacheMode CacheMode = CacheMode.Permanent;

		public const string StaticKeyAlias = "currencies";

		static Währungen()
		{
			LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);
			DictCacheTO.Add(typeof(Währung), (CacheMode, CacheRefresh));
		}

		static Währung dlgt4Laden(Guid id, bool caching = true)
		{
			return AdminApi_Loader.Load<Währung>(id, true);
		}

		public static Währung[] Alle()
		{
			var (result, codeAndContent) = HttpHelper<Währung>.AllObjects("currency", SwDeliveryRangeUrl.Q500P1);
			return GetAllItems((result, codeAndContent));
		}
	}
}
