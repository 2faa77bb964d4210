/*
 * Builds and sends JSON HTTP requests synchronously over pooled HttpClient instances. Clients come
 * from two concurrent queues: one whose clients carry the language header from SwLanguageIdx, and
 * one without it. GetHttpClientJson takes or creates a client, and ReturnHttpClientJson puts it
 * back into the matching queue, so both calls should get the same language flag. Requests are
 * built against Triade.Master.HostApiUri, so a Triade must exist before CreateHttpRequestMessage
 * runs. The send helpers block on the task and report the outcome through a bool or ResultCode
 * plus out values.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Valnefen.HttpSupport.Base
{
    public class HttpHelper
    {
        private static readonly HttpMethod rmPatch = new HttpMethod("PATCH");

        public const string ContentTypeJson = "application/json";
        public const string ContentTypeVndApiJson = "application/vnd.api+json";

        public const string HeaderSwLangId = "sw-language-id";
        /// <summary>
        /// Empty, so the loop in CreateHttpClient adds no Accept-Encoding header.
        /// </summary>
        public readonly static string[] AcptEncoding = new string[] { };

        /// <summary>
        /// These start with '?', so they can only be appended to a path that has no query string
        /// yet.
        /// </summary>
        public const string Response = "?_response=";
        public const string ResponseBasic = "?_response=basic";
        public const string ResponseDetail = "?_response=detail";

        [JsonIgnore] private static readonly string className = "HttpHelper";
        
        /// <summary>
        /// Shared default host for new clients; CreateHttpClient fills it from the first non-empty
        /// host it is given while it is still empty.
        /// </summary>
        public static string BaseAddress = "";

        
        
        /// <summary>
        /// Value of the sw-language-id header on clients from the language queue, and on requests
        /// built without an explicit id; null or blank means pooled clients get no header.
        /// </summary>
        public static string SwLanguageIdx = null;
        public static string SwLanguageId_ENG = null;
        public static string SwLanguageId_FRE = null;
        public static string SwLanguageId_GER = null;
        public static string SwLanguageId_SPA = null;
        public static bool AutoAdd2DefaultHeader_SwLanguageId = false;

        /// <summary>
        /// Pool for clients that carry the language header; ccqHttpClientJsonNew holds those
        /// without it.
        /// </summary>
        private static readonly ConcurrentQueue<HttpClient> ccqHttpClientJson = new ConcurrentQueue<HttpClient>();
        private static readonly ConcurrentQueue<HttpClient> ccqHttpClientJsonNew = new ConcurrentQueue<HttpClient>();
        private static readonly ConcurrentQueue<HttpClient> ccqHttpClientVndJson = new ConcurrentQueue<HttpClient>();

        private static int httpClientJsonCount = 0;
        private static int httpClientVndJsonCount = 0;

        public static HttpClient GetHttpClientJson() => GetHttpClientJson(true, true);

        /// <summary>
        /// mitAuthorisierung only matters when the queue is empty and a new client is created; a
        /// pooled client keeps whatever Authorization header it was built with. The language header
        /// is added only if absent, so reuse never duplicates it. Changing SwLanguageIdx later does
        /// not update a client that already has the header.
        /// </summary>
        public static HttpClient GetHttpClientJson(bool mitAuthorisierung, bool mitStandardSprache)
        {
            var queue = mitStandardSprache ? ccqHttpClientJson : ccqHttpClientJsonNew;
            if (!queue.TryDequeue(out HttpClient httpClient))
            {
                httpClient = CreateHttpClient(BaseAddress, mitAuthorisierung);
                httpClientJsonCount++;
            }

            if (mitStandardSprache && !string.IsNullOrWhiteSpace(SwLanguageIdx) && !httpClient.DefaultRequestHeaders.Contains(HeaderSwLangId))
            {
                httpClient.DefaultRequestHeaders.Add(HeaderSwLangId, SwLanguageIdx);
            }

            return httpClient;
        }

        /// <param name="mitStandardSprache">
        ///     Aus dem HttpClient wird die Header-Eigenschaft <see cref="HeaderSwLangId"/> entfernt
        /// </param>
        public static void ReturnHttpClientJson(HttpClient httpClient, bool mitStandardSprache = true)
        {
            // Strips the header before pooling into the no-language queue, so a client that picked
            // it up elsewhere does not hand it to the next caller of that queue.
            if (!mitStandardSprache && httpClient.DefaultRequestHeaders.Contains(HeaderSwLangId))
            {
                httpClient.DefaultRequestHeaders.Remove(HeaderSwLangId);
            }

            var queue = mitStandardSprache ? ccqHttpClientJson : ccqHttpClientJsonNew;
            queue.Enqueue(httpClient);
        }
        /// <summary>
        /// Error for a failed status or any exception, NoContent for 204, Content when the body was
        /// deserialized.
        /// </summary>
        public enum ResultCode { Error = -1, NoContent=0, Content=1}
        
        /// <summary>
        /// Builds two separate, identical messages because an HttpRequestMessage can be sent only
        /// once; the caller can send the clone on a retry.
        /// </summary>
        public static HttpRequestMessage CreateHttpRequestMessage(HttpRequest method, string uri, string content, out HttpRequestMessage clone, bool addSwLanguageId = false, Guid? swLanguageID = null)
        {
            clone = createHttpRequestMessage(method, uri, content, addSwLanguageId, swLanguageID);
            return createHttpRequestMessage(method, uri, content, addSwLanguageId, swLanguageID);
        }

        private static HttpRequestMessage createHttpRequestMessage(HttpRequest method, string uri, string content, bool addSwLanguageId = false, Guid? swLanguageID = null)
        {
            // Any enum value outside the five known ones falls back to GET.
            HttpMethod httpMethode = method == HttpRequest.DELETE ? HttpMethod.Delete
                                   : method == HttpRequest.GET ? HttpMethod.Get
                                   : method == HttpRequest.PATCH ? rmPatch
                                   : method == HttpRequest.POST ? HttpMethod.Post
                                   : method == HttpRequest.PUT ? HttpMethod.Put
                                   : HttpMethod.Get;
            // The path is joined to HostApiUri as plain text, so one of them must supply the
            // separating slash. Triade.Master throws when no Triade has been created.
            var request = new HttpRequestMessage
            {
                Method = httpMethode,
                RequestUri = new Uri(Triade.Master.HostApiUri + uri)
            };

            // An explicit id is written as 32 lowercase hex digits in the byte order of
            // GuidHelper.ToByteArray; without one the header takes SwLanguageIdx.
            if (addSwLanguageId)
                request.Headers.Add(HeaderSwLangId, !swLanguageID.HasValue ? SwLanguageIdx : GuidHelper.ToHexString(swLanguageID.Value));

            // Blank content leaves the request without a body, as GET and DELETE need.
            if (!string.IsNullOrWhiteSpace(content))
                request.Content = new StringContent(content)
                {
                    Headers =
                        {
                            ContentType = new MediaTypeHeaderValue(ContentTypeJson)
                        }
                };

            return request;
        }

        /// <summary>
        /// Returns true only for a 2xx status. For other statuses the error body is parsed into
        /// error when it is a JSON object; an array gives null through the as cast.
        /// EnsureSuccessStatusCode then throws, and the catch turns that into false, so error is
        /// kept while the exception text is dropped.
        /// </summary>
        public static bool GetHttpResponseMessage(HttpRequestMessage request, out JObject error)
        {
            error = null;
            try
            {
                var httpClient = GetHttpClientJson();
                using var respTsk = httpClient.SendAsync(request);
                respTsk.Wait();
                var response = respTsk.Result;
                // The client goes back to the pool before the status is checked, since the
                // response no longer needs it.
                ReturnHttpClientJson(httpClient, true);

                if (response.IsSuccessStatusCode)
                {
                    return true;
                }

                var errorStr = AsyncHelper.DecodeHttpResponseMessage(response);
                if (!string.IsNullOrWhiteSpace(errorStr))
                {
                    error = JsonConvert.DeserializeObject(errorStr) as JObject;
                }
                response.EnsureSuccessStatusCode();
            }
            catch (Exception exc)
            {
                var test = exc.Message;
            }
            return false;
        }

        [Obsolete]
        static ResultCode getHttpResponseMessage_and_ArrayObject<T>(HttpRequestMessage request, out T value, out string plainErrorMsg, out HttpStatusCode statusCode, HttpClient optHttpClient = null, bool mitStandardSprache = true) where T : class, new()
        {
            plainErrorMsg = null;
            value = default;
            statusCode = HttpStatusCode.Conflict;

            try
            {
                var httpClient = optHttpClient ?? GetHttpClientJson(true, mitStandardSprache);
                using var respTsk = httpClient.SendAsync(request);
                respTsk.Wait();
                var response = respTsk.Result;
                if (optHttpClient == null)
                    ReturnHttpClientJson(httpClient, mitStandardSprache);

                statusCode = response.StatusCode;
                if (!response.IsSuccessStatusCode)
                {
                    return ResultCode.Error;
                }

                if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    return ResultCode.NoContent;
                }

                using var contentTsk = response.Content.ReadAsStringAsync();
                contentTsk.Wait();
                value = JsonConvert.DeserializeObject<T>(contentTsk.Result);
                return ResultCode.Content;
            }
            catch (Exception exc)
            {
                plainErrorMsg = exc.Message;
            }
            return ResultCode.Error;
        }

        /// <summary>
        /// A caller-supplied client is used as is and never pooled, so its owner keeps it;
        /// otherwise a pooled client is taken and returned with the same language flag. statusCode
        /// stays Conflict when sending throws, and plainErrorMsg then holds the exception message.
        /// </summary>
        public static ResultCode GetHttpResponseMessage_and_Object<T>(HttpRequestMessage request, out T value, out string plainErrorMsg, out HttpStatusCode statusCode, HttpClient optHttpClient = null, bool mitStandardSprache = true) where T : class, new()
        {
            plainErrorMsg = null;
            value = default;
            statusCode = HttpStatusCode.Conflict;

            try
            {
                var httpClient = optHttpClient ?? GetHttpClientJson(true, mitStandardSprache);
                using var respTsk = httpClient.SendAsync(request);
                respTsk.Wait();
                var response = respTsk.Result;
                if (optHttpClient== null)
                    ReturnHttpClientJson(httpClient, mitStandardSprache);

                statusCode = response.StatusCode;
                if (!response.IsSuccessStatusCode)
                {
                    return ResultCode.Error;
                }

                // 204 counts as a success status, so it must be split off before reading; value
                // stays null in that case.
                if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    return ResultCode.NoContent;
                }

                using var contentTsk = response.Content.ReadAsStringAsync();
                contentTsk.Wait();
                // A body that does not match T throws inside the try and ends as Error, with
                // statusCode already holding the success code.
                value = JsonConvert.DeserializeObject<T>(contentTsk.Result);

                return ResultCode.Content;
            }
            catch (Exception exc)
            {
                plainErrorMsg = exc.Message;
            }
            return ResultCode.Error;
        }


        public static HttpClient CreateHttpClient(string hostUri="", bool mitAuthorisation = true)
        {
            // An empty argument falls back to BaseAddress; the first non-empty host seen while
            // BaseAddress is empty becomes the default for later clients.
            if (string.IsNullOrEmpty(hostUri))
                hostUri = BaseAddress;
            else if (string.IsNullOrEmpty(BaseAddress))
                BaseAddress = hostUri;

            var httpClient = new HttpClient();
            // With no host at all the client has no BaseAddress, so it can only send absolute
            // URIs.
            if (!string.IsNullOrWhiteSpace(hostUri))
            {
                httpClient.BaseAddress = new Uri(hostUri);
            }

            var defaultRequestHeaders = httpClient.DefaultRequestHeaders;
            defaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(ContentTypeJson));
            foreach (var item in AcptEncoding)
            {
                defaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue(item));
            }

            // Basic credentials come from a value decrypted at runtime from an embedded encrypted
            // string, then encoded as ASCII and Base64.
            if (mitAuthorisation)
            {
                var phrase = Fenvito.Security.Basis.PublicCryptoClass.DecryptStringBase64(":iXWIQt8KeQwdYt6Lkh9lsg0yByCXr5MAJKc0aQ8wVkX4fCuko6WDRii3KUVW1HDm");
                var value = System.Convert.ToBase64String(Encoding.ASCII.GetBytes(phrase));
                defaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", value);
            }
            return httpClient;
        }
    }
}
