/*
 * Builds filter JSON strings with a Json.NET token writer: a list of field filters with one value
 * each, a list of field filters with value arrays, or a plain id list.
 */
using Newtonsoft.Json.Linq;

namespace Shopware_6.Data.Filter
{
    internal static class JsonSimpleFilter
    {
        /// <summary>
        /// Each name is written as the filter type exactly as spelled, so renaming a member changes
        /// the JSON.
        /// </summary>
        public enum Type1
        {
            contains,
            equalsAny,
            prefix,
            suffix
        }

        /// <summary>
        /// Type2 equalsAny writes its values as an array, whereas Type1 equalsAny writes a single
        /// string.
        /// </summary>
        public enum Type2
        {
            equalsAny,
            equalsAll
        }

        /// <summary>
        /// Writes one filter object per pair, in order: (contains, (name, Schraube)) gives filter
        /// [{type contains, field name, value Schraube}], and no pairs give an empty array.
        /// </summary>
        public static string CreateFilterString(Type1 filterTyp, params (string, string)[] kvps)
        {
            JTokenWriter jt = JsonFilterBase.CreateJTokenWriter(false); // ROOT

            /* Start Filter-Object */
            jt.WritePropertyName("filter");

            /* Start Filter-Content-Array */
            jt.WriteStartArray();

            for (int i = 0; i < kvps.Length; i++)
            {
                /* Start Filter-Content-Item */
                jt.WriteStartObject();

                jt.WritePropertyName("type");
                jt.WriteValue(filterTyp.ToString());

                jt.WritePropertyName("field");
                jt.WriteValue(kvps[i].Item1);

                jt.WritePropertyName("value");
                jt.WriteValue(kvps[i].Item2);

                /* Ende Filter-Content-Item */
                jt.WriteEndObject();
            }

            /* Ende Filter-Content-Array */
            jt.WriteEndArray();

            // Token is the whole tree written so far; JToken.ToString returns it as indented JSON.
            return jt.Token.ToString();
        }

        /// <summary>
        /// Writes ids as an array of the given strings, in order and with duplicates kept.
        /// </summary>
        public static string CreateIDsFilterString(params string[] ids)
        {
            JTokenWriter jt = JsonFilterBase.CreateJTokenWriter(false); // ROOT

            /* Start Filter-Object */
            jt.WritePropertyName("ids");

            /* Start Filter-Content-Array */
            jt.WriteStartArray();

            for (int i = 0; i < ids.Length; i++)
            {
                jt.WriteValue(ids[i]);
            }

            /* Ende Filter-Content-Array */
            jt.WriteEndArray();

            return jt.Token.ToString();
        }

        /// <summary>
        /// Like the Type1 overload, except that each value is an array: (equalsAny, (id, [a, b]))
        /// gives value [a, b], and an empty array writes value [].
        /// </summary>
        public static string CreateFilterString(Type2 filterTyp, params (string, string[])[] kvps)
        {
            JTokenWriter jt = JsonFilterBase.CreateJTokenWriter(false); // ROOT

            /* Start Filter-Object */
            jt.WritePropertyName("filter");

            /* Start Filter-Content-Array */
            jt.WriteStartArray();

            for (int i = 0; i < kvps.Length; i++)
            {
                /* Start Filter-Content-Item */
                jt.WriteStartObject();

                jt.WritePropertyName("type");
                jt.WriteValue(filterTyp.ToString());

                jt.WritePropertyName("field");
                jt.WriteValue(kvps[i].Item1);

                jt.WritePropertyName("value");
                jt.WriteStartArray();
                foreach (var item in kvps[i].Item2)
                {
                    jt.WriteValue(item);
                }
                jt.WriteEndArray();


                /* Ende Filter-Content-Item */
                jt.WriteEndObject();
            }

            /* Ende Filter-Content-Array */
            jt.WriteEndArray();

            return jt.Token.ToString();
        }
    }
}
