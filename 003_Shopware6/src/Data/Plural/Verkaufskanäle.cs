/*
 * Loads sales channels through a search that adds their languages, currencies, shipping and
 * payment methods, each trimmed to its id. The static constructor installs Laden as the item
 * loader delegate. Laden returns the first match or null and, when caching, drops the ID from the
 * cache if nothing came back; it does not itself add a found channel to the cache. ErsterAktiver
 * scans the cache for the first channel whose Aktiv flag is set and keeps it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Filter;
using Shopware_6.Data.Singular;
using System;
using System.Collections.Generic;

namespace Shopware_6.Data.Plural
{
	public class Verkaufskanäle : Cacher<Verkaufskanal>
	{
		/// <summary>
		/// The associations pull in the related entities, and the includes below reduce each of
		/// them to its id.
		/// </summary>
		private static readonly string associations = BaseObject.CreateAssociations(
			"languages",
			"currencies",
			"shippingMethods",
			"paymentMethods"
		);

		private static readonly string includes = SearchHelper.CreateIncludes(
			(key: "language", value: new List<string> { "id" }),
			(key: "currency", value: new List<string> { "id" }),
			(key: "shipping_method", value: new List<string> { "id" }),
			(key: "payment_method", value: new List<string> { "id" })
		);

		public const string className = nameof(Verkaufskanäle);

		public static int CacheRefresh = Cacher.TagInSekunden;
		public static CacheMode CacheMode = CacheMode.Permanent;


		static Verkaufskanäle()
		{
			// This public Laden, which hides the base member with new, is what the delegate calls.
			LadeItemDlgt = new LadeItemDelegate(Laden);

			DictCacheTO.Add(typeof(Verkaufskanal), (CacheMode, CacheRefresh));
		}

		static Verkaufskanal dlgt4Laden(Guid id)
		{
			return AdminApi_Loader.Load<Verkaufskanal>(id, true);
		}

		public static new Verkaufskanal? Laden(Guid id, bool caching = true)
		{
			var filter = JsonSimpleFilter.CreateIDsFilterString(new string[] { GuidHelper.ToHexString(id) });
			try
			{
				var httpRequestMessage = HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, "search/sales-channel", SearchHelper.Join(new List<string> { filter, associations, includes }), out var httpRequestMessage2);

				// A found channel is returned without being written to the cache here.
				var response = HttpHelper.GetHttpResponseMessage_and_Object<List<Verkaufskanal>>(httpRequestMessage, httpRequestMessage2, out var kanäle, out var errorString, out var httpStatusCode, true);
				if (response == HttpHelper.ResultCode.Content)
				{
					if (kanäle?.Count > 0)
					{
						return kanäle[0];
					}
				}
				// An empty result and a non-Content code both clear the cached entry when caching
				// is on; a thrown exception skips that and just returns null.
				if (caching)
				{
					RemoveCachedItem(ref id);
				}
			}
			catch (Exception ex)
			{
				string errmsg = ex.Message;
			}
			return null;
		}

		public static Verkaufskanal[] Alle()
		{
			var (result, codeAndContent) = HttpHelper<Verkaufskanal>.AllObjects("sales-channel", SwDeliveryRangeUrl.Q500P1);
			return GetAllItems((result, codeAndContent));
		}

		static Verkaufskanal? ersterAktiver;

		public static Verkaufskanal ErsterAktiver
		{
			get
			{
				// The scan runs only while no channel is stored; once one is found it stays in the
				// static field, and later cache changes do not alter it here.
				if (ersterAktiver == null)
				{
					// Hole den ersten freigegebenen Kanal
					foreach (var vkProdukt in DictCacheTS.Values)
					{
						// Item2 of each cache value holds the channel, and "first" means first in
						// the enumeration order of the values.
						if (vkProdukt.Item2.Aktiv)
						{
							ersterAktiver = vkProdukt.Item2;
							break;
						}
					}
				}

				// If the cache holds no active channel, the getter throws ArgumentNullException
				// named after this property and scans again on the next call.
				return ersterAktiver ?? throw new ArgumentNullException(MethodNameHelper.CallerMemberName(className, nameof(ErsterAktiver)));
			}
		}

	}
}
