/*
 * Keeps a static cache of server objects of one type, keyed by id, and stamps each entry with the
 * UTC time it was stored. getAllItems turns a list response into typed objects and, unless the
 * type's cache mode is None, replaces the whole cache with them. A single lookup returns an entry
 * while it is younger than a refresh span; otherwise it reloads the object through LadeItemDlgt. A
 * cached object is replaced only when the incoming one is newer by its timestamps.
 */
using Shopware_6.Data.Interfaces;
using Shopware_6.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;

namespace Shopware_6.Data.Base
{
    /// <summary>
    /// Static fields belong to each closed generic type, so Cacher&lt;Hersteller&gt; and any other
    /// Cacher&lt;X&gt; hold separate dictionaries and delegates.
    /// </summary>
    public class Cacher<T> where T : class, ICacher, new()
    {
        /// <summary>
        /// Auf diesen Delegate muss der externe Lader verweisen
        /// </summary>
        public static LadeItemDelegate LadeItemDlgt = null;

        public delegate T LadeItemDelegate(Guid id, bool caching = true);

        /// <summary>
        /// Maps an id to (UTC time stored, object); freshness depends on the stored time, not on
        /// the object's own timestamps.
        /// </summary>
        static protected readonly Dictionary<Guid, (DateTime, T)> DictCacheTS = new();

        /// <summary>
        /// Maps a type to (cache mode, refresh seconds); here only typeof(T) is used as key, and a
        /// missing type is added with None and 0.
        /// </summary>
        static protected readonly Dictionary<Type, (CacheMode, int)> DictCacheTO = new();

        /// <summary>
        /// Entpackt eine untypisierte Antwort des Servers in eine typisierte Liste
        /// </summary>
        /// <param name="tuple">HTTPResponse vom Server</param>
        public static List<T> getAllItems((HttpResponseMessage, object) tuple)
        {
            // A throwaway instance, used only to read the type's Cache mode below.
            var val = new T();

            var allItems = new List<T>();
            var objc = tuple.Item2 as Newtonsoft.Json.Linq.JObject;
            if (objc != null && objc["data"] is Newtonsoft.Json.Linq.JArray jarr)
            {
                if (objc.TryGetValue("total", out var totalValue))
                {
                    int total = Convert.ToInt32(totalValue);
                    // With a total, items are read only when it is positive and equals the array
                    // length; total 120 against 100 items yields an empty list.
                    if (total > 0 && total == jarr.Count)
                    {
                        for (int i = 0; i < total; i++)
                        {
                            var item = jarr[i].ToObject<T>();
                            if (item != null)
                            {
                                allItems.Add(item);
                            }
                        }
                    }
                }
                else // the api sometimes sends a lacking total-count - we manage it instead...
                {
                    var count = jarr.Count;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            // Each element is read as a wrapper: its Attribute holds the fields,
                            // and its Id is set on the item through UpdateId.
                            var jObject = jarr[i] as Newtonsoft.Json.Linq.JObject;
                            var jsonFull2 = jObject?.ToObject<VndJson>();

                            var item = jsonFull2?.Attribute?.ToObject<T>();
                            if (item != null)
                            {
                                item.UpdateId(jsonFull2.Id);
                                allItems.Add(item);
                            }
                        }
                    }
                }
            }

            // The cache is cleared even when the list came back empty, so an unreadable or
            // mismatched response also empties it.
            if (val.Cache != CacheMode.None)
            {
                ClearCache();
                foreach (T item in allItems)
                {
                    AddUpdateCachedItem(item);
                }
            }

