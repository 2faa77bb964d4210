using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Shopware_6.Base;
using Shopware_6.Data.Filter;
using Shopware_6.Data.Base;
using Shopware_6.Json;
using Newtonsoft.Json.Linq;

namespace Shopware_6.Data.Singular
{
  /// <summary>
  /// Datenobjekt für ein Artikelmedium
  /// </summary>
  public class Artikelmedium : Timestamps_CU
  {
    // statische Felder
    // ------------------

    /// <summary>
    /// Data Model Class name
    /// </summary>
    [JsonIgnore] 
    public new const string className = nameof(Artikelmedium);

    /// <summary>
    /// REST-End-Point
    /// </summary>
    public const string StaticApiAlias = ("product-media");

    /// <summary>
    /// Filtering Key
    /// </summary>
    public const string StaticKeyAlias = ("product_media");

    // zu sichernde Felder und Properties
    // ----------------------------------

    /// <summary>
    /// Artikel-ID von prductId
    /// </summary>
    [JsonProperty("productId"),
    JsonConverter(typeof(CompressedGuidConverter))]
    public Guid ProductId;

    /// <summary>
    /// Artikel-Versions-ID von prductVersionId
    /// </summary>
    [JsonProperty("productVersionId"),
    JsonConverter(typeof(CompressedGuidConverter))]
    public Guid ProductVersionId;

    /// <summary>
    /// mediaId
    /// </summary>
    [JsonProperty("mediaId"),
     JsonConverter(typeof(CompressedGuidConverter))]
    public Guid MediaId;

    /// <summary>
    /// position
    /// </summary>
    [JsonProperty("position")]
    public long Position;

    // nicht zu sichernde Felder
    // -------------------------

    /// <summary>
    /// REST-End-Point, je Serverklasse überschrieben
    /// </summary>
    [JsonIgnore]
    public override string ApiAlias => StaticApiAlias;

    /// <summary>
    /// Container für Object-Caching
    /// </summary>
    [JsonIgnore]
    public override CacheMode Cache => CacheMode.None;

    /// <summary>
    /// Von dem Artikel mit der angegebenen Id zugeordneten MediaIDs
    /// </summary>
    /// <param name="productID"></param>
    /// <returns></returns>
    public static Guid[] GetMediaIDsFromProduct(Guid productID)
    {
      // A failed search throws; GetMediaIDs never returns null.
      ProductMediaDataFilterHelper[] pmm = GetProductMediaDataFilterHelper(productID);

      List<Guid> tmpList = new List<Guid>();
      for (int i = 0; i < pmm.Length; ++i)
        tmpList.Add(pmm[i].MediaId);

      return tmpList.ToArray();
    }

    /// <summary>
    /// Alle Medien feststellen, die dem Artikel zugeordnet sind
    /// </summary>
    /// <param name="productID">Artikel-Primärschlüssel</param>
    /// <returns></returns>
    public static Medium[] GetMedienFromProduct(Guid productID)
    {
      ProductMediaDataFilterHelper[] pmm = GetProductMediaDataFilterHelper(productID);

      string[] mediaIDsHexString = new string[pmm.Length];
      for (int i = 0; i < pmm.Length; ++i)
        mediaIDsHexString[i] = GuidHelper.ToHexString(pmm[i].MediaId);

      // With no links the id list is empty, and the resulting filter goes to the media query
      // unchanged.
      string filter = JsonSimpleFilter.CreateIDsFilterString(mediaIDsHexString);
      return Plural.Medien.GetMedien(filter);
    }

    public static ProductMediaDataFilterHelper[] GetProductMediaDataFilterHelper(Guid productID)
    {
      // Filter erstellen
      // ----------------

      string tmp = JsonEqualsFilter.CreateFilterString("productId",
                                                       GuidHelper.ToHexString(productID));
      // Only the entries matching this productId are requested.
      List<ProductMediaDataFilterHelper> iL = GetMediaIDs(tmp);
      return iL.ToArray();
    }

