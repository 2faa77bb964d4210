using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using System;
using System.Reflection;

namespace Shopware_6.Data.Singular
{
    /// <summary>
    /// Zu löschende Kopien von existierenden Klassen zu temporären Beseitigungszwecken müssender Defizienzen.
    /// </summary>
    public class JsonKvpWriter
    {
        #region Lokale Properties

        private JTokenWriter jtw;
        private object objekt;

        #endregion

        #region Ctor

        /// <summary>
        /// Starts with a fresh token writer, so the result is an independent JSON fragment.
        /// </summary>
        public JsonKvpWriter(object value)
        {
            this.jtw = new JTokenWriter();
            this.objekt = value;
        }
        /// <summary>
        /// Appends to a writer supplied by the caller, for example when building a larger object.
        /// </summary>
        public JsonKvpWriter(JTokenWriter jtw, object value)
        {
            this.jtw = jtw;
            this.objekt = value;
        }

        #endregion

        #region Erweiterungen

        /// <summary>
        /// Schreibt den Wert (Json-Key oder Feld im Ziel) in den Writer.
        /// </summary>
        public bool WriteJsonKvp(Reflektor reflektor, string jsonOrMemberName)
        {
            // The name is first mapped through the reverse JSON translation table. Unknown names
            // write nothing and return false.
            if (reflektor.dictJsonTranslateRev.TryGetValue(jsonOrMemberName, out string? ms))
            {
                object? value = null;
                FieldInfo? fx = null;

                // Properties are checked before fields. Only a field match sets fx, and the array
                // check below relies on that.
                if (reflektor.dictJsonPropStc.TryGetValue(ms, out PropertyInfo? pi))
                {
                    value = pi.GetValue(objekt);
                }
                else if (reflektor.dictJsonFieldStc.TryGetValue(ms, out fx))
                {
                    value = fx.GetValue(objekt);
                }

                // Null members are skipped entirely, so no key is written and the method returns
                // false.
                if (value != null)
                {
                    this.jtw.WritePropertyName(jsonOrMemberName);

                    // Wenn Guid => Hex-String, sonst je nach Datum und Value-Type unterschiedlich ...
                    if (value is Guid guid)
                    {
                        // A Guid is written as a hex string, matching the compressed form the API
                        // expects.
                        this.jtw.WriteValue(GuidHelper.ToHexString(guid));
                    }
                    else if ((fx != null && fx.FieldType.IsArray) || (pi != null && pi.PropertyType.IsArray))
                    {
                        // Wenn Property oder Feld vom Typ von Array.

                        Array? aValue = value as Array;
                        // An empty array is written as []. Elements that do not implement
                        // IToJsonString are silently left out.
                        if (aValue != null)
                        {
                            this.jtw.WriteStartArray();
                            for (int i = 0; i < aValue.Length; i++)
                            {
                                var element = aValue.GetValue(i);
                                if (element is IToJsonString arr)
                                {
                                    arr.ToJsonString(this.jtw);
                                }
                            }
                            this.jtw.WriteEndArray();
                        }
                    }
                    else
                    {
                        this.jtw.WriteValue(value);
                    }
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
