/*
 * Supplies country-state records through the Cacher base: the static constructor hooks in a per-id
 * admin API loader and registers cache settings, and Alle pulls the full list from the
 * country-state endpoint.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;
using System;

namespace Shopware_6.Data.Plural
{
    /// <summary>
    /// Country-state list, cached temporarily for 24 hours.
    /// </summary>
    public class Bundesländer : Cacher<Singular.Bundesland>
    {
        public static CacheMode CacheMode = CacheMode.Temporary;
        public static int CacheRefresh = Cacher.TagInSekunden;

        /// <summary>
        /// Field initializers run before this body, so the registration reads the values above at
        /// first use; later changes to them don't reach it.
        /// </summary>
        static Bundesländer()
        {
            LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);
            // Registers cache mode and lifetime for Bundesland once per process.
            DictCacheTO.Add(typeof(Singular.Bundesland), (CacheMode, CacheRefresh));
        }

        private static Singular.Bundesland dlgt4Laden(Guid id, bool caching = true)
        {
            return AdminApi_Loader.Load<Singular.Bundesland>(id);
        }


        public static Singular.Bundesland[] Alle()
        {
            var (res, obj) = HttpHelper<Singular.Bundesland>.AllObjects("country-state", SwDeliveryRangeUrl.Q500P1);
            return GetAllItems((res, obj));
        }
    }
}
