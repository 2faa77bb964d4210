/*
 * Writes a "filter" array that holds one equals object per (field, value) pair. The writer starts
 * with the property name, not with an object, so the text is the filter property alone.
 */
namespace Shopware_6.Data.Filter
 {
  using Newtonsoft.Json.Linq;

  internal static class JsonEqualsFilter
   {
    public static string CreateFilterString(string feldName, object value)
     => CreateFilterString(new (string, object)[] { (feldName, value) });

    /// <summary>
    /// An empty kvps array gives an empty filter array. Duplicate fields are written as separate
    /// entries.
    /// </summary>
    public static string CreateFilterString(params (string, object)[] kvps)
     {
      var jtw = JsonFilterBase.CreateJTokenWriter();
  
      jtw.WritePropertyName("filter");
      jtw.WriteStartArray();

      for (int i = 0; i < kvps.Length; i++)
       {
        jtw.WriteStartObject();

        jtw.WritePropertyName("type");
        jtw.WriteValue("equals");

        jtw.WritePropertyName("field");
        jtw.WriteValue(kvps[i].Item1);

        jtw.WritePropertyName("value");
        jtw.WriteValue(kvps[i].Item2);

        jtw.WriteEndObject();
       }
      jtw.WriteEndArray();
      return jtw.Token.ToString();
     }
   }
 }
