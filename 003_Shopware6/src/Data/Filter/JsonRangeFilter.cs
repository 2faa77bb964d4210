using Newtonsoft.Json.Linq;

namespace Shopware_6.Data.Filter
{
    public static class JsonRangeFilter
    {
        /// <summary>
        /// Member names must stay lowercase because ToString() of each member is the operator key
        /// in the filter JSON.
        /// </summary>
        public enum RangeOp
        {
            gt,     // range greater than → "gt"
            gte,    // range greater than or equal → "gte"
            lt,     // range less than → "lt"
            lte,    // range less than or equal → "lte"
        }

        public class RangeKeyValue
        {
            public RangeKeyValue(RangeOp rangeOp, object value)
            {
                RngOp = rangeOp; Value = value;
            }
            public RangeOp RngOp { get; }
            public object Value { get; }
        }

        /// <summary>
        /// Erstellt einen Range-Filter.
        /// 
        /// Anwendungsbeispiel:
        ///    (topseller.quantity gt 25) &lt; 50)
        /// 
        /// </summary>
        /// <remarks> https://developer.shopware.com/docs/concepts/api/filtering.html#range </remarks>
        public static string CreateFilterString(string field, RangeKeyValue lower, RangeKeyValue upper)
        {
            // The writer is the root token; only the filter object built below ends up in the
            // returned string.
            JTokenWriter jt = JsonFilterBase.CreateJTokenWriter(false); // ROOT

            /* Start Filter-Object */
            jt.WriteStartObject();

            jt.WritePropertyName("type");
            jt.WriteValue("range");

            jt.WritePropertyName("field");
            jt.WriteValue(field);

            jt.WritePropertyName("parameters");

            /* Start Parameter-Object */
            jt.WriteStartObject();

            // The operator names come from the enum member names, so renaming a RangeOp member
            // changes the JSON key sent to the shop.
            jt.WritePropertyName($"{lower.RngOp}");
            // Values are written as strings, so a number such as 25 goes out as "25", not as a
            // JSON number.
            jt.WriteValue($"{lower.Value}");

            // If lower and upper share the same RangeOp, the same property name is written twice
            // in one object.
            jt.WritePropertyName($"{upper.RngOp}");
            jt.WriteValue($"{upper.Value}");

            /* Ende Parameter-Object */
            jt.WriteEndObject();

            // Only the outer filter object is left open here; the returned text comes from
            // whatever token the writer has built so far.
            return jt.Token.ToString();
        }
    }
}
