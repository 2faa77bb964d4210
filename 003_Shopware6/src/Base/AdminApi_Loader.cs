/*
 * Fetches objects from the admin API of Triade.Master by id and turns the JSON responses into
 * typed objects. Each loader creates an empty T only to read its UrlTerm, which gives the request
 * path. Single loads append "/" and the id to that path, while array loads insert the id into
 * UrlTerm as a format placeholder. The response token is read as an envelope whose "data" field
 * holds the object or the array. Objects implementing IObjectLoaderPostSupport get OnPostLoading
 * after they are read, and the overloads that take no client borrow one from HttpHelper's JSON
 * pool and return it in a finally block.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;

namespace Shopware_6.Base
{
    public static class AdminApi_Loader
    {
        /// <summary>
        /// Creates one T only so it can call its GetObject for each guid in order. Ids for which
        /// GetObject returns null are dropped, so the result can be shorter than guids; a null
        /// guids array throws on its Length.
        /// </summary>
        public static ReadOnlyCollection<T> GetAllObjects<T>(Guid[] guids) where T : IObjectLoaderSupport<T>, new()
        {
            var helper = new T();

            var list = new List<T>();
            for (int i = 0; i < guids.Length; i++)
            {
                var obj = helper.GetObject(guids[i]);
                if (obj is not null)
                    list.Add(obj);
            }
            return list.AsReadOnly();
        }

        /// <summary>
        /// The client comes from HttpHelper's JSON pool and is handed back afterwards, also when
        /// Load throws.
        /// </summary>
        public static T Load<T>(string objectId, bool caching = true) where T : class, IObjectLoaderSupport, new()
        {
            HttpClient httpClient = HttpHelper.GetHttpClientJson();
            try
            {
                return Load<T>(httpClient, objectId);
            }
            finally
            {
                HttpHelper.ReturnHttpClientJson(httpClient);
            }
        }

        /// <summary>
        /// The Guid is turned into the form GuidHelper.ToHexString produces, 32 lowercase hex
        /// digits with no dashes, before it goes into the URL.
        /// </summary>
        public static T Load<T>(Guid objectId, bool caching = true) where T : class, IObjectLoaderSupport, new()
        {
            HttpClient httpClient = HttpHelper.GetHttpClientJson();
            try
            {
                return Load<T>(httpClient, GuidHelper.ToHexString(objectId));
            }
            finally
            {
                HttpHelper.ReturnHttpClientJson(httpClient);
            }
        }

        /// <summary>
        /// Blocks on the async load until it finishes or the master cancellation token fires, in
        /// which case Wait throws; the client is returned either way.
        /// </summary>
        public static T[] LoadArray<T>(Guid objectId) where T : class, IObjectLoaderSupport, new()
        {
            HttpClient httpClient = HttpHelper.GetHttpClientJson();
            try
            {
                var value = LoadArrayAsync<T>(httpClient, objectId);
                value.Wait(Triade.Master.Cts.Token);
                return value.Result;
            }
            finally
            {
                HttpHelper.ReturnHttpClientJson(httpClient);
            }
        }

        /// <summary>
        /// Same id conversion as the Guid overload of Load, then the string overload does the
        /// request.
        /// </summary>
        public static async Task<T[]> LoadArrayAsync<T>(HttpClient httpClient, Guid objectId) where T : class, IObjectLoaderSupport, new()
        {
            return await LoadArrayAsync<T>(httpClient, GuidHelper.ToHexString(objectId));
        }

        public static async Task<T[]> LoadArrayAsync<T>(HttpClient httpClient, string objectId) where T : class, IObjectLoaderSupport, new()
        {
            T helper = new();
            var triade = Triade.Master;

            // UrlTerm is used as a composite format string here, so a "{0}" in it receives the id;
            // a term with no placeholder gives a URL without the id.
            var uri = triade.HostApiUri + string.Format(helper.UrlTerm, objectId);

            var (_, token) = await AsyncHelper.GetHelperAsync(triade, httpClient, uri);

            try
            {
                var x = (token as JObject);
                var ao = x?.ToObject<DataArrayObject<T>>();

                // A token that is not a JSON object, or a response without data, yields an empty
                // array rather than null.
                var array = ao?.Data ?? Array.Empty<T>();
                // The check is made on the helper instance, so items get OnPostLoading only when T
                // itself implements IObjectLoaderPostSupport.
                if (helper is IObjectLoaderPostSupport)
                    foreach (var item in array)
                        (item as IObjectLoaderPostSupport)?.OnPostLoading();

                return array;
            }
            catch (Exception e)
            {
                var logger = e.Message;
                throw;
            }
        }

        /// <summary>
        /// Unlike LoadArrayAsync, the id is appended after a slash and UrlTerm is used as it is.
        /// Returns null when the token is not a JSON object or carries no data.
        /// </summary>
        public static T Load<T>(HttpClient httpClient, string objectId, bool caching = true) where T : class, IObjectLoaderSupport, new()
        {
            T helper = new();
            var triade = Triade.Master;

            var(_, token) = SyncHelper.GetHelper(triade, httpClient, triade.HostApiUri + helper.UrlTerm + "/" + objectId);

            try
            {
                var x = (token as JObject);
                var ao = x?.ToObject<DataObject<T>>();
                var ret = ao?.Data;
                if(ret is IObjectLoaderPostSupport s)
                s.OnPostLoading();
                return ret;
            }
            catch (Exception e)
            {
                var logger = e.Message;
                throw;
            }
        }

        /// <summary>
        /// Async counterpart of the client-taking Load, building the same URL and reading the same
        /// envelope.
        /// </summary>
        public static async Task<T> LoadAsync<T>(HttpClient httpClient, string objectId, bool caching = true) where T : class, IObjectLoaderSupport, new()
        {
            T helper = new();
            var triade = Triade.Master;

            var (_, token) = await AsyncHelper.GetHelperAsync(triade, httpClient, triade.HostApiUri + helper.UrlTerm + "/" + objectId);
            
            try
            {
                var x = (token as JObject);
                var ao = x?.ToObject<DataObject<T>>();
                var data = ao?.Data;
                if(data is IObjectLoaderPostSupport s)
                    s.OnPostLoading();
                return data;
            }
            catch (Exception e)
            {
                var logger = e.Message;
                throw;
            }
        }

        /// <summary>
        /// Envelope matching a list response: the "data" array and the "total" count.
        /// </summary>
        public class DataArrayObject<T>
        {
            [JsonProperty("data")]
            public T[] Data;

            [JsonProperty("total")]
            public long Total;
        }

        public class DataObject<T>
        {
            [JsonProperty("data")]
            public T Data;
        }
        /// <summary>
        /// Used by GetAllObjects: an instance maps an id to its object, and a null result leaves
        /// that id out of the list.
        /// </summary>
        public interface IObjectLoaderSupport<T>
        {
            T GetObject(Guid id);
        }
    }
}
