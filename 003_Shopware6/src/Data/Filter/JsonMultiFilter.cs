/*
 * Wraps query texts built elsewhere into one "multi" filter whose queries are joined by "or" or
 * "and". When segment is true, the outer braces are omitted and the result is the filter property
 * alone.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Shopware_6.Data.Filter
 {
  public static class JsonMultiFilter
   {
    /// <summary>
    /// The member names are written verbatim as the operator value, so they must stay lowercase.
    /// </summary>
    public enum MultiFilterOp { or, and }

    public static string CreateFilterString(
     MultiFilterOp multiFilterOp,
     List<string> filterStrings,
     bool segment = false)
     {
      var jtw = JsonFilterBase.CreateJTokenWriter();
      // A null or empty list returns "" instead of a multi filter with no queries.
      if (filterStrings == null || filterStrings.Count == 0)
       return "";

      if (!segment)
       jtw.WriteStartObject();

      /*
       * "filter": [
       * { "type": "multi...."
      */
      jtw.WritePropertyName("filter");
      jtw.WriteStartArray();
      jtw.WriteStartObject();
      jtw.WritePropertyName("type");
      jtw.WriteValue("multi");

      /*
       "operator": "or", or "and",
       "queries": [
       {
        "type": "equals",
        "field": "id",
        "value": "018084ab96d8711aaa31f7ee864fc9ef"
       },
       {
        "type": "equals",
        "field": "id",
        "value": "70de6a5449634c9bacec30b0aa6e7cf6"
       }
       */
      jtw.WritePropertyName("operator");
      jtw.WriteValue($"{multiFilterOp}");
      jtw.WritePropertyName("queries");
      jtw.WriteStartArray();

      // Each item is inserted unparsed as raw JSON, so it must be one complete query object with
      // no trailing comma.
      foreach (var item in filterStrings)
       jtw.WriteRaw(item);

      /* Schluss
      */
      jtw.WriteEndArray();
      jtw.WriteEndObject();
      jtw.WriteEndArray();

      if (!segment)
       jtw.WriteEndObject();

      return jtw.Token.ToString();
     }
   }
 }
