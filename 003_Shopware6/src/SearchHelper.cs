/*
 * Builds "includes" property fragments that map entity names to field lists. Join assembles
 * fragments into one JSON object. The generic SearchHelper<S, T> unpacks the data list from a
 * search reply.
 */
namespace Shopware_6
 {
  using System.Collections.Generic;
  using System.Text;
  using Shopware_6.Data.Filter;

  public static class SearchHelper
   {
    public const string SearchTerm = "search/";

    /// <summary>
    /// CreateIncludes("order", ["id", "nr"]) gives "includes": {"order": ["id", "nr"]}. The output
    /// is indented when a debugger is attached.
    /// </summary>
    public static string CreateIncludes(string key, List<string> values)
     {
      Newtonsoft.Json.Linq.JTokenWriter jtw = JsonFilterBase.CreateJTokenWriter();
      jtw.WritePropertyName("includes");
      jtw.WriteStartObject();
      jtw.WritePropertyName(key);
      jtw.WriteStartArray();
      for (int i = 0; i < values.Count; i++)
       jtw.WriteValue(values[i]);
      jtw.WriteEndArray();
      jtw.WriteEndObject();
      return jtw.Token.ToString();
     }

    /// <summary>
    /// Same shape as the single-key overload, but every pair becomes its own key inside one
    /// includes object.
    /// </summary>
    public static string CreateIncludes(
     params (string, List<string>)[] kvp)
     {
      var jtw = JsonFilterBase.CreateJTokenWriter();
      jtw.WritePropertyName("includes");
      jtw.WriteStartObject();
      foreach (var nl in kvp)
       {
        var key = nl.Item1;
        var values = nl.Item2;
        jtw.WritePropertyName(key);
        jtw.WriteStartArray();
        for (int i = 0; i < values.Count; i++)
         jtw.WriteValue(values[i]);
        jtw.WriteEndArray();
       }
      jtw.WriteEndObject();
      return jtw.Token.ToString();
     }

    /// <summary>
    /// Null and empty entries are skipped, and a comma is added only when an entry lacks one; ["a",
    /// "b,", ""] gives "{a,b}", and an empty list gives "{}".
    /// </summary>
    public static string Join(List<string> values)
     {
      if (values == null) return "";
      StringBuilder sb = new StringBuilder("{");
      for (int i = 0; i < values.Count; i++)
       {
        string t = values[i];
        if (!string.IsNullOrEmpty(t))
         {
          sb.Append(t);
          if (!t.EndsWith(","))
           sb.Append(',');
         }
       }
      // The final comma becomes the closing brace.
      if (sb[sb.Length - 1] == ',')
       sb[sb.Length - 1] = '}';
      else
       sb.Append('}');

      return sb.ToString();
     }
   }

  /// <summary>
  /// T supplies Data as a list of S. A reply that deserializes to null yields an empty list.
  /// </summary>
  public static class SearchHelper<S, T>
   where S : class
   where T : class, Data.Filter.ISwFilterHelper<S>
   {
    public static List<S> DataArrayEntpacken(string result)
     {
      T? read = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(result);
      return read?.Data ?? new List<S>();
     }
   }

 }
