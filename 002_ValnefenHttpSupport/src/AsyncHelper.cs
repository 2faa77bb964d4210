/*
 * Wraps HttpClient GET and send calls. A successful response comes back paired with its body
 * parsed as untyped JSON, and a failed one comes back with null in place of the body. A blocking
 * helper returns the raw body text of failed responses for error reporting. The Triade overload
 * takes its cancellation token from that instance's shared token source.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using Valnefen.HttpSupport.Base;

namespace Valnefen.HttpSupport
{
    public class AsyncHelper
    {
        public static async Task<(HttpResponseMessage, object)> GetHelperAsync(Triade triade, HttpClient httpClient, string requestUri)
        {
            return await GetHelperAsync(httpClient, requestUri, triade.Cts.Token);
        }

        /// <summary>
        /// The body is read only for a 2xx status. JsonConvert.DeserializeObject without a type
        /// yields a JObject, JArray or primitive value, so callers must cast. The response is
        /// returned undisposed to the caller.
        /// </summary>
        public static async Task<(HttpResponseMessage, object)> GetHelperAsync(HttpClient client, string requestUri, CancellationToken token)
        {
            var response = await client.GetAsync(requestUri, token);
            if (response.IsSuccessStatusCode)
            {
                string contentString = await response.Content.ReadAsStringAsync();
                return (response, JsonConvert.DeserializeObject(contentString));
            }
            return (response, null);
        }

        [Obsolete()]
        public static async Task<(HttpResponseMessage, object)> SendHelperAsync(HttpClient client, HttpRequestMessage request, CancellationToken token)
        {
            var response = await client.SendAsync(request, token);
            if (response.IsSuccessStatusCode)
            {
                string contentString = await response.Content.ReadAsStringAsync();
                return (response, JsonConvert.DeserializeObject(contentString));
            }
            return (response, null);
        }

        public static string DecodeHttpResponseMessage(HttpResponseMessage response)
        {
            // The success case returns null without touching the content; a failure blocks until
            // the body text is read.
            if (!response.IsSuccessStatusCode)
            {
                var resultStr = response.Content.ReadAsStringAsync();
                resultStr.Wait();
                return resultStr.Result;
            }
            return null;
        }
    }
}
