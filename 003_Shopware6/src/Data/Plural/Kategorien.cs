/*
 * Caches categories temporarily for a day and gives the cache a loader for single ids and a way to
 * fetch all of them.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;
using System;

namespace Shopware_6.Data.Plural
{
    public class Kategorien : Cacher<Singular.Kategorie>
    {
        public static CacheMode CacheMode = CacheMode.Temporary;
        public static int CacheRefresh = Cacher.TagInSekunden;

        static Kategorien()
        {
            LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);
            // The tuple is copied on registration, so later changes to the public fields above do
            // not reach the cache entry.
            DictCacheTO.Add(typeof(Singular.Kategorie), (CacheMode, CacheRefresh));
        }

        private static Singular.Kategorie dlgt4Laden(Guid id, bool caching = true)
        {
            return AdminApi_Loader.Load<Singular.Kategorie>(id);
        }


        public static Singular.Kategorie[] Alle()
        {
            var (res, obj) = HttpHelper<Singular.Kategorie>.AllObjects("category", SwDeliveryRangeUrl.Q500P1);
            return GetAllItems((res, obj));
        }
    }
}
