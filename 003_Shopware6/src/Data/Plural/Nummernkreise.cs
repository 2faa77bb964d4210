/*
 * Reads number ranges through the search/number-range endpoint, asking for their type and
 * sales-channel links. Alle and Laden post the same request, Laden adding an id filter. The cache
 * instead reloads single items through dlgt4Laden and the admin API loader, so those reloads do
 * not use this association list. Number ranges are registered with no caching.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shopware_6.Data.Plural
{
    public class Nummernkreise : Cacher<Singular.Nummernkreis>
    {
        /// <summary>
        /// Attached to both searches so each number range arrives with its type and its
        /// sales-channel assignments.
        /// </summary>
        static readonly string associations = Shopware_6.Base.BaseObject.CreateAssociations(new string[] {
            "type",
            "numberRangeSalesChannels"});

        public static CacheMode CacheMode = CacheMode.None;
        public static int CacheRefresh = Cacher.KeinCache;

        static Nummernkreise()
        {
            LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);
            DictCacheTO.Add(typeof(Singular.Nummernkreis), (CacheMode, CacheRefresh));
        }

        private static Singular.Nummernkreis dlgt4Laden(Guid id, bool caching=true)
        {
            return AdminApi_Loader.Load<Singular.Nummernkreis>(id);
        }

        /// <summary>
        /// With an empty filter the search is unfiltered; on no hits, a non-content result or any
        /// exception the result is an empty array.
        /// </summary>
        public static Singular.Nummernkreis[] Alle()
        {
            var filterString = "";
            var includes = "";
            
            try
            {
                var reqMsg = HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, "search/number-range",
                    SearchHelper.Join(new List<string> { filterString, associations, includes }), out var httpContent);

                var result = HttpHelper.GetHttpResponseMessage_and_Object(reqMsg, httpContent,
                    out List<Singular.Nummernkreis> objB, out _, out _, responseThrows: true);

                if (objB?.Count > 0 && result == HttpHelper.ResultCode.Content)
                {
                    return objB.ToArray();
                }
            }
            catch (Exception ex)
            {
                var s = ex.Message;
            }

            return Array.Empty<Singular.Nummernkreis>();
        }

        /// <summary>
        /// Same search narrowed to one id; returns the first hit, or null when nothing matches or
        /// the request fails.
        /// </summary>
        public static Singular.Nummernkreis Laden(Guid id, bool caching = true)
        {
            // The id goes in as a one-element list in hex form.
            var filterString = Filter.JsonSimpleFilter.CreateIDsFilterString(new[] { id.ToHexString() });
            var includes = "";

            try
            {
                var reqMsg = HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, "search/number-range",
                    SearchHelper.Join(new List<string> { filterString, associations, includes }), out var httpContent);

                var result = HttpHelper.GetHttpResponseMessage_and_Object(reqMsg, httpContent,
                    out List<Singular.Nummernkreis> objB, out _, out _, responseThrows: true);

                if (objB?.Count > 0 && result == HttpHelper.ResultCode.Content)
                {
                    return objB[0];
                }
            }
            catch (Exception ex)
            {
                var s = ex.Message;
            }

            return null;
        }
    }
}
