/*
 * Maps one resource object from an API reply. The type and id are typed. Attributes, data, links,
 * meta and relationships are kept as raw JObjects, which callers read later.
 */
namespace Shopware_6.Json
 {
  public class VndJson
   {
    [Newtonsoft.Json.JsonProperty("attributes")]
    public Newtonsoft.Json.Linq.JObject? Attribute { get; set; }

    [Newtonsoft.Json.JsonProperty("data")]
    public Newtonsoft.Json.Linq.JObject? Data { get; set; }

    /// <summary>
    /// The id is read and written through CompressedGuidConverter, so it appears as hyphenless
    /// lowercase hex.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("id"), Newtonsoft.Json.JsonConverter(typeof(Shopware_6.Json.CompressedGuidConverter))]
    public System.Guid Id { get; set; }

    [Newtonsoft.Json.JsonProperty("links")]
    public Newtonsoft.Json.Linq.JObject? links { get; set; }

    [Newtonsoft.Json.JsonProperty("meta")]
    public Newtonsoft.Json.Linq.JObject? meta { get; set; }

    [Newtonsoft.Json.JsonProperty("relationships")]
    public Newtonsoft.Json.Linq.JObject? relationships { get; set; }

    [Newtonsoft.Json.JsonProperty("type")]
    public string Typ { get; set; } = "";
   }
 }
