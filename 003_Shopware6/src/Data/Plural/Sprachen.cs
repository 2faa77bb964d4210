/*
 * Loads languages through a search that joins each language with its locale and trims the response
 * to a few fields, keeping the results in the Cacher cache. The static constructor installs
 * ladenEx as the item loader delegate and registers the cache mode and CacheRefresh for Sprache.
 * AlleEx replaces the whole cache with one search result, while Alle uses the paged list endpoint.
 * Laden reads through the cache.
 */
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Filter;
using Shopware_6.Data.Singular;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shopware_6.Data.Plural
{
	public class Sprachen : Cacher<Sprache>
	{
		public const string StaticKeyAlias = "languages";

		/// <summary>
		/// Requests the locale association so each language comes back with its locale object.
		/// </summary>
		const string associations = @"""associations"":{""locale"":{}}";
		/// <summary>
		/// Includes per entity name cut the response fields: locale keeps id and code, language
		/// keeps id, name, localeId and the nested locale.
		/// </summary>
		static readonly string includes = SearchHelper.CreateIncludes(
				(key: "locale", value: new List<string> { "id", "code" }),
				(key: "language", value: new List<string> { "id", "name", "localeId" , "locale"})
		);

		public static int CacheRefresh = Cacher.TagInSekunden;
		public static CacheMode CacheMode = CacheMode.Permanent;

		static Sprachen()
		{
			LadeItemDlgt = new LadeItemDelegate(ladenEx);

			DictCacheTO.Add(typeof(Sprache), (CacheMode, CacheRefresh));
		}

		static Sprache dlgt4Laden(Guid id, bool caching = true)
		{
			return AdminApi_Loader.Load<Sprache>(id, true);
		}

		static Sprache? ladenEx(Guid id, bool caching = true)
		{
			// The ID filter holds a single hex ID, so only the first match is used.
			var filter = JsonSimpleFilter.CreateIDsFilterString(new string[] { GuidHelper.ToHexString(id) });
			try
			{
				var httpRequestMessage = HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, "search/language", SearchHelper.Join(new List<string> { filter, associations, includes }), out var httpRequestMessage2);
				var response = HttpHelper.GetHttpResponseMessage_and_Object<List<Sprache>>(httpRequestMessage, httpRequestMessage2, out var sprachenListe, out var errorString, out var httpStatusCode, false);
				// Only a Content result with at least one entry returns a language; an empty list
				// or any other result code falls through, drops the ID from the cache and returns
				// null.
				if (response == HttpHelper.ResultCode.Content)
				{
					if (sprachenListe?.Count > 0)
					{
						var sprache = sprachenListe[0];

						// With caching on, the fresh object adds or replaces the cached entry for
						// its ID.
						if (caching)
						{
							AddUpdateCachedItem(sprache);
						}
						return sprache;
					}
				}
				if (caching)
				{
					// The cache then holds no entry for an ID that the search did not return.
					RemoveCachedItem(ref id);
				}
			}
			catch (Exception ex)
			{
				// A thrown exception skips the cache removal and ends in a null result, leaving
				// any cached entry in place.
				string errmsg = ex.Message;
			}
			return null;
		}

		public static Sprache[] Alle()
		{
			var (result, codeAndContent) = HttpHelper<Sprache>.AllObjects("language", SwDeliveryRangeUrl.Q500P1);
			return GetAllItems((result, codeAndContent));
		}


		public static Sprache[] AlleEx()
		{
			try
			{
				var searchString = SearchHelper.Join(new List<string> { associations, includes });
				var httpRequestMessage = HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, "search/language", searchString, out var httpRequestMessage2);
				var response = HttpHelper.GetHttpResponseMessage_and_Object<List<Sprache>>(httpRequestMessage, httpRequestMessage2, out var sprachenListe, out var errorString, out var httpStatusCode, false);
				if (response == HttpHelper.ResultCode.Content)
				{
					// The cache is cleared only after a Content response, so a failed search keeps
					// the old entries, while an empty successful list leaves the cache empty.
					Cacher<Sprache>.DictCacheTS.Clear();
					if (sprachenListe?.Count > 0)
					{
						var objects = sprachenListe.ToArray();
						// All results go into the cache in one call, and the same array is
						// returned.
						AddUpdateCachedItems(objects);
						return objects;
					}
				}
			}
			catch (Exception ex)
			{
				string errmsg = ex.Message;
			}
			return Array.Empty<Sprache>();
		}


		public static Sprache? Laden(Guid? id, bool caching = true)
		{
			// Reads through the shared cache using CacheRefresh; the caching argument plays no
			// part here, and a null id is handed through as is.
			return GetCachedValue_or_Reload(id, CacheRefresh);
		}
	}
}
