/*
 * Caches media folders temporarily with a ten-minute refresh value; single ids reload through
 * dlgt4Laden and Alle fetches every folder.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Filter;
using System;

namespace Shopware_6.Data.Plural
{
    public class MedienOrdners : Cacher<Singular.MediumOrdner>
    {
        public static CacheMode CacheMode = CacheMode.Temporary;
        public static int CacheRefresh = Cacher.ZehnMinuteInSekunden;
        /// <summary>
        /// Runs once, before a static member declared in this class is first used, so the loader
        /// and cache settings are in place before Alle returns anything.
        /// </summary>
        static MedienOrdners()
        {
            LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);
            DictCacheTO.Add(typeof(Singular.MediumOrdner), (CacheMode, CacheRefresh));
        }

        private static Singular.MediumOrdner dlgt4Laden(Guid id, bool caching = true)
        {
            return AdminApi_Loader.Load<Singular.MediumOrdner>(id);
        }

        public static Singular.MediumOrdner[] Alle()
        {
            var (res, obj) = HttpHelper<Singular.MediumOrdner>.AllObjects("media-folder", SwDeliveryRangeUrl.Q500P1);
            return GetAllItems((res, obj));
        }
    }
}
