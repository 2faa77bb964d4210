using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;

namespace Shopware_6.Data.Singular
{
  using System;
  using System.Linq;

  /// <summary>
  /// Datenobjekt für Konfigurationsdaten
  /// </summary>
  [JsonObject(MemberSerialization.OptIn),
   Serializable]
  public class System_Config : Timestamps_CU,
                               IObjectLoaderSupport,
                               ICacher
  {    
    // statische Felder
    // ------------------

    /// <summary>
    /// Data Model Class name
    /// </summary>
    [JsonIgnore]
    public const string className = nameof(System_Config);

    /// <summary>
    /// REST-End-Point
    /// </summary>
    public const string StaticApiAlias = ("system-config");

    /// <summary>
    /// Primärschlüsselfeldname
    /// </summary>
    public const string StaticOid = "id";    

    // zu sichernde Felder
    // ---------------------
    
    /// <summary>
    /// Konfigurationsschlüssel und Konfigurationswert
    /// </summary>
    [JsonProperty("configurationKey")]public string ConfigurationKey = "";
    /// <summary>
    /// Kept as a JToken because a configuration value may be a string, number, object or array.
    /// </summary>
    [JsonProperty("configurationValue")]public JToken ConfigurationValue;

    /// <summary>
    /// Verkaufskanal 
    /// </summary>
    [JsonProperty("salesChannelId")]public string SalesChannelId;
    /// <summary>
    /// Deserialized as a single JValue, so a nested object in this field is expected to fail
    /// deserialization.
    /// </summary>
    [JsonProperty("salesChannel")]public JValue SalesChannel;

    // errechnete Felder
    // ------------------

    /// <summary>
    /// Cache-Zeitdauer
    /// </summary>
    [JsonIgnore]
    public int CacheRefresh => Plural.System_Configs.CacheRefresh;

    /// <summary>
    /// REST-End-Point, je Serverklasse überschrieben
    /// </summary>
    [JsonIgnore]
    public override string ApiAlias => StaticApiAlias;

    /// <summary>
    /// Container für Object-Caching
    /// </summary>
    [JsonIgnore]
    public override CacheMode Cache => Plural.System_Configs.CacheMode;

    /// <summary>
    /// URL-Bezeichnung, je Serverklasse überschrieben
    /// </summary>
    [JsonIgnore]
    public string UrlTerm => StaticApiAlias;

    /// <summary>
    /// Daten speichern: Vorhandener Datensatz
    /// </summary>
    protected override bool Speichern_Modifizieren()
    {
      // muss überschrieben werden: Nicht möglich
      // ----------------------------------------
      return false;
    }

    /// <summary>
    /// Daten speichern: Neuer Datensatz
    /// </summary>
    protected override bool Speichern_Neu()
    {
      // muss überschrieben werden: Nicht möglich
      // ----------------------------------------
      return false;
    }

    /// <summary>
    /// Daten laden
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static System_Config Laden(Guid? id)
    {
      // A null or unknown id is passed to the cacher unchanged; the refresh interval is shared
      // with the plural list.
      return Cacher<System_Config>.GetCachedValue_or_Reload(id,
                                                            Plural.System_Configs.CacheRefresh);
    }

    /// <summary>
    /// Daten löschen: Vorhandener Datensatz
    /// </summary>
    public override bool Löschen()
    {
      // muss überschrieben werden: Nicht möglich
      // ----------------------------------------
      return false;
    }

    /// <summary>
    /// Daten speichern
    /// </summary>
    public override bool Speichern()
    {
      // muss überschrieben werden: Nicht möglich
      // ----------------------------------------
      return false;
    }

    /// <summary>
    /// Konversion in einen String
    /// </summary>
    public override string ToString()
    {
      // May be an empty string, because the key defaults to "" rather than null.
      return ConfigurationKey;
    }

    // statischer Konfigurationsdatensatz
    // ==================================

    private static string getString(string key)
    {
      // Returns null when the key is absent or has no value; a non-string token is converted by
      // ToObject.
      return Plural.System_Configs.GetSystem_Config(key)?.ConfigurationValue?.ToObject<string>();
    }

    private static Guid? getGuid(string key)
    {
      // ToObject<Guid> throws if the stored value is not in a Guid format.
      return (Plural.System_Configs.GetSystem_Config(key)?.ConfigurationValue?.ToObject<Guid>());
    }

    /// <summary>
    /// informiert den Shopnamen
    /// </summary>
    public static String Shopname => getString("core.basicInformation.shopName") ?? "";

    /// <summary>
    /// liefert den Standert-Steuersatz
    /// </summary>
    public static Steuer StandardSteuersatz
    {
      get
      {
        Guid? g = getGuid("core.tax.defaultTaxRate");
        // Returns null both when no rate is configured and when no cached tax has that id.
        return g == null ? null : Basics.Taxes.FirstOrDefault(t => t.Id == g);
      }
    }
  }
}
