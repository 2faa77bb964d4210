using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using System;
using Newtonsoft.Json;

namespace Shopware_6.Data.Singular
{
  /// <summary>
  /// Datenobjekt für Anrede-Bezeichnungen
  /// </summary>
  public class Anrede : Timestamps_CU,
                        IObjectLoaderSupport,
                        ICacher
  {    
    // statische Felder
    // ------------------

    /// <summary>
    /// Data Model Class name
    /// </summary>
    [JsonIgnore]
    public new const string className = nameof(Anrede);

    /// <summary>
    /// REST-End-Point
    /// </summary>
    public const string StaticApiAlias = ("salutation");

    /// <summary>
    /// Primärschlüsselfeldname
    /// </summary>
    public const string StaticOid = "salutationId";

    // zu sichernde Felder
    // -------------------
        
    /// <summary>
    /// Anzeigebezeichnung
    /// </summary>
    [JsonProperty("displayName")]
    public String Anzeige { get; set; } = "";

    /// <summary>
    /// Translation-Key
    /// </summary>
    [JsonProperty("salutationKey")]
    public string Bezeichnung { get; set; } = "";

    /// <summary>
    /// Schreibform für Anrede und Ansprache
    /// </summary>
    [JsonProperty("letterName")]
    public string Schriftform { get; set; } = "";

    // errechnete Felder
    // ------------------

    /// <summary>
    /// REST-End-Point, je Serverklasse überschrieben
    /// </summary>
    [JsonIgnore]
    public override string ApiAlias => StaticApiAlias;

    /// <summary>
    /// Container für Object-Caching
    /// </summary>
    [JsonIgnore]
    public override CacheMode Cache => Plural.Anreden.CacheMode;

    /// <summary>
    /// Cache-Zeitdauer
    /// </summary>
    [JsonIgnore]
    public int CacheRefresh => Plural.Anreden.CacheRefresh;

    /// <summary>
    /// URL-Bezeichnung, je Serverklasse überschrieben
    /// </summary>
    [JsonIgnore]
    public new string UrlTerm => StaticApiAlias;

    /// <summary>
    /// Daten speichern: Vorhandener Datensatz
    /// </summary>
    protected override bool Speichern_Modifizieren()
    {
      // muss überschrieben werden: Nicht möglich
      // ----------------------------------------
      throw new NotSupportedException();
    }

    /// <summary>
    /// Daten speichern: Neuer Datensatz
    /// </summary>
    protected override bool Speichern_Neu()
    {
      // muss überschrieben werden: Nicht möglich
      // ----------------------------------------
      throw new NotSupportedException();
    }

    /// <summary>
    /// Daten laden
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static Anrede Laden(Guid? id)
    {
      // Read-only entity: the shown save and delete paths throw, so instances come only from the
      // server or the cache.
      return Cacher<Anrede>.GetCachedValue_or_Reload(id,
                                                     Plural.Anreden.CacheRefresh);
    }

    /// <summary>
    /// Daten löschen: Vorhandener Datensatz
    /// </summary>
    public override bool Löschen()
    {
      // muss überschrieben werden: Nicht möglich
      // ----------------------------------------
      throw new NotSupportedException();
    }

    /// <summary>
    /// Konversion in einen String
    /// </summary>
    public override string ToString()
    {
      // Never returns null, so it can be bound directly to display text.
      return Anzeige != null ? Anzeige : "";
    }
  }
}
