/*
 * Caches manufacturers permanently with a ten-minute refresh value, loading single items through
 * dlgt4Laden and the full list through Alle.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;
using System;

namespace Shopware_6.Data.Plural
{
    public class HerstellerListe : Cacher<Singular.Hersteller>
    {
        public static int CacheRefresh = Cacher.ZehnMinuteInSekunden;
        public static CacheMode CacheMode = CacheMode.Permanent;

        static HerstellerListe()
        {
            // Set before the registration so the cache has a loader for this type whenever it
            // needs a manufacturer by id.
            LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);
            DictCacheTO.Add(typeof(Singular.Hersteller), (CacheMode, CacheRefresh));
        }

        private static Singular.Hersteller dlgt4Laden(Guid id, bool caching = true)
        {
            return AdminApi_Loader.Load<Singular.Hersteller>(id);
        }

        public static Singular.Hersteller[] Alle()
        {
            var (res, obj) = HttpHelper<Singular.Hersteller>.AllObjects("product-manufacturer", SwDeliveryRangeUrl.Q500P1);
            return GetAllItems((res, obj));
        }
    }
}
