/*
 * Supplies country records through the Cacher base in the same way as the country-state list: a
 * per-id admin API loader is hooked in statically along with cache settings, and Alle fetches
 * every country from the country endpoint.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;
using System;

namespace Shopware_6.Data.Plural
{
    /// <summary>
    /// Country list, cached temporarily for 24 hours.
    /// </summary>
    public class Länder : Cacher<Singular.Land>
    {
        public static CacheMode CacheMode = CacheMode.Temporary;
        public static int CacheRefresh = Cacher.TagInSekunden;

        static Länder()
        {
            LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);
            // Registers the Land cache settings once, in the static constructor.
            DictCacheTO.Add(typeof(Singular.Land), (CacheMode, CacheRefresh));
        }

        private static Singular.Land dlgt4Laden(Guid id, bool caching = true)
        {
            return AdminApi_Loader.Load<Singular.Land>(id);
        }


        public static Singular.Land[] Alle()
        {
            // The response pair is passed on as one tuple to GetAllItems, whose array is returned.
            var (res, obj) = HttpHelper<Singular.Land>.AllObjects("country", SwDeliveryRangeUrl.Q500P1);
            return GetAllItems((res, obj));
        }
    }
}
