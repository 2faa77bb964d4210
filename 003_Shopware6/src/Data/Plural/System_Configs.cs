/*
 * Caches system configuration entries and lets callers find one by its configuration key. Alle
 * loads every entry and fills a key-to-id map. GetSystem_Config looks the key up in that map and
 * fetches the entry through the cache, so it only finds keys after Alle has run.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;
using System;
using System.Collections.Generic;

namespace Shopware_6.Data.Plural
{
    public class System_Configs : Cacher<Singular.System_Config>
    {
        /// <summary>
        /// Maps configuration key to entry id; it is filled only by Alle and, being static, lives
        /// as long as the process.
        /// </summary>
        static SortedDictionary<string, Guid> _dictKeyValue = new SortedDictionary<string, Guid>();

        public static int CacheRefresh = Cacher.ZehnMinuteInSekunden;
        public static CacheMode CacheMode = CacheMode.Permanent;

        static System_Configs()
        {
            LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);
            DictCacheTO.Add(typeof(Singular.System_Config), (CacheMode, CacheRefresh));
        }

        private static Singular.System_Config dlgt4Laden(Guid id, bool caching = true)
        {
            return AdminApi_Loader.Load<Singular.System_Config>(id);
        }

        public static Singular.System_Config[] Alle()
        {
            var (res, obj) = HttpHelper<Singular.System_Config>.AllObjects("system-config", SwDeliveryRangeUrl.Q500P1);
            var lo = GetAllItems((res, obj));
            foreach (var o in lo) 
            {
                // A key seen again, for example on a second Alle call, overwrites its id instead
                // of throwing on Add.
                if(_dictKeyValue.ContainsKey(o.ConfigurationKey))
                {
                    _dictKeyValue[o.ConfigurationKey] = o.Id;
                }
                else
                {
                    _dictKeyValue.Add(o.ConfigurationKey, o.Id);
                }
            }
            return lo;
        }

        public static Singular.System_Config GetSystem_Config(string key)
        {
            if (_dictKeyValue.TryGetValue(key, out Guid id))
                return GetCachedValue_or_Reload(id, CacheRefresh);

            return null;
        }
    }
}
