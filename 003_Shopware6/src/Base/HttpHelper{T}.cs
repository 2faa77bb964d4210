/*
 * Fetches a scope of objects from the API of the current Triade. The uri is HostApiUri plus scope
 * plus the text of an optional range, and the call goes to SyncHelper or AsyncHelper with the
 * given client. AllObjects takes a pooled JSON client with authorization and the default language
 * and runs the synchronous path.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using Shopware_6.Base;

namespace Shopware_6.Base
{
    public class HttpHelper<T>
    {
        #region SW Connection - No Async

        private static (HttpResponseMessage, Object) getObjects(string scope, HttpClient httpClient, SwDeliveryRangeUrl range = null)
        {
            var triade = Triade.Master;

            string uri = triade.HostApiUri + scope;
            if (range != null)
            {
                // The range object's string form is appended unchanged.
                uri += string.Format("{0}", range);
            }

            return SyncHelper.GetHelper(triade, httpClient, uri);
        }

        #endregion SW Connection - No Async

        #region SW Connection - Async

        private static async Task<(HttpResponseMessage, Object)> getObjectsAsync(string scope, HttpClient httpClient, SwDeliveryRangeUrl range = null)
        {
            var triade = Triade.Master;

            string uri = triade.HostApiUri + scope;
            if (range != null)
            {
                uri += string.Format("{0}", range);
            }

            return await AsyncHelper.GetHelperAsync(triade, httpClient, uri);
        }

        #endregion SW Connection - Async

        #region Public

        public static (HttpResponseMessage, Object) AllObjects(string scope, SwDeliveryRangeUrl range = null)
        {
            HttpClient httpClient = HttpHelper.GetHttpClientJson();

            return getObjects(scope, httpClient, range);
        }

        #endregion Public
    }
}
