/*
 * Describes one order delivery: the ids of the order, shipping address and shipping method, plus
 * the earliest and latest shipping dates. GetLieferadresse fetches a delivery by sending a POST
 * with a filter to the search endpoint. It deserializes the reply through LieferAdresseJAH and
 * keeps only the first entry. The shipping method is loaded lazily and held in a private field.
 * Saving and deleting return false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shopware_6.Data.Singular
{
	public class Lieferdaten : Timestamps_CU, IObjectLoaderSupport
	{
		// =======================================================

		#region Constructors

		public Lieferdaten() { }

		#endregion

		// =======================================================

		#region Fields

		public const string className = "Lieferdaten";
		public const string StaticApiAlias = "order-delivery";
		public const string StaticKeyAlias = "order_delivery";

		[JsonProperty("orderId"), JsonConverter(typeof(CompressedGuidConverter))] public Guid BestellungId;
		[JsonProperty("shippingOrderAddressId"), JsonConverter(typeof(CompressedGuidConverter))] public Guid LieferadresseId;
		[JsonProperty("shippingMethodId"), JsonConverter(typeof(CompressedGuidConverter))] public Guid VersandartId;
		[JsonProperty("shippingDateEarliest")] public DateTime VersandFrühestens;
		[JsonProperty("shippingDateLatest")] public DateTime VersandSpätestens;

		private Versandart versandart;
		#endregion

		// =======================================================

		#region Properties

		[JsonIgnore] public override string ApiAlias => StaticApiAlias;
		/// <summary>
		/// The first read loads the method by VersandartId and stores it. Later reads reuse it even
		/// if VersandartId has changed since, and a null result is tried again on the next read.
		/// </summary>
		[JsonIgnore] public Versandart Versandart => versandart ?? (versandart = Singular.Versandart.Laden(VersandartId));
		#endregion

		// =======================================================

		#region IObjectLoaderSupport

		[JsonIgnore] public override CacheMode Cache => CacheMode.None;
		public string UrlTerm => "search/order-delivery";

		protected override bool Speichern_Modifizieren() => false;
		protected override bool Speichern_Neu() => false;

		public override bool Speichern() => false;
		public override bool Löschen() => false;
		#endregion

		// =======================================================

		#region Methods

		public static Lieferdaten GetLieferadresse(string filter = "")
		{
			// über die Suche holen
			var httpRequest = Shopware_6.Base.HttpRequest.POST;
			var urlTerm = "search/order-delivery";
			// The single filter is wrapped in a list and joined by SearchHelper.Join into the
			// request body.
			var query = SearchHelper.Join(new List<string>() { filter });
			var request = Shopware_6.Base.HttpHelper.CreateHttpRequestMessage(httpRequest, urlTerm, query, out _);
			try
			{
				var c = Shopware_6.Base.HttpHelper.GetHttpClientJson();

				using (var task = c.SendAsync(request))
				{
					// The client goes back to the pool right after the response arrives or the
					// send fails, before the body is read.
					try { task.Wait(); }
					finally { Shopware_6.Base.HttpHelper.ReturnHttpClientJson(httpClient: c, mitStandardSprache: true); }
					var response = task.Result;

					// A failed status becomes an exception in EnsureSuccessStatusCode, which the
					// outer catch absorbs, so the caller just receives null.
					if (!response.IsSuccessStatusCode)
					{
						var result = AsyncHelper.DecodeHttpResponseMessage(response);
						response.EnsureSuccessStatusCode();
					}
					// A 204 reply has no body to parse and falls through to return null.
					if (response.StatusCode != System.Net.HttpStatusCode.NoContent)
					{
						var task2 = response.Content.ReadAsStringAsync();
						task2.Wait();

						var jah = JsonConvert.DeserializeObject<LieferAdresseJAH>(task2.Result);

						// Only the first match is returned; a null parse result or a count of zero
						// gives null.
						return jah?.Count > 0 ? jah.Data[0] : null;
					}
				}
			}
			catch (Exception ex)
			{
				var einz = ex.Message;
			}
			return null;
		}
		#endregion
	}

	public class LieferAdresseJAH : JArrayHelperBase
	{
		[JsonProperty("data")] public Lieferdaten[] Data { get; set; } = new Lieferdaten[0];
	}
}
