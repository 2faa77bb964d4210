/*
 * Models for API replies that carry a "total" count and a "data" payload, either one object of T
 * or an array of T.
 */
namespace Shopware_6
 {
  public class JArrayHelperBase
   {
    [Newtonsoft.Json.JsonProperty("total")]
    public int Count { get; set; }
   }

  public class ObjectJAH<T> : JArrayHelperBase
   {
    [Newtonsoft.Json.JsonProperty("data")]
    public T? Data { get; set; }
   }

  public class ArrayJAH<T> : JArrayHelperBase
   {
    [Newtonsoft.Json.JsonProperty("data")]
    public T?[] Data { get; set; }
   }
 }
