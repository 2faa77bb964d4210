/*
 * Builds JSON request bodies for range searches. Filter_MinMax puts one range filter on a field
 * into a SwFilterHeader together with paging, then serializes the header with null members left
 * out. Join wraps text fragments in braces, with commas between them. The class also reads an "id"
 * from JSON into a Guid.
 */
namespace Shopware_6.Data.Filter
 {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;
  using Interfaces;
  using Newtonsoft.Json;
  using Singular;

  public class DataFilterHelper : IGuid
   {
    /// <summary>
    /// Shared by both Filter_MinMax overloads: any member that is null is dropped from the output
    /// rather than written as null.
    /// </summary>
    public static readonly JsonSerializerSettings JssIgnoreNull = new JsonSerializerSettings
     {
      NullValueHandling = NullValueHandling.Ignore
     };

    [JsonProperty("id")]
    public string Id { set { if (!Guid.TryParse(value, out guid)) guid = Guid.Empty; } }

    [JsonIgnore] private Guid guid;
    [JsonIgnore] public Guid Guid { get => guid; }
    public string? apiAlias;

    #region Filter_MinMax - Standards für die Min/Max-Abfragen

    public class SwFilterHeader
     {

      public SwFilterHeader()
       {
       }

      public SwFilterHeader(int limit, int page)
       {
        Limit = limit;
        Page = page;
       }

      /// <summary>
      /// The Order values fix the output sequence as page, limit, filter, includes.
      /// </summary>
      [JsonProperty("filter", Order = 2)] public List<WilderFilter> Filter = new List<WilderFilter>();

      // Alle vorhandenen Parameter stehen in der 'OrderFilterParams'-Klasse
      [JsonProperty("includes", Order = 3)] public OrderFilterInclude? Includes = new OrderFilterInclude();

      [JsonProperty("limit", Order = 1)] public int Limit = 1;

      [JsonProperty("page", Order = 0)] public int Page = 1;

      /// <summary>
      /// Gives a fragment without braces, e.g. Limit 100 and Page 2 give "limit":100,"page":2, so
      /// it can be passed to Join.
      /// </summary>
      public override string ToString()
       {
        return string.Format("\"limit\":{0},\"page\":{1}", Limit, Page);
       }
     }

    /// <summary>
    /// MaxMinFilterString: Standard für die MinMax-Filter
    /// </summary>
    /// <param name="feldName"></param>
    /// <param name="minOrderNr"></param>
    /// <param name="maxOrderNr"></param>
    /// <returns></returns>
    public static string Filter_MinMax(string feldName, int minOrderNr, int maxOrderNr, int page = 1, int limit = 100)
     {
      // The two values become the range bounds on the named field.
      var wf = new WilderFilter
       {
        Feld = feldName,
        Parameter_Range = new WfParameter_Range { GrößerGleich = minOrderNr, KleinerGleich = maxOrderNr }
       };
      // Includes keeps its default instance. For example, Filter_MinMax("nr", 10, 20) gives page
      // 1, limit 100 and one range filter on "nr".
      var sp = new SwFilterHeader { Filter = new List<WilderFilter>(1) { wf }, Limit = limit, Page = page };

      return JsonConvert.SerializeObject(sp, JssIgnoreNull);
     }

    /// <summary>
    /// MaxMinFilterString: Standard für die MinMax-Filter
    /// </summary>
    /// <param name="feldName"></param>
    /// <param name="minOrderNr"></param>
    /// <param name="maxOrderNr"></param>
    /// <returns></returns>
    public static string Filter_MinMax(string feldName, string minOrderNr, string maxOrderNr, int page = 1, int limit = 100)
     {
      // Same as the int overload, except that the bounds are passed through as strings.
      var wf = new WilderFilter
       {
        Feld = feldName,
        Parameter_Range = new WfParameter_Range { GrößerGleich = minOrderNr, KleinerGleich = maxOrderNr }
       };
      var sp = new SwFilterHeader { Filter = new List<WilderFilter>(1) { wf }, Limit = limit, Page = page };

      return JsonConvert.SerializeObject(sp, JssIgnoreNull);
     }

    #endregion Filter_MinMax - Standards für die Min/Max-Abfragen

    /// <summary>
    /// Each value's ToString() is appended, so a null element throws; an empty call gives "{}", and
    /// Join(header, "x") gives {"limit":1,"page":1,x}.
    /// </summary>
    public static string Join(params object[] values)
     {
      StringBuilder sb = new StringBuilder("{");
      int restCount = values.Length;
      for (int i = 0; i < values.Length; i++)
       {
        sb.Append(values[i].ToString());
        // restCount reaches zero on the last element, so no comma follows it.
        if ((restCount -= 1) > 0)
         sb.Append(',');
       }
      sb.Append('}');
      return sb.ToString();
     }
   }
 }
