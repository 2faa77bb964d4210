/*
 * Caches product units temporarily with a one-day refresh value and loads them singly through
 * dlgt4Laden or all at once through Alle.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;
using System;

namespace Shopware_6.Data.Plural
{
    public class Produkteinheiten : Cacher<Singular.Produkteinheit>
    {
        public static CacheMode CacheMode = CacheMode.Temporary;
        public static int CacheRefresh = Cacher.TagInSekunden;

        static Produkteinheiten()
        {
            LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);
            DictCacheTO.Add(typeof(Singular.Produkteinheit), (CacheMode, CacheRefresh));
        }

        private static Singular.Produkteinheit dlgt4Laden(Guid id, bool caching = true)
        {
            return AdminApi_Loader.Load<Singular.Produkteinheit>(id);
        }


        public static Singular.Produkteinheit[] Alle()
        {
            // Fetches the unit entity with the Q500P1 range setting and hands the result code and
            // list to GetAllItems.
            var (res, obj) = HttpHelper<Singular.Produkteinheit>.AllObjects("unit", SwDeliveryRangeUrl.Q500P1);
            return GetAllItems((res, obj));
        }
    }
}
