/*
 * Looks up product price records for a product, optionally narrowed by rule IDs.
 * GetProductPriceIDsByRuleIDs builds an equality filter and GetProductPriceIDs posts it to the
 * product-price search, asking only for id and productId. The IDs found are then handed to
 * AdminApi_Loader to load full Artikelpreis objects. A failed or empty search yields an empty
 * list, not an exception.
 */
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Filter;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Singular;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;

namespace Shopware_6.Data.Plural
{
	public static class Produktpreise
	{
		public static ReadOnlyCollection<Artikelpreis> GetAllProductPricesById(Guid productId)
		{
			// An empty rule array adds no ruleId condition, so the filter holds the product alone.
			return AdminApi_Loader.GetAllObjects<Artikelpreis>(GetProductPriceIDsByRuleIDs(productId, Array.Empty<Guid>()));
		}

		public static ReadOnlyCollection<Artikelpreis> GetAllProductPricesByRuleIds(Guid productId, Guid[] ruleIDs)
		{
			return AdminApi_Loader.GetAllObjects<Artikelpreis>(GetProductPriceIDsByRuleIDs(productId, ruleIDs));
		}

		public static Artikelpreis GetProductPrice(Guid productId)
		{
			return AdminApi_Loader.Load<Artikelpreis>(productId, true);
		}

		public static List<ProductPriceDataFilterHelper> GetProductPriceIDs(string filter = "")
		{
			string incl = SearchHelper.CreateIncludes("product_price", new List<string> { "id", "productId" });
			// The filter and the includes are joined into one request body; the second out value
			// is discarded.
			var httpRequestMessage = HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, "search/product-price", SearchHelper.Join(new List<string> { filter, incl }), out _);

			try
			{
				var httpClient = HttpHelper.GetHttpClientJson();
				using (var taskRequest = httpClient.SendAsync(httpRequestMessage))
				{
					// The client goes back to the pool as soon as the response arrives or the send
					// fails, before the body is read.
					try { taskRequest.Wait(); }
					finally { HttpHelper.ReturnHttpClientJson(httpClient, true); }
					// Result is read only after Wait has completed; if the send failed, Wait has
					// already thrown, and the outer catch turns that into an empty list.
					HttpResponseMessage httpResponseMessage = taskRequest.Result;

					// EnsureSuccessStatusCode throws for every non-success status, so the catch
					// below turns a failed search into an empty list.
					if (!httpResponseMessage.IsSuccessStatusCode)
					{
						var errors = AsyncHelper.DecodeHttpResponseMessage(httpResponseMessage);
						httpResponseMessage.EnsureSuccessStatusCode();
					}

					// A 204 response has no body to unpack and falls through to the empty list.
					if (httpResponseMessage.StatusCode != System.Net.HttpStatusCode.NoContent)
					{
						var task = httpResponseMessage.Content.ReadAsStringAsync();
						task.Wait();
						// DataArrayEntpacken turns the response JSON into the list of helper
						// objects.
						return SearchHelper<ProductPriceDataFilterHelper, ProductPriceFilterHelper>.DataArrayEntpacken(task.Result);
					}
				}
			}
			catch (Exception ex)
			{
				string errMsg = ex.Message;
			}
			return new List<ProductPriceDataFilterHelper>();
		}

		public static Guid[] GetProductPriceIDsByRuleIDs(Guid productID, Guid[] ruleIDs)
		{
			// The productId condition always comes first; each non-empty rule ID adds one ruleId
			// condition, so a product with two rules gives three tuples.
			var tupleList = new List<ValueTuple<string, object>>(1) {
				("productId", GuidHelper.ToHexString(productID))
			};
			for (int i = 0; i < ruleIDs.Length; i++)
			{
				// Guid.Empty entries are skipped, so an array holding only empty GUIDs filters by
				// product alone.
				if (ruleIDs[i] != Guid.Empty)
				{
					tupleList.Add(("ruleId", GuidHelper.ToHexString(ruleIDs[i])));
				}
			}

			string filter = JsonEqualsFilter.CreateFilterString(tupleList.ToArray());
			var dictProductPrice = GetProductPriceIDs(filter);

			int j = 0;
			// The helpers are copied into an IGuid array for GetIDs; with no matches the array is
			// empty and so is the result.
			var tmpArr = new IGuid[dictProductPrice.Count];
			foreach (var item in dictProductPrice)
			{
				tmpArr[j] = item;
				j++;
			}
			return GuidHelper.GetIDs(tmpArr);
		}
	}
}
