/*
 * Caches salutations: single reloads go through dlgt4Laden, the full list through Alle.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;
using System;

namespace Shopware_6.Data.Plural
{
    public class Anreden : Cacher<Singular.Anrede>
    {
        public static CacheMode CacheMode = CacheMode.Temporary;
        public static int CacheRefresh = Cacher.TagInSekunden;

        /// <summary>
        /// Runs once, on first use of a member declared here; the field initializers above run
        /// first, so the registered tuple holds their values.
        /// </summary>
        static Anreden()
        {
            LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);
            DictCacheTO.Add(typeof(Singular.Anrede), (CacheMode, CacheRefresh));
        }

        private static Singular.Anrede dlgt4Laden(Guid id, bool caching = true)
        {
            return AdminApi_Loader.Load<Singular.Anrede>(id);
        }


        public static Singular.Anrede[] Alle()
        {
            var (res, obj) = HttpHelper<Singular.Anrede>.AllObjects("salutation", SwDeliveryRangeUrl.Q500P1);
            return GetAllItems((res, obj));
        }
    }
}
