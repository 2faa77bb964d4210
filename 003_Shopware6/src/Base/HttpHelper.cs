/*
 * Builds and sends synchronous requests to a shop API and pools the HttpClient objects that carry
 * them. CreateHttpRequestMessage yields two equal messages, so a 401 can be retried with the
 * unsent clone after OAuth2Security issues a new token. Clients come from three static queues: the
 * Get methods dequeue or create a client and set authorization and the default language header as
 * asked, and the Return methods put it back. The send helpers block on each task and map the
 * response to ResultCode, with Fehler_auspacken supplying the error text. Speichern_Neu and
 * AddUpdateTranslation run their POST and PATCH calls through this path.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.OAuth2;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Shopware_6.Base
{
    /// <summary>
    /// http request
    /// </summary>
    public enum HttpRequest
    { DELETE, GET, PATCH, POST, PUT }

    /// <summary>
    /// Error detail read from a failed response; Fehler_auspacken returns the first entry of a 400
    /// or 401 error body through this interface, and null for any other status.
    /// </summary>
    public interface IErrorDetailBase
    {
        string Code { get; }
        string Status { get; }
        string Detail { get; }
        JObject Meta { get; }
    }
}

namespace Shopware_6.Base
{
    public class HttpHelper
    {
        # region Fields (15)

        /// <summary>
        /// One shared PATCH method object, used by createHttpRequestMessage for HttpRequest.PATCH.
        /// </summary>
        private static readonly HttpMethod rmPatch = new HttpMethod("PATCH");

        [JsonIgnore]
        public const String className = "HttpHelper";

        public const string ContentTypeJson = "application/json";
        public const string ContentTypeVndApiJson = "application/vnd.api+json";
        public const string HeaderSwLangId = "sw-language-id";

        /// <summary>
        /// Query prefix joined to a uri by plain concatenation, so it fits only a uri that has no
        /// query of its own; ResponseBasic gives "?_response=basic".
        /// </summary>
        public const string Response = "?_response=";
        public const string ResponseBasic = Response + "basic";
        public const string ResponseDetail = Response + "detail";

        /// <summary>
        /// Empty, so CreateHttpClient adds no Accept-Encoding values.
        /// </summary>
        public static readonly string[] AcptEncoding = Array.Empty<string>();

        /// <summary>
        /// Filled by the first CreateHttpClient call with a non-empty host, and used as the host by
        /// every later call with an empty one.
        /// </summary>
        public static string BaseAddress = "";

        // Von außen einsetzbare Sprach-Ids

        /// <summary>
        /// SwLanguageId für ENG_DEFAULT
        /// </summary>
        public static string SwLanguageIdx = null;

        /// <summary>
        /// SwLanguageId für ENG_UK
        /// </summary>
        public static string SwLanguageId_ENG = null;

        /// <summary>
        /// SwLanguageId für FRA
        /// </summary>
        public static string SwLanguageId_FRE = null;

        /// <summary>
        /// SwLanguageId für DEU
        /// </summary>
        public static string SwLanguageId_GER = null;

        /// <summary>
        /// SwLanguageId für ESP
        /// </summary>
        public static string SwLanguageId_SPA = null;


        // Von außen einsetzbare Optionen

        /// <summary>
        /// Standardsprache automatisch als DefaultHeader setzen
        /// </summary>
        public static bool AutoAdd2DefaultHeader_SwLanguageId = false;

        /// <summary>
        /// Pooled clients that carry the default language header; used when mitStandardSprache is
        /// true.
        /// </summary>
        private static readonly ConcurrentQueue<HttpClient> ccqHttpClientJson = new ConcurrentQueue<HttpClient>();

        /// <summary>
        /// Pooled clients kept free of a language header, so that a request can set its own
        /// language.
        /// </summary>
        private static readonly ConcurrentQueue<HttpClient> ccqHttpClientJsonNew = new ConcurrentQueue<HttpClient>();

        /// <summary>
        /// Pool for the clients handed out by GetHttpClientVndJson.
        /// </summary>
        private static readonly ConcurrentQueue<HttpClient> ccqHttpClientVndJson = new ConcurrentQueue<HttpClient>();

        private static int httpClientJsonCount = 0;

        private static int httpClientVndJsonCount = 0;

        # endregion Fields

        /// <summary>
        /// Outcome of a send helper: Error covers failed sends and non-success statuses, NoContent
        /// is a 204 whose body is never read, and Content is a deserialized body, which may still
        /// be null.
        /// </summary>
        public enum ResultCode { Error = -1, NoContent = 0, Content = 1 };

        #region Content_SwLanguageId

        /// <summary>
        /// Creates a http request message. 
        /// </summary>
        /// <param name="method">Method of the call.</param>
        /// <param name="uri">Uri tof the call.</param>
        /// <param name="content">Additional content.</param>
        /// <returns>A Request message with attached content.</returns>
        public static HttpRequestMessage CreateHttpRequestMessage(HttpRequest method, string uri, string content, out HttpRequestMessage clone, bool addSwLanguageId = false, Guid? swLanguageID = null)
        {
            // Two separate but equal messages are built because HttpClient refuses to send one
            // message twice; the clone is kept for the retry after a 401 in the
            // GetHttpResponseMessage_and_* wrappers.
            clone = createHttpRequestMessage(method, uri, content, addSwLanguageId, swLanguageID);
            return createHttpRequestMessage(method, uri, content, addSwLanguageId, swLanguageID);
        }

        /// <summary>
        /// Unknown enum values fall back to GET. The uri is appended as text to
        /// Triade.Master.HostApiUri, so a Triade must exist first or Master throws
        /// NullReferenceException.
        /// </summary>
        private static HttpRequestMessage createHttpRequestMessage(HttpRequest method, string uri, string content, bool addSwLanguageId = false, Guid? swLanguageID = null)
        {
            var httpMethod = method switch
            {
                HttpRequest.DELETE => HttpMethod.Delete,
                HttpRequest.GET => HttpMethod.Get,
                HttpRequest.PATCH => rmPatch,
                HttpRequest.POST => HttpMethod.Post,
                HttpRequest.PUT => HttpMethod.Put,
                _ => HttpMethod.Get,
            };

            var result = new HttpRequestMessage
            {
                Method = httpMethod,
                RequestUri = new Uri(Triade.Master.HostApiUri + uri),
            };

            if (addSwLanguageId)
            {
                // An explicit id wins; without one the static SwLanguageIdx is used.
                result.Headers.Add(HttpHelper.HeaderSwLangId, swLanguageID == null ? HttpHelper.SwLanguageIdx : swLanguageID.Value.ToHexString());
            }

            // Null or whitespace-only content leaves the request without a body; any other content
            // is sent as application/json, not as the vnd type.
            if (!String.IsNullOrWhiteSpace(content))
            {
                result.Content = new StringContent(content)
                {
                    Headers =
                {
                    ContentType = new MediaTypeHeaderValue(HttpHelper.ContentTypeJson),
                }
                };
            }
            return result; //Kettenabfrage möglich!
        }

        #endregion Content_SwLanguageId

        #region Touch (Set/Get/Return)

        public static HttpClient GetHttpClientJson()
        { return GetHttpClientJson(true, true); }

        /// <summary>
        /// When mitAuthorisierung is true, each take sets the Authorization header anew from
        /// OAuth2Security; with false the client keeps whatever header it last had. The language
        /// header is added only for the language pool.
        /// </summary>
        public static HttpClient GetHttpClientJson(bool mitAuthorisierung, bool mitStandardSprache)
        {
            var optCCQ = mitStandardSprache ? ccqHttpClientJson : ccqHttpClientJsonNew;

            // A new client is made only when the dequeue finds the queue empty, so a concurrent
            // taker cannot leave this call without one.
            if (!optCCQ.TryDequeue(out HttpClient result))
            {
                //relevant if we want to change the base address
                result = CreateHttpClient(BaseAddress, mitAuthorisierung);
                httpClientJsonCount++;
            }

            if (mitAuthorisierung)
            {
                // CreateHttpClient always sets BaseAddress, so AbsoluteUri is available for the
                // token lookup.
                result.DefaultRequestHeaders.Authorization = OAuth2Security.GetAuthHeaderValue(result.BaseAddress.AbsoluteUri);
            }
            // The Contains check keeps a reused client from getting the header twice; an unset
            // SwLanguageIdx adds nothing.
            if (mitStandardSprache && !String.IsNullOrWhiteSpace(HttpHelper.SwLanguageIdx) && !result.DefaultRequestHeaders.Contains(HeaderSwLangId))
            {
                result.DefaultRequestHeaders.Add(HeaderSwLangId, HttpHelper.SwLanguageIdx);
            }

            return result;
        }

        /// <summary>
        /// mitStandardSprache must match the value used when the client was taken, so the client
        /// goes back to the pool it came from.
        /// </summary>
        public static void ReturnHttpClientJson(HttpClient httpClient, bool mitStandardSprache = true)
        {
            // A client entering the language-free pool must not carry a language header; the
            // assert fires only in debug builds, but the removal always runs.
            if (!mitStandardSprache && httpClient.DefaultRequestHeaders.Contains(HeaderSwLangId))
            {
                Debug.Assert(false, MethodNameHelper.CallerMemberName(className, nameof(ReturnHttpClientJson)), $"Der {nameof(HttpClient)} enthält einen Default-Sprachheader.");
                httpClient.DefaultRequestHeaders.Remove(HeaderSwLangId);
            }
            (mitStandardSprache ? ccqHttpClientJson : ccqHttpClientJsonNew).Enqueue(httpClient);
        }

        /// <summary>
        /// Made with an empty host, so the client uses BaseAddress; authorization is refreshed on
        /// each take, as in GetHttpClientJson.
        /// </summary>
        public static HttpClient GetHttpClientVndJson(bool mitAuthorisierung = true)
        {
            if (!ccqHttpClientVndJson.TryDequeue(out HttpClient result))
            {
                result = CreateHttpClient("", true);
                httpClientVndJsonCount++;
            }

            if (mitAuthorisierung)
            {
                result.DefaultRequestHeaders.Authorization = OAuth2Security.GetAuthHeaderValue(result.BaseAddress.AbsoluteUri);
            }
            return result;
        }

        /// <summary>
        /// Puts the client back for the next GetHttpClientVndJson call.
        /// </summary>
        public static void ReturnHttpClientVndJson(HttpClient httpClient)
        {
            ccqHttpClientVndJson.Enqueue(httpClient);
        }

        #endregion Touch (Set/Get/Return)

        #region Http ResponseMessages

        #region Allgemein

        /// <summary>
        /// Returns true only for a success status. Otherwise error holds the body when it parses to
        /// a JSON object, and EnsureSuccessStatusCode throws into the catch below, so the method
        /// returns false. A failed send or unparsable JSON ends the same way.
        /// </summary>
        public static bool GetHttpResponseMessage(HttpRequestMessage request, out JObject error)
        {
            error = null;
            try
            {
                HttpClient httpClient = GetHttpClientJson();

                using Task<HttpResponseMessage> task0 = httpClient.SendAsync(request);
                HttpResponseMessage responsMsg;
                try
                {
                    // Blocks until the send ends; a failure surfaces as an AggregateException and
                    // is caught below.
                    task0.Wait();
                    responsMsg = task0.Result;
                }
                finally
                {
                    // The client goes back to the pool before the response is read, also when the
                    // send fails; the response does not depend on the client.
                    ReturnHttpClientJson(httpClient);
                }

                if (responsMsg.IsSuccessStatusCode == true) { return true; }

                string responseContent_missing_Content_Disposition = AsyncHelper.DecodeHttpResponseMessage(responsMsg);

                if (!String.IsNullOrWhiteSpace(responseContent_missing_Content_Disposition))
                {
                    // A body that is a JSON array or scalar gives null here, since only a JObject
                    // is kept.
                    error = JsonConvert.DeserializeObject(responseContent_missing_Content_Disposition) as JObject;
                }
                responsMsg.EnsureSuccessStatusCode();
            }
            catch (Exception x)
            {
                string debug = x.Message;
            }

            return false;
        }

        #region Helferlein

        /// <summary>
        /// Sends on the given client, or on a pooled one with fresh authorization, and deserializes
        /// the whole body as T without unwrapping it. statusCode stays Conflict when no response
        /// arrives, so the 401 retry in the public wrapper does not start.
        /// </summary>
        [Obsolete]
        private static ResultCode getHttpResponseMessage_and_ArrayObject<T>(HttpRequestMessage request, out T value, out string plainErrorMsg, out HttpStatusCode statusCode, HttpClient optHttpClient = null, bool mitStandardSprache = true) where T : class, new()
        {
            plainErrorMsg = null;
            value = null;
            statusCode = HttpStatusCode.Conflict;

            try
            {
                HttpClient httpClient = optHttpClient ?? GetHttpClientJson(true, mitStandardSprache);

                using Task<HttpResponseMessage> task0 = httpClient.SendAsync(request);
                HttpResponseMessage responseMsg;
                try
                {
                    task0.Wait();
                    responseMsg = task0.Result;
                }
                finally
                {
                    // A client passed in by the caller is the caller's to return.
                    if (optHttpClient == null)
                    {
                        ReturnHttpClientJson(httpClient, mitStandardSprache);
                    }
                }
                statusCode = responseMsg.StatusCode;
                if (!responseMsg.IsSuccessStatusCode)
                {
                    // Only plainErrorMsg, the decoded body, reaches the caller.
                    IErrorDetailBase swError = Fehler_auspacken(responseMsg, out plainErrorMsg);
                    return ResultCode.Error;
                }
                // A 204 returns before the body is read, so value stays null.
                if (responseMsg.StatusCode == HttpStatusCode.NoContent)
                {
                    return ResultCode.NoContent;
                }
                Task<string> task1 = responseMsg.Content.ReadAsStringAsync();
                task1.Wait();

                value = JsonConvert.DeserializeObject<T>(task1.Result);

                return ResultCode.Content;
            }
            catch (Exception x)
            {
                string debug = x.Message;
            }
            return ResultCode.Error;
        }

        /// <summary>
        /// Same flow as the array variant, except that the pooled client is taken without
        /// refreshing authorization and the body is read as an ObjectJAH wrapper whose Data becomes
        /// value.
        /// </summary>
        private static ResultCode getHttpResponseMessage_and_Object<T>(HttpRequestMessage request, out T value, out string plainErrorMsg, out HttpStatusCode statusCode, HttpClient optHttpClient = null, bool mitStandardSprache = true) where T : class, new()
        {
            plainErrorMsg = null;
            value = null;
            statusCode = HttpStatusCode.Conflict;

            try
            {
                HttpClient httpClient = optHttpClient ?? GetHttpClientJson(false, mitStandardSprache);

                using Task<HttpResponseMessage> task0 = httpClient.SendAsync(request);
                HttpResponseMessage responseMsg;
                try
                {
                    task0.Wait();
                    responseMsg = task0.Result;
                }
                finally
                {
                    if (optHttpClient == null)
                    {
                        ReturnHttpClientJson(httpClient, mitStandardSprache);
                    }
                }
                statusCode = responseMsg.StatusCode;
                if (!responseMsg.IsSuccessStatusCode)
                {
                    IErrorDetailBase swError = Fehler_auspacken(responseMsg, out plainErrorMsg);
                    return ResultCode.Error;
                }
                if (responseMsg.StatusCode == HttpStatusCode.NoContent)
                {
                    return ResultCode.NoContent;
                }
                Task<string> task1 = responseMsg.Content.ReadAsStringAsync();
                task1.Wait();

                var wrJAH = JsonConvert.DeserializeObject<ObjectJAH<T>>(task1.Result);
                // A body of JSON null gives a null wrapper, so value is null while the result is
                // still Content.
                value = wrJAH?.Data;

                return ResultCode.Content;
            }
            catch (Exception x)
            {
                string debug = x.Message;
            }
            return ResultCode.Error;
        }

        [Obsolete]
        public static ResultCode GetHttpResponseMessage_and_ArrayObject<T>(HttpRequestMessage request, HttpRequestMessage clone, out T value, out string plainErrorMsg, out HttpStatusCode statusCode, bool mitStandardSprache = true) where T : class, new()
        {
            var result = getHttpResponseMessage_and_ArrayObject(request, out value, out plainErrorMsg, out statusCode, null, mitStandardSprache);

            if (result == ResultCode.Error)
            {
                // Only a 401 followed by a successful token request gets one retry. The retry is
                // sent as the clone because the first request message has already been used; any
                // other error stays Error.
                if (statusCode == HttpStatusCode.Unauthorized && OAuth2Security.RequestToken(out TokenStore token))
                {
                    HttpClient httpClient = GetHttpClientJson(true, mitStandardSprache);
                    try
                    {
                        // The new token goes both into the client's default headers and onto the
                        // clone itself.
                        httpClient.DefaultRequestHeaders.Authorization = token.AuthHeaderValue;

                        clone.Headers.Authorization = token.AuthHeaderValue;

                        // Passing the client in keeps the helper from returning it; the finally
                        // below returns it exactly once.
                        result = getHttpResponseMessage_and_ArrayObject(clone, out value, out plainErrorMsg, out statusCode, httpClient, mitStandardSprache);
                    }
                    finally
                    {
                        ReturnHttpClientJson(httpClient, mitStandardSprache);
                    }
                }
                else { result = ResultCode.Error; }
            }
            return result;
        }

        public static ResultCode GetHttpResponseMessage_and_Object<T>(HttpRequestMessage request, HttpRequestMessage clone, out T value, out string plainErrorMsg, out HttpStatusCode statusCode, bool mitStandardSprache = true, bool responseThrows = false) where T : class, new()
        {
            var result = getHttpResponseMessage_and_Object<T>(request, out value, out plainErrorMsg, out statusCode, null, mitStandardSprache);

            if (result == ResultCode.Error)
            {
                Uri requestUri = request.RequestUri;
                // Keeps the scheme, the authority and a trailing slash and drops the path and
                // query, so the token is requested for the host the request went to.
                string hostUri = requestUri.Scheme + "://" + requestUri.Authority + "/";
                if (statusCode == HttpStatusCode.Unauthorized && OAuth2Security.RequestToken(out TokenStore token, hostUri))
                {
                    HttpClient httpClient = GetHttpClientJson(true, mitStandardSprache);
                    try
                    {
                        httpClient.DefaultRequestHeaders.Authorization = token.AuthHeaderValue;

                        clone.Headers.Authorization = token.AuthHeaderValue;

                        result = getHttpResponseMessage_and_Object(clone, out value, out plainErrorMsg, out statusCode, httpClient, mitStandardSprache);
                    }
                    finally
                    {
                        ReturnHttpClientJson(httpClient, mitStandardSprache);
                    }
                }
                else { result = ResultCode.Error; }
            }

            // The exception carries the decoded error body and the last status; plainErrorMsg is
            // null when no response arrived.
            if (responseThrows && result == ResultCode.Error)
                throw new HttpRequestException(plainErrorMsg, null, statusCode);
            return result;
        }

        /// <summary>
        /// For a non-success response the body is decoded into plainErrorMsg, which is never null.
        /// Only a 400 or 401 body is mapped to a typed detail, using its first error.
        /// throwException raises HttpRequestException only when the body is non-empty. A success
        /// response gives an empty text and null.
        /// </summary>
        public static IErrorDetailBase Fehler_auspacken(HttpResponseMessage response, out string plainErrorMsg, bool throwException = false)
        {
            IErrorDetailBase result = null;
            if (!response.IsSuccessStatusCode)
            {
                plainErrorMsg = AsyncHelper.DecodeHttpResponseMessage(response) ?? "";

                if (plainErrorMsg.Length > 0)
                {
                    if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        var swError = JsonConvert.DeserializeObject<SwErrorBase<ErrorDetails_400>>(plainErrorMsg);
                        result = swError?.Errors?[0];
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        var swError = JsonConvert.DeserializeObject<SwErrorBase<ErrorDetails_401>>(plainErrorMsg);
                        result = swError?.Errors?[0];
                    }
                    else
                    {
                        var shopwareErrorDetails = JsonConvert.DeserializeObject(plainErrorMsg) as JObject;
                    }
                    if (throwException)
                    {
                        response.EnsureSuccessStatusCode();
                    }
                }
                return result;
            }

            plainErrorMsg = "";
            return result;
        }
        #endregion Helferlein

        #endregion Allgemein

        #endregion Http ResponseMessages

        /// <summary>
        /// An empty hostUri falls back to BaseAddress; if both are empty, new Uri throws
        /// UriFormatException. Every client made here accepts application/json.
        /// </summary>
        public static HttpClient CreateHttpClient(string hostUri = "", bool mitAuthorisation = true)
        {
            if (String.IsNullOrEmpty(hostUri))
            {
                hostUri = BaseAddress;
            }
            else if (String.IsNullOrEmpty(BaseAddress)) { BaseAddress = hostUri; }

            var result = new HttpClient
            {
                BaseAddress = new Uri(hostUri),
            };

            HttpRequestHeaders defaultRequestHeaders = result.DefaultRequestHeaders;

            defaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(HttpHelper.ContentTypeJson));
            foreach (var item in HttpHelper.AcptEncoding)
            {
                defaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue(item));
            }
            return result;
        }

        /// <summary>
        /// POSTs value, serialized with the Sw serializer, to uri with ?_response=basic and reads
        /// the response through the Object wrapper, outside the default-language pool. On Error the
        /// object's id is cleared with SetEmptyId and false is returned.
        /// </summary>
        public static bool Speichern_Neu<T>(string uri, T value, out T result) where T : class, IObjectId, new()
        {
            using StringWriter sw = new StringWriter();
            BaseObject.Create_SwSerializer(true).Serialize(new JsonTextWriter(sw), value);
            string newContent = sw.ToString();

            HttpRequestMessage a_Request, b_Clone = null;

            a_Request = CreateHttpRequestMessage(HttpRequest.POST, uri + ResponseBasic, newContent, out b_Clone);

            ResultCode resultCode = GetHttpResponseMessage_and_Object(a_Request, b_Clone, out result, out _, out HttpStatusCode statusCode, false);

            if (resultCode is ResultCode.Error)
            {
                value.SetEmptyId();
                return false;
            }

            // Reached only without Error. A 204 counts as success even with result null; any other
            // success needs a non-null result, so a 200 whose Data is null gives false.
            return statusCode == HttpStatusCode.NoContent ? resultCode != ResultCode.Error : resultCode != ResultCode.Error && result != null;
        }

        /// <summary>
        /// PATCHes the product with the given id, and the request carries its own language header
        /// taken from SwLanguageIdx. new Guid throws ArgumentNullException when that value is null
        /// and FormatException when it is not GUID text.
        /// </summary>
        public static bool AddUpdateTranslation<T>(string content, T value, out T result) where T : class, IObjectId, new()
        {
            var path = $"product/{value.Id.ToHexString()}";

            HttpRequestMessage a_Request, b_Clone = null;
            a_Request = CreateHttpRequestMessage(HttpRequest.PATCH, path, content, out b_Clone, true, new Guid(HttpHelper.SwLanguageIdx));

            // The request carries its language itself: a pooled client must not take it on as its default.
            ResultCode resultCode = GetHttpResponseMessage_and_Object(a_Request, b_Clone, out result, out _, out HttpStatusCode statusCode, false);

            // Same success rule as in Speichern_Neu, but the id is not cleared on failure.
            return statusCode == HttpStatusCode.NoContent ? resultCode != ResultCode.Error : resultCode != ResultCode.Error && result != null;
        }
    }
}