    /// <summary>
    /// Alle Product-MediaIDs aus der Shopware-6-Datenbank lesen,
    /// die alle Medien-IDs, die den Artikeln zugeordnet sind.
    /// 
    /// Dabei ist unklar, ob es hier redundante Datensätze gibt bzw.
    /// derselbe Artokel mehrere Medienzuordnungen hat.
    /// </summary>
    /// <param name="mitArtikelId"></param>
    public static List<ProductMediaDataFilterHelper> GetMediaIDs(string filter= "", bool mitArtikelId = false)
    {
      // Felder
      // ------
      List<string> includeAttr = new List<string>()
      {
        C_ObjectID,
        "mediaId",
        "position"
      };
      // productId is returned only on request, so ArtikelId stays empty otherwise.
      if (mitArtikelId)
       includeAttr.Add("productId");

      // Queryobject
      // ------------
      String urlTerm = "search/" + StaticApiAlias,
             body = SearchHelper.Join(new List<string>()
                    {
                      filter,
                      SearchHelper.CreateIncludes(StaticKeyAlias, includeAttr)}); 

      // Request
      // -------
      var request = HttpHelper.CreateHttpRequestMessage(
                                          HttpRequest.POST, urlTerm, body, out _);
      try
      {
        // The client is returned to the helper right after the response arrives or the send
        // fails, before the body is read.
        HttpClient httpClient = HttpHelper.GetHttpClientJson();

        // als Task aufrufen, die bis zur Abarbeitung warten lassen
        // --------------------------------------------------------
        using (var tsk = httpClient.SendAsync(request))
        {
          try { tsk.Wait(); }
          finally { HttpHelper.ReturnHttpClientJson(httpClient, true); }
          System.Net.Http.HttpResponseMessage
          resp = tsk.Result;  
          if (!resp.IsSuccessStatusCode)
          {
            // The decoded body is only held locally; EnsureSuccessStatusCode then throws, and the
            // catch below passes it on to the caller.
            String resContent = AsyncHelper.DecodeHttpResponseMessage(resp);
            resp.EnsureSuccessStatusCode();
          }

          // NoContent falls through to the empty list.
          if (resp.StatusCode != System.Net.HttpStatusCode.NoContent)
          {
            var tskStr = resp.Content.ReadAsStringAsync();
            tskStr.Wait();
            return SearchHelper<ProductMediaDataFilterHelper,
                                 ProductMediaFilterHelper>.DataArrayEntpacken(tskStr.Result);
          }
        }
      }
      catch (Exception e)
      {
        String msg = e.Message;
        throw;
      }

      return new List<ProductMediaDataFilterHelper>();
    }

    /// <summary>
    /// Daten speichern: Vorhandener Datensatz
    /// </summary>
    protected override bool Speichern_Modifizieren()
    {
      // Serialisierung
      // ==============
      string strJson = SwSerializer(true);

      // Request
      // -------
      var hrm = HttpHelper.CreateHttpRequestMessage(HttpRequest.PATCH,
                                   "product-media/" + GuidHelper.ToHexString(Id), strJson, out HttpRequestMessage req);

      var hrc = HttpHelper.GetHttpResponseMessage_and_Object(hrm, req, out Artikelmedium tmp,
                                              out string respError, out _);
      // NoContent counts as success without any object to compare.
      if (hrc == HttpHelper.ResultCode.NoContent)
      {
        return true;
      }
      else if ((hrc != HttpHelper.ResultCode.Error) && (tmp != null))
      {
        // Daten zurücksichern
        // -------------------
        return this.Id == tmp.Id;
      }
      else return false;
    }

    /// <summary>
    /// Daten speichern: Neuer Datensatz
    /// </summary>
    protected override bool Speichern_Neu()
    {
      // Serialisierung
      // ==============
      bool tmp = HttpHelper.Speichern_Neu(StaticApiAlias, this, out Artikelmedium tmpRceiver);

      // Ergebnsobjekt lesen
      // -------------------
      if (tmp && tmpRceiver != null)
      {
        UpdateFields(tmpRceiver);
        UpdateTimestamps(tmpRceiver);
      }
      return tmp;
    }

    /// <summary>
    /// Daten löschen: Vorhandener Datensatz
    /// </summary>
    public override bool Löschen()
    {
      // Deleting media links is unsupported and always throws.
      throw new NotSupportedException();
    }

    /// <summary>
    /// Statische Initialisierung
    /// </summary>
    /// <returns></returns>
    public static Artikelmedium Neu(Guid productId, Guid productVersionId, Guid mediaId,
                                    long position = 0, bool autoSave = true)
    {
      Artikelmedium tmpObj = new Artikelmedium()
      {
        MediaId = mediaId,
        Position = position,
        ProductId = productId,
        ProductVersionId = productVersionId,
      };

      bool tmp = false;
      // The save result is discarded; with a failed save the returned object still has no server
      // Id.
      if (autoSave)
        tmp = tmpObj.Speichern();
      return tmpObj;
    }
  }

  /// <summary>
  /// Pairs the wrapper with its row type so DataArrayEntpacken can unpack the search response.
  /// </summary>
  public class ProductMediaFilterHelper : SwFilterHelper<ProductMediaDataFilterHelper> { }
    
  public class ProductMediaDataFilterHelper : DataFilterHelper
  {
    [JsonProperty("productId"),
     JsonConverter(typeof(CompressedGuidConverter))]
    public Guid ArtikelId;

    [JsonProperty("mediaId"), JsonConverter(typeof(CompressedGuidConverter))]
    public Guid MediaId;

    /// <summary>
    /// Kept as a string here, although Artikelmedium stores the position as a long.
    /// </summary>
    [JsonProperty("position")] public string Position;
  }
}
