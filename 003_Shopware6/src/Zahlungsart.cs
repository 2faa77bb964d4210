/*
 * Payment method entity read from the API under the "payment-method" alias and cached permanently.
 * Löschen, Speichern_Neu and Speichern_Modifizieren all return false without doing anything.
 */
namespace Shopware_6
 {
  using Data.Base;
  using Data.Interfaces;
  using Data.Plural;
  using Newtonsoft.Json;
  using Newtonsoft.Json.Linq;

  public class Zahlungsart : Timestamps_CU, ICacher, IObjectLoaderSupport
   {
    [JsonIgnore]
    new public const string className = "Zahlungsart";

    public const string StaticApiAlias = "payment-method";
    public const string StaticKeyAlias = "payment_method";

    /// <summary>
    /// The refresh interval comes from the Zahlungsarten collection, not from the entity.
    /// </summary>
    [JsonIgnore]
    public int CacheRefresh { get => Zahlungsarten.CacheRefresh; }

    public override CacheMode Cache { get => CacheMode.Permanent; }
    public string UrlTerm { get => StaticApiAlias; }

    [JsonProperty("active")]
    public bool Aktiv;

    [JsonProperty("name")]
    public string Name = "";

    [JsonProperty("availabilityRuleId")]
    public object? VerfügbareRegelId;

    public override bool Löschen() => false;

    protected override bool Speichern_Modifizieren() => false;

    protected override bool Speichern_Neu() => false;

    /// <summary>
    /// Shows the name, which is "" when none was read.
    /// </summary>
    public override string ToString() => Name;
   }
 }
