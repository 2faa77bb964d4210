/*
 * Caches customers temporarily with a ten-minute refresh value and registers the admin API loader
 * used for single ids.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;
using System;

namespace Shopware_6.Data.Plural
{
    public class Kunden : Cacher<Singular.Kunde>
    {
        public static int CacheRefresh = Cacher.ZehnMinuteInSekunden;
        public static CacheMode CacheMode = CacheMode.Temporary;

        static Kunden()
        {
            LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);
            DictCacheTO.Add(typeof(Singular.Kunde), (CacheMode, CacheRefresh));
        }

        private static Singular.Kunde dlgt4Laden(Guid id, bool caching = true)
        {
            return AdminApi_Loader.Load<Singular.Kunde>(id);
        }

        public static Singular.Kunde[] Alle()
        {
            // Requests every customer entity with the Q500P1 range setting and lets GetAllItems
            // turn the result code and list into the array.
            var (res, obj) = HttpHelper<Singular.Kunde>.AllObjects("customer", SwDeliveryRangeUrl.Q500P1);
            return GetAllItems((res, obj));
        }
    }
}
