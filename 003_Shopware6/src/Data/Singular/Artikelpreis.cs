/*
 * Holds one product price entry of the admin API: the product and rule it belongs to, the quantity
 * range it applies to, and the prices per currency. A changed entry is saved as a PATCH of the
 * serialized object, a new one goes through HttpHelper.Speichern_Neu, and deletion is refused. The
 * matching rule is fetched on first access and kept in the instance.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Json;
using System;
using System.IO;
using System.Net;
using System.Net.Http;

namespace Shopware_6.Data.Singular
{
	public class Artikelpreis : Timestamps_CU, IObjectLoaderSupport, Shopware_6.Base.AdminApi_Loader.IObjectLoaderSupport<Artikelpreis>
	{
		[JsonIgnore] public const string className = nameof(Artikelpreis);
		/// <summary>
		/// Filled lazily by the Regel property; once set, it is returned even if RegelId changes
		/// later.
		/// </summary>
		private Regel? regel = null;

		public static readonly Reflektor stcReflektor = new Reflektor(typeof(Artikelpreis));

		public const string StaticApiAlias = $"product-price";
		public const string StaticKeyAlias = $"product_price";

		[JsonProperty("productId"), JsonConverter(typeof(CompressedGuidConverter))]
		public Guid ArtikelId;
		
		[JsonProperty("quantityStart")]
		public long? PreisAb;

		[JsonProperty("quantityEnd")]
		public long? PreisBis;

		[JsonProperty("price")]
		public ErweiterterArtikelpreis[]? Preise;

		[JsonProperty("ruleId"), JsonConverter(typeof(CompressedGuidConverter))]
		public Guid RegelId;

		private readonly Reflektor2 reflektor2 = new Reflektor2();

		[JsonIgnore]
		public Reflektor Reflektor
		{
			get { return stcReflektor; }
		}

		[JsonIgnore]
		public override string ApiAlias
		{
			get { return StaticApiAlias; }
		}

		[JsonIgnore]
		public override CacheMode Cache
		{
			get { return CacheMode.None; }
		}

		[JsonIgnore]
		public Regel? Regel 
		{
			get 
			{
				Guid? rID = RegelId;

				// RegelId is never null when it is widened to Guid?, so Regel.Laden always gets a
				// value; a null result is not stored, so a failed load is retried on the next
				// access.
				return regel ??= Regel.Laden(rID);
			}
		}

		[JsonIgnore]
		public string UrlTerm
		{
			get { return StaticApiAlias; }
		}

		protected override bool Speichern_Modifizieren()
		{
			string json = SwSerializer(true);

			#region Tests

            try
			{
				StreamWriter sw = File.CreateText(@"D:\product_price.json");
				sw.Write(json);
				sw.Flush();
				sw.Close();
			}
            catch
            {
            }

			// PATCH goes to product-price/{hex id}?_response=basic, so the stored record comes back.
			HttpRequestMessage request_ = HttpHelper.CreateHttpRequestMessage(HttpRequest.PATCH, $"product-price/{GuidHelper.ToHexString(Id)}{HttpHelper.ResponseBasic}", json, out HttpRequestMessage? request2);

			// The response is read as an Artikel, and the save counts as successful only when an
			// object came back without an error result and its Id equals this price's Id.
			HttpHelper.ResultCode bl = HttpHelper.GetHttpResponseMessage_and_Object<Artikel>(request_, request2, out Artikel? artikel, out string message, out HttpStatusCode statusCode, true);
			if (bl == HttpHelper.ResultCode.Error || artikel == null)
			{
				return false;
			}

			return Id == artikel.Id;

			#endregion
		}

		protected override bool Speichern_Neu()
		{
			// The created object returned in neu is discarded; only the success flag is passed on.
			return HttpHelper.Speichern_Neu<Artikelpreis>(StaticApiAlias, this, out Artikelpreis? neu);
		}

		public override bool Löschen() => false;

		public Artikelpreis GetObject(Guid id)
		{
			#region Auflösung für (alten) SW-Load
			// Loading by id is routed through the plural Produktpreise collection.
			return Shopware_6.Data.Plural.Produktpreise.GetProductPrice(id);
			#endregion
		}
	}
}