            return allItems;
        }

        /// <summary>
        /// Returns 1 when the object is added and -1 when it replaces an entry. Returns 0 when
        /// nothing changes: empty id, mode None, or a cached copy that is not older.
        /// </summary>
        public static int AddUpdateCachedItem(T nValue)
        {
            if (nValue.Id == Guid.Empty)
            {
                return 0;
            }

            CacheMode mod;
            if (DictCacheTO.TryGetValue(typeof(T), out var cmVal))
            {
                mod = cmVal.Item1;
            }
            else
            {
                // The assert fires only in debug builds; the type is then registered as None, so
                // later calls skip caching without asserting.
                Debug.Assert(false, $"Der Datentyp '{typeof(T)}' wird mit 'CacheMode.None' aufgenommen.\rBitte den Datentyp im Code registrieren!");
                mod = CacheMode.None;
                DictCacheTO.Add(typeof(T), new(CacheMode.None, 0));
            }

            if (mod == CacheMode.None)
            {
                return 0;
            }

            if (DictCacheTS.TryGetValue(nValue.Id, out var xValue))
            {
                var val = xValue.Item2;

                // The cached copy is replaced when it has no updatedAt, or when its updatedAt is
                // before the newcomer's updatedAt (or the newcomer's createdAt if that is null).
                // Cached 10:00 against a new createdAt of 11:00 replaces; a newcomer with neither
                // time compares false and is skipped.
                if (val.Aktualisiert == null || val.Aktualisiert < (nValue.Aktualisiert ?? nValue.Erstellt))
                {
                    DictCacheTS[nValue.Id] = new(DateTime.UtcNow, nValue);
                    return -1;
                }

                return 0;
            }

            DictCacheTS.Add(nValue.Id, new(DateTime.UtcNow, nValue));
            return 1;
        }

        public static bool AddUpdateCachedItemsList(List<T> values)
        {
            return AddUpdateCachedItems(values.ToArray());
        }

        /// <summary>
        /// Applies the rules of AddUpdateCachedItem to each value. Returns true if at least one
        /// entry was added or replaced, and false for null, empty input or mode None.
        /// </summary>
        public static bool AddUpdateCachedItems(T[] values)
        {
            if (values == null || values.Length == 0)
            {
                return false;
            }

            CacheMode mod;
            if (DictCacheTO.TryGetValue(typeof(T), out var cmVal))
            {
                mod = cmVal.Item1;
            }
            else
            {
                Debug.Assert(false, $"Der Datentyp '{typeof(T)}' wird mit 'CacheMode.None' aufgenommen.\rBitte den Datentyp im Code registrieren!");
                mod = CacheMode.None;
                DictCacheTO.Add(typeof(T), new(CacheMode.None, 0));
            }

            if (mod == CacheMode.None)
            {
                return false;
            }

            bool flag = false;
            foreach (var nValue in values)
            {
                if (nValue.Id == Guid.Empty)
                {
                    continue;
                }

                if (DictCacheTS.TryGetValue(nValue.Id, out var xValue))
                {
                    var val = xValue.Item2;
                    if (val.Aktualisiert == null || val.Aktualisiert < (nValue.Aktualisiert ?? nValue.Erstellt))
                    {
                        DictCacheTS[nValue.Id] = new(DateTime.UtcNow, nValue);
                        flag = true;
                    }
                }
                else
                {
                    DictCacheTS.Add(nValue.Id, new(DateTime.UtcNow, nValue));
                    flag = true;
                }
            }

            return flag;
        }

        public static void ClearCache()
        {
            DictCacheTS.Clear();
        }

        public static T[] GetAllItems((HttpResponseMessage, object) tuple)
        {
            return getAllItems(tuple).ToArray();
        }

        /// <summary>
        /// With cacheRefresh 600, an entry stored 5 minutes ago is returned and one stored 15
        /// minutes ago is reloaded; with -1 no entry is ever fresh enough.
        /// </summary>
        public static T GetCachedValue_or_Reload(Guid? id, int cacheRefresh)
        {
            if (id == null)
                return null;

            T value = null;
            if (DictCacheTS.TryGetValue(id.Value, out var xValue))
            {
                value = xValue.Item2;
                if (xValue.Item1 >= DateTime.UtcNow.AddSeconds(-cacheRefresh))
                {
                    return value;
                }
            }

            // A copy, because RemoveCachedItem takes the id by ref.
            Guid id1o = id.Value;
            value = LadeItemDlgt?.Invoke(id1o, caching: true);

            // A null result, whether the loader returned null or no loader is set, removes the
            // entry, so the next call tries to load again.
            if (value == null)
            {
                _ = RemoveCachedItem(ref id1o);
            }
            else
            {
                _ = AddUpdateCachedItem(value);
            }

            return value;
        }

        /// <summary>
        /// Never loads. The refresh span comes from the type's registered entry and is 0 when the
        /// type is unregistered, which in effect needs ignoreTimestamp to return anything.
        /// </summary>
        public static T GetCachedValue(Guid id, bool ignoreTimestamp = false)
        {
            int cachRefr = 0;
            if (DictCacheTO.TryGetValue(typeof(T), out var cmVal))
            {
                cachRefr = cmVal.Item2;
            }

            T value;
            if (DictCacheTS.TryGetValue(id, out var xValue))
            {
                value = xValue.Item2;
                if (ignoreTimestamp || xValue.Item1 >= DateTime.UtcNow.AddSeconds(-cachRefr))
                {
                    return value;
                }
            }

            return null;
        }

        public static bool RemoveCachedItem(ref Guid id)
        {
            if (DictCacheTS.ContainsKey(id))
            {
                _ = DictCacheTS.Remove(id);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Swaps each element in place for its cached or reloaded instance, using the element's own
        /// CacheRefresh; elements that resolve to null stay as they were.
        /// </summary>
        public static void Replace_Stub2Instance(T[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                T element = values[i];
                T instance = GetCachedValue_or_Reload(element.Id, element.CacheRefresh);
                if (instance != null)
                {
                    values[i] = instance;
                }
            }
        }
    }
}
