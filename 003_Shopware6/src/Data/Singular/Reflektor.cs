/*
 * Scans a type by reflection and records which of its instance properties and fields take part in
 * JSON, along with maps between member names and JSON names. A member counts when it has
 * JsonProperty and neither NotExportable nor NonSerialized.
 */
using Shopware_6.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Shopware_6.Data.Singular
{
    public class Reflektor
    {
        /// <summary>
        /// Both member maps use the C# member name as key.
        /// </summary>
        public readonly Dictionary<string, PropertyInfo> dictJsonPropStc = [];

        public readonly Dictionary<string, FieldInfo> dictJsonFieldStc = [];

        /// <summary>
        /// The forward map goes from member name to JSON name and the reverse map the other way;
        /// for example, Hersteller's field Id maps to product_manufacturer_id.
        /// </summary>
        public readonly Dictionary<string, string> dictJsonTranslateFwd = [];
        public readonly Dictionary<string, string> dictJsonTranslateRev = [];

        public Reflektor(Type typ)
        {
            // Scans public and non-public instance properties; static ones are skipped.
            var arrProps = typ.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            foreach (var prop in arrProps)
            {
                bool flag = false;
                string nxtName = null;

                foreach (var customAttr in prop.CustomAttributes)
                {
                    // NotExportable or NonSerialized leave the member out, whether they come before
                    // or after its JsonProperty.
                    if (customAttr.AttributeType.Equals(typeof(NotExportableAttribute)) || customAttr.AttributeType.Equals(typeof(NonSerializedAttribute)))
                    {
                        flag = false;
                        break;
                    }

                    if (customAttr.AttributeType.Equals(typeof(Newtonsoft.Json.JsonPropertyAttribute)))
                    {
                        flag = true;
                        // A bare [JsonProperty] gives null here, so the member is listed but gets
                        // no translation entries.
                        nxtName = JsonName(customAttr);
                    }
                }

                if (flag)
                {
                    // Dictionary.Add throws on a repeated key, so two members with the same JSON
                    // name make the constructor throw at the reverse map.
                    dictJsonPropStc.Add(prop.Name, prop);

                    if (nxtName != null)
                    {
                        dictJsonTranslateFwd.Add(prop.Name, nxtName);
                        dictJsonTranslateRev.Add(nxtName, prop.Name);
                    }
                }
            }

            // Fields follow the same rules; a field that shares a JSON name with a property also
            // throws at the reverse map.
            var arrPflds = typ.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            foreach (var fld in arrPflds)
            {
                bool flag = false;
                string nxtName = null;

                foreach (var customAttr in fld.CustomAttributes)
                {
                    if (customAttr.AttributeType.Equals(typeof(NotExportableAttribute)) || customAttr.AttributeType.Equals(typeof(NonSerializedAttribute)))
                    {
                        flag = false;
                        break;
                    }
                    if (customAttr.AttributeType.Equals(typeof(Newtonsoft.Json.JsonPropertyAttribute)))
                    {
                        flag = true;
                        nxtName = JsonName(customAttr);
                    }
                }

                if (flag)
                {
                    var key = fld.Name;
                    // For Hersteller this lists Name, Id and SpracheId, which map to name,
                    // product_manufacturer_id and languageId.
                    dictJsonFieldStc.Add(key, fld);

                    if (nxtName != null)
                    {
                        dictJsonTranslateFwd.Add(key, nxtName);
                        dictJsonTranslateRev.Add(nxtName, key);
                    }
                }
            }
        }

        /// <summary>
        /// JSON name of a JsonProperty attribute: the named PropertyName argument, else the
        /// constructor argument, as in [JsonProperty("id")].
        /// </summary>
        private static string JsonName(CustomAttributeData customAttr) =>
            customAttr.NamedArguments.FirstOrDefault(a => a.MemberName == "PropertyName").TypedValue.Value as string
            ?? (customAttr.ConstructorArguments.Count > 0 ? customAttr.ConstructorArguments[0].Value as string : null);
    }

    /// <summary>
    /// Two string-to-bool maps and nothing else; no code here fills them.
    /// </summary>
    public class Reflektor2
    {
        public readonly Dictionary<string, bool> dictJsonProp = [];
        public readonly Dictionary<string, bool> dictJsonField = [];
    }

}
