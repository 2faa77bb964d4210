using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Filter;
using Shopware_6.Data.Interfaces;
using Shopware_6.Json;

namespace Shopware_6.Data.Singular
{
  /// <summary>
  /// Datenobjekt für einen Artikel
  /// </summary>
  [JsonObject(MemberSerialization.OptIn),
   Serializable]
  public class Artikel : Timestamps_CU,
                         IObjectLoaderSupport,
                         IObjectLoaderPostSupport,
                         ICacher
  {
    // statische Felder
    // ------------------

    /// <summary>
    /// Data Model Class name
    /// </summary>
    [JsonIgnore]
    public new const string className = nameof(Artikel);

    /// <summary>
    /// REST-End-Point
    /// </summary>
    public const string StaticApiAlias = ("product");

    /// <summary>
    /// Primärschlüsselfeldname
    /// </summary>
    public const string StaticOid = "productId";

    /// <summary>
    /// Built once per type; each instance copies its member names into its own change map.
    /// </summary>
    private static readonly Reflektor reflektor = new Reflektor(typeof(Artikel));

    /// <summary>
    /// Strukturdaten der Bezeichnung, der Beschreibung ...
    /// </summary>
    internal class TranslateD
    {
      [JsonProperty("name")]
      internal string  Bezeichnung;

      [JsonProperty("shortCode")]
      internal string Kurzzeichen;
    }

    // zu sichernde Felder und Properties
    // ----------------------------------

    /// <summary>
    /// Informiert die Zustände von Feldern und Properties
    /// </summary>
    private Reflektor2 reflektor2 = new Reflektor2();

    /// <summary>
    /// Bezeichnung
    /// </summary>
    [JsonProperty("name")] public string s_name = "";

    /// <summary>
    /// Read as the fallback for Bezeichnung and Beschreibung when their own fields are null.
    /// </summary>
    [JsonProperty("translated")]
    internal TranslateD Translated;

    /// <summary>
    /// Aktiv
    /// </summary>
    [JsonProperty("active")]
    private bool? b_active = null;
    /// <summary>
    /// Only an explicit true counts; null from the server reads as inactive.
    /// </summary>
    public bool Aktiv => b_active == true;

    /// <summary>
    /// Artikel geändert
    /// </summary>
    [JsonIgnore]
    public bool Modified { get; set; } = false;

    /// <summary>
    /// Artikelnummer
    /// </summary>
    [JsonProperty("productNumber")] public String ArtikelNummer = "";

    /// <summary>
    /// Breite
    /// </summary>
    [JsonProperty("width")] public decimal? Breite;

    /// <summary>
    /// Beschreibung
    /// </summary>
    [JsonIgnore]
    public string Beschreibung
    {
      // When no description is set, this falls back to the translated name, not a translated
      // description.
      get => s_description ?? Translated?.Bezeichnung;
      set => s_description = value;
    }
    [JsonProperty("description")] private String s_description = null;

    /// <summary>
    /// Bezeichnung
    /// </summary>
    [JsonIgnore]
    public new string Bezeichnung
    {
      // s_name starts as "", so the fallback applies only after it is set to null or deserialized
      // as null.
      get => s_name ?? Translated?.Bezeichnung;
      set => s_name = value;
    }

    /// <summary>
    /// Array aller Verschlagwortungen
    /// </summary>
    [NonSerialized] [JsonProperty("categoryTree")]
    public JArray CategoryTree;

    /// <summary>
    /// Gewicht
    /// </summary>
    [JsonProperty("weight")] public decimal? Gewicht;

    /// <summary>
    /// Primäres Bild von coverId
    /// </summary>
    [JsonProperty("coverId"),
     JsonConverter(typeof(CompressedGuidConverter))]
    public Guid? HauptBildId;

    /// <summary>
    /// Hersteller von manufacturerId
    /// </summary>
    [JsonProperty("manufacturerId"),
     JsonConverter(typeof(CompressedGuidConverter))]
    public Guid? HerstellerId;

    /// <summary>
    /// Hersteller
    /// </summary>
    [JsonIgnore]
    public Hersteller Hersteller => Hersteller.Laden(HerstellerId);

    /// <summary>
    /// Hersteller von manufacturerNumber
    /// </summary>
    [JsonProperty("manufacturerNumber")] public String HerstellerNummer;

    /// <summary>
    /// Höhe
    /// </summary>
    [JsonProperty("height")] public decimal? Höhe;

    /// <summary>
    /// Länge
    /// </summary>
    [JsonProperty("length")] public decimal? Länge;

    /// <summary>
    /// Lagerbestand
    /// - stock
    /// </summary>
    [JsonIgnore]
    private long lagerBestand = 0;
    [JsonProperty("stock")] public long LagerBestand
    {
      get => lagerBestand;
      set
      {
        // The entry is flagged only when the value really changes, so assigning the same stock
        // leaves it unmarked.
        if (value != lagerBestand)
        {
          lagerBestand = value;
          setModified();
        }
      }
    }

    /// <summary>
    /// ID des Medium von productMediaVersionId
    /// </summary>
    [JsonProperty("productMediaVersionId"),
     JsonConverter(typeof(CompressedGuidConverter))]
    public Guid? ArtikelMediumVersionId;

    /// <summary>
    /// ID der Steuerdaten tax Uuid
    /// </summary>
    [JsonProperty("taxId"),
     JsonConverter(typeof(CompressedGuidConverter))]
    public Guid? SteuerId;

    /// <summary>
    /// Left as raw JSON; UpdateTax turns it into a Steuer after loading.
    /// </summary>
    [JsonProperty("tax")]
    public JObject TaxObj = null;

    /// <summary>
    /// Preise für diesen Artikel
    /// </summary>
    [JsonProperty("price")]
    public ErweiterterArtikelpreis[] Preise = new ErweiterterArtikelpreis[0];

    /// <summary>
    /// Einkaufspreis für diesen Artikel
    /// </summary>
    [JsonProperty("purchasePrices")]
    public ErweiterterArtikelpreis[] Einkaufspreise = null;

    // nicht zu sichernde Felder und Properties
    // -----------------------------------------------

    /// <summary>
    /// Verfügbar
    /// - available
    /// </summary>
    [NonSerialized, JsonProperty("available")]
    private bool verfügbar;
    [JsonIgnore]
    public bool Verfügbar
    {
      get => verfügbar;
      set
      {
        // Unlike LagerBestand, this also sets the public Modified flag.
        if (value != verfügbar)
        {
          verfügbar = value;
          Modified = true;
          setModified();
      }
    }
    }

    /// <summary>
    /// verfügbarer Lagerbestand
    /// - availableStock
    /// </summary>
    [NonSerialized, JsonProperty("availableStock")]
    public long VerfügbarerBestand = 0;

    /// <summary>
    /// Container für Object-Caching
    /// </summary>
    [JsonIgnore]
    public override CacheMode Cache => CacheMode.None;

    /// <summary>
    /// Cache-Zeitdauer
    /// </summary>
    int ICacher.CacheRefresh => int.MaxValue;

    /// <summary>
    /// REST-End-Point, je Serverklasse überschrieben
    /// </summary>
    [JsonIgnore]
    public override string ApiAlias => StaticApiAlias;

    /// <summary>
    /// URL-Bezeichnung
    /// </summary>
    [JsonIgnore]
    public new string UrlTerm => StaticApiAlias;

    /// <summary>
    /// Daten-Lade-Nachbearbeitung
    /// </summary>
    [JsonIgnore]
    public PostLoading OnPostLoading => UpdateTax;

    // Lade-/Speicver-/Lösch-Schnittstelle
    // -----------------------------------

    /// <summary>
    /// Initialisierung
    /// </summary>
    public Artikel()
    {
      // Every serialized member starts unmodified; the keys must match the names setModified
      // receives.
      foreach (var iA in reflektor.dictJsonFieldStc.Keys) reflektor2.dictJsonField.Add(iA, false);
      foreach (var iA in reflektor.dictJsonPropStc.Keys) reflektor2.dictJsonProp.Add(iA, false);
    }

    /// <summary>
    /// Steuerdaten laden
    /// </summary>
    public bool UpdateTax()
    {
      if (TaxObj != null)
      {
        // The tax object delivered with the article goes into the Steuer cache, so later tax
        // lookups need no extra request.
        Steuer tmp = TaxObj.ToObject<Steuer>();
        if (tmp != null)
        {
          Cacher<Steuer>.AddUpdateCachedItem(tmp);

          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// alle Artikelwerte als ungeändert markieren
    /// </summary>
    private void resetModified()
    {
      // The keys are copied first because assigning to a Dictionary entry while enumerating its
      // Keys throws.
      string[] keys = new string[reflektor2.dictJsonField.Count];
      reflektor2.dictJsonField.Keys.CopyTo(keys, 0);
      foreach (var key in keys) reflektor2.dictJsonField[key] = false;

      keys = new string[reflektor2.dictJsonProp.Count];
      reflektor2.dictJsonProp.Keys.CopyTo(keys, 0);
      foreach (var key in keys) reflektor2.dictJsonProp[key] = false;
    }

    /// <summary>
    /// diesen Artikelwert als geändert markieren
    /// </summary>
    /// <param name="memberName"></param>
    private void setModified([CallerMemberName] string memberName = "")
    {
      // The first pass tries the exact caller name, the second its lower-case form; an entry
      // already set to true is left alone.
      for (int i = 0; i < 2; ++i)
      {
        if (reflektor2.dictJsonField.TryGetValue(memberName, out bool b) && !b) { reflektor2.dictJsonField[memberName] = true; break; }
        else if (reflektor2.dictJsonProp.TryGetValue(memberName, out b) && !b) { reflektor2.dictJsonProp[memberName] = true; break; }
        else memberName = memberName.ToLower();
      }
    }

    /// <summary>
    /// Fertigt einen Artikel an
    /// </summary>
    /// <param name="artikelNummer"></param>
    /// <param name="bezeichnung"></param>
    /// <param name="währungId"></param>
    /// <returns></returns>
    public static Artikel Neu(String artikelNummer, String bezeichnung, Guid
                                steuerId, Guid währungId, decimal preis, bool brutto = true,
                              bool autoSave = true)
    {
      ErweiterterArtikelpreis p = new ErweiterterArtikelpreis()
      {
        BruttoNettoVerknüpft = true,
        WährungId = währungId
      };
      // The factor comes from the rate of steuerId (19 % while that tax is unknown) with 2
      // decimals, e.g. at 7 % gross 10.70 gives net 10.00.
      decimal faktor = 1m + (Steuer.Laden(steuerId)?.Steuersatz ?? 19m) / 100m;
      if (brutto) p.SetBrutto_Netto(preis, faktor,
                                    2);
      else p.SetNetto_Brutto(preis, faktor,
                              2);

      Artikel a = new Artikel()
      {
        ArtikelNummer = artikelNummer,
        Bezeichnung = bezeichnung,
        SteuerId = steuerId,
        Preise = new ErweiterterArtikelpreis[] { p }
      };

      // With autoSave false, the object exists only locally and has no server Id.
      if (autoSave)
        a.Speichern();
      return a;
    }
    
    /// <summary>
    /// String für das Ändern des Lagerbestands
    /// </summary>
    /// <returns></returns>
    [Obsolete]
    public string GetUpdateJsonString()
    {
      return string.Format(@"{{
	""{0}"": ""2025-04-15T14:43:03.394+02:00"",
	""stock"": {1}
}}", C_UpdatedAt, LagerBestand);
    }

    /// <summary>
    /// The save is refused when any price reports a non-zero check result; Preise must not be null.
    /// </summary>
    public override bool Speichern()
    {
      // Attributcheck
      // -------------
      foreach(var p in Preise)
        if (p.Check() != 0)
          return false;


      // standardSprache is always true here, so the else branch is never reached.
      if (standardSprache)      
        return base.Speichern();
      else
      {
        bool erg = false;
        try
        {
          // The alternative language id is reset in finally, so later requests use the default
          // language again.
          this.abweichendeSprachID =
            new Guid(HttpHelper.SwLanguageId_ENG);
          this.Bezeichnung = "Main product with advanced prices ZpAv 42";

          erg = base.Speichern();
        }
        finally { this.abweichendeSprachID = null;}
        return erg;
      }
    }

    private bool standardSprache = true;

    private Guid? abweichendeSprachID = null;

    public static KeyValuePair<string, string[]> SearchProductChanged =
      new KeyValuePair<string, string[]>(StaticApiAlias, new string[] { C_ObjectID, C_CreatedAt, C_UpdatedAt });

    /// <summary>
    /// Daten speichern: Vorhandener Datensatz
    /// </summary>
    protected override bool Speichern_Modifizieren()
    {
      // serialization
      // =============
      string data = SwSerializer(true),
             dbug = data;

      #region Debug-Daten
      try
      {
        // Any I/O error here is swallowed, so a missing path never stops the save.
        StreamWriter writer = File.CreateText("D:\\product.json");
        writer.Write(data);
        writer.Flush();
        writer.Close();
      }
      catch { }
      #endregion

      // Request
      // -------
      var hrm = HttpHelper.CreateHttpRequestMessage(HttpRequest.PATCH,
                                                     StaticApiAlias + @"/" + GuidHelper.ToHexString(Id) + HttpHelper.ResponseBasic, data, out HttpRequestMessage req, abweichendeSprachID != null, abweichendeSprachID);
                                                                 
      // Send
      // ----
      var hrc = HttpHelper.GetHttpResponseMessage_and_Object(hrm, req, out Artikel tmp, out string respError, out HttpStatusCode statusCode);
      // The local fields are overwritten from the response, and success also needs the returned Id
      // to match.
      if (hrc != HttpHelper.ResultCode.Error && tmp != null)
      {
        UpdateFields(tmp);
        UpdateTimestamps(tmp);

        if (Id == tmp.Id)
          return true;
        else
          return false;
      }
      else return false;
    }

    /// <summary>
    /// Daten speichern: Neuer Datensatz
    /// </summary>
    protected override bool Speichern_Neu()
    {
      // The server returns the whole record, so fields and timestamps are copied back into this
      // instance.
      bool tmp = HttpHelper.Speichern_Neu(StaticApiAlias, this, out Artikel tmpArtikel);

      // Achtung: Shopware-Rest-Schnittstelle gibt einfach alles zurück
      // und nicht die Reanzeigekriterien
      // ----------------------------------------
      if (tmp && tmpArtikel != null)
      {
        UpdateFields(tmpArtikel);
        UpdateTimestamps(tmpArtikel);
      }
      return tmp;
    }

    /// <summary>
    /// Daten löschen: Vorhandener Datensatz
    /// </summary>
    public override bool Löschen()
    {
      var hrm = HttpHelper.CreateHttpRequestMessage(HttpRequest.DELETE,
                                                    StaticApiAlias + @"/" + GuidHelper.ToHexString(Id), null, out HttpRequestMessage req);
      // Success depends only on the response helper; the returned object is ignored.
      if (HttpHelper.GetHttpResponseMessage(hrm, out JObject jObj))
      {
        return true;
      }
      else return false;
    }

    // statische Methoden
    // ------------------

    /// <summary>
    /// Alle Artikel-IDs holen
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    private static List<DataFilterHelper> getArtikelIDs_Dfh(string filter = "") 
    {
      var hrm_src = HttpHelper.CreateHttpRequestMessage (HttpRequest.POST, 
                                                         "search/product", filter, out HttpRequestMessage req_src);
      var hrc_src = HttpHelper.GetHttpResponseMessage_and_Object<List<DataFilterHelper>>(hrm_src, req_src,
                      out List<DataFilterHelper> tmp, out _, out _);
      // Any result other than Content, including NoContent, yields null.
      return  hrc_src != HttpHelper.ResultCode.Content ? null : tmp;
    }


    /// <summary>
    /// Alle Artikel-IDs holen
    /// </summary>
    /// <param name="filter"></param>
    /// <returns></returns>
    public static List<Guid> GetAlleArtikelIDs(string filter = "")
    {
      List<DataFilterHelper> tmpProductDfh = getArtikelIDs_Dfh(filter);

      List<Guid> retval = new List<Guid>();
      // A null result and an empty result both give an empty list.
      if (tmpProductDfh?.Count > 0)
        retval.AddRange(from DataFilterHelper x in tmpProductDfh
                        select x.Guid);

      return retval;
    }



    /// <summary>
    /// Alle Artikel holen
    /// </summary>
    /// <returns></returns>
    public static Artikel[] Alle()
    {
      // in den neuen Arbeitsspeicher üernehmen
      // --------------------------------------
      var resp = HttpHelper<Artikel>.AllObjects(StaticApiAlias, SwDeliveryRangeUrl.Q500P1);
      // SwDeliveryRangeUrl.Q500P1 is the delivery range passed to the fetch; the cacher then
      // builds the array from the response.
      return Cacher<Artikel>.GetAllItems(resp);
    }

    /// <summary>
    /// Arbeitsobjekt ausfindig machen
    /// </summary>
    /// <param name="id">Kunden_ID</param>
    /// <returns></returns>
    public static Artikel Laden(Guid id)
    {      
      // Only successful loads are recorded; an entry that is already present is not replaced by
      // the fresh object.
      var retval = AdminApi_Loader.Load<Artikel>(id, true);
      if (retval != null)
      if (!dictProduct.ContainsKey(id))
          dictProduct.Add(id, retval);

      return retval;
    }

    public static readonly Dictionary<Guid, Artikel> dictProduct = new Dictionary<Guid, Artikel>();
  }
}
