/*
 * Searches orders through the admin API's search/order endpoint. Laden fetches one order by id
 * with its line items, billing address and deliveries attached. AlleNeuenBestellungIDs_abrufen
 * builds a created-or-updated date filter and passes it to GetOrderIDs, which returns only the
 * ids.
 */
using Newtonsoft.Json;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Filter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Shopware_6.Data.Plural
{
    public class Bestellungen
    {
        /// <summary>
        /// Association part of every single-order search, built from the three key aliases so the
        /// response embeds them.
        /// </summary>
        static readonly string associations = Shopware_6.Base.BaseObject.CreateAssociations(new string[] {
            BestellPositionen.StaticKeyAlias,
            RechnungsAdresse.StaticKeyAlias,
            Lieferungen.StaticKeyAlias
        });

        static readonly string includes = "";


        /// <summary>
        /// Returns the first search hit only when the call reports content and the list is
        /// non-empty; no match, another result code or any exception gives null.
        /// </summary>
        public static Singular.Bestellung Laden(Guid id, bool caching = true)
        {
            var filter = JsonSimpleFilter.CreateIDsFilterString(new[] { id.ToHexString() });
            try
            {
                var reqMsg = HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, "search/order",
                    SearchHelper.Join(new List<string> { filter, associations, includes }), out var httpContent);

                var result = HttpHelper.GetHttpResponseMessage_and_Object(reqMsg, httpContent, out List<Singular.Bestellung> objB, out _, out _, responseThrows: true);

                if (objB?.Count > 0 && result == HttpHelper.ResultCode.Content)
                {
                    var o = objB[0];
                    var q = o.Bestellpositionen;
                    var ra = o.StandardRechnungsAdresse;
                    var sa = o.StandardLieferadresse;
                    return o;
                }
            }
            catch (Exception ex)
            {
                var s = ex.Message;
            }

            return null;
        }

        public static List<DataFilterHelper> GetOrderIDs(string filter = "")
        {
            // Has no catch, so with responseThrows set any failure reaches the caller; a
            // non-content result gives null, not an empty list.
            var reqMsg = HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, "search/order", filter, out var httpContent);
            var result = HttpHelper.GetHttpResponseMessage_and_Object(reqMsg, httpContent,
                out List<Filter.DataFilterHelper> bestellids, out _, out _, responseThrows: true);
            return (result == HttpHelper.ResultCode.Content) ? bestellids : null;
        }

        public static Guid[] AlleNeuenBestellungIDs_abrufen(DateTime? lastCreated, DateTime? lastUpdated)
        {
            // A missing timestamp becomes DateTime.MinValue, so that side of the filter matches
            // orders of any age.
            DateTime dtC = lastCreated ?? DateTime.MinValue;
            DateTime dtU = lastUpdated ?? DateTime.MinValue;

            string dt_cr = dtC.ToUniversalTime().ToString("s");
            string dt_up = dtU.ToUniversalTime().ToString("s");

            // Joined with or: an order is returned if it was created since dtC or updated since
            // dtU, even when only one of them holds.
            var filter = JsonMultiFilter.CreateFilterString(JsonMultiFilter.MultiFilterOp.or,
                new List<string>{
                        DataFilterHelper.Filter_MinMax("createdAt", dt_cr, Timestamps_CU.C_MaxDate, 1, 100),  //Hole alle neuen Bestellungen
                        DataFilterHelper.Filter_MinMax("updatedAt", dt_up, Timestamps_CU.C_MaxDate, 1, 100)   //Hole alle updated Bestellungen
                 }, segment: true);
            filter = SearchHelper.Join(new List<string> { new DataFilterHelper.SwFilterHeader(100, 1).ToString(), filter });

            var a = GetOrderIDs(filter);
            if (a == null)
                return Array.Empty<Guid>();
            return a.Select(oo => oo.Guid).ToArray();
        }
    }
}
