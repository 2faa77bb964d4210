using Shopware_6.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Shopware_6.Data.Singular
{
    public class Reflektor
    {
        public readonly Dictionary<string, PropertyInfo> dictJsonPropStc = [];

        public readonly Dictionary<string, FieldInfo> dictJsonFieldStc = [];

        public readonly Dictionary<string, string> dictJsonTranslateFwd = [];
        public readonly Dictionary<string, string> dictJsonTranslateRev = [];

        public Reflektor(Type typ)
        {
            // Non-public members are included, so private JSON properties are indexed too.
            var arrProps = typ.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            foreach (var prop in arrProps)
            {
                bool flag = false;
                string nxtName = null;

                foreach (var customAttr in prop.CustomAttributes)
                {
                    // NotExportable or NonSerialized stop the attribute scan, and a member is left
                    // out if its JsonProperty was not seen earlier.
                    if (customAttr.AttributeType.Equals(typeof(NotExportableAttribute)) || customAttr.AttributeType.Equals(typeof(NonSerializedAttribute)))
                    {
                        flag = false;
                        break;
                    }

                    if (customAttr.AttributeType.Equals(typeof(Newtonsoft.Json.JsonPropertyAttribute)))
                    {
                        flag = true;
                        for (int k = 0; k < customAttr.NamedArguments.Count; k++)
                        {
                            var namedArg = customAttr.NamedArguments[k];
                            if (namedArg.MemberName == "PropertyName")
                            {
                                nxtName = namedArg.TypedValue.Value.ToString();
                                break;
                            }
                        }
                        // The name may also be the constructor argument, as in [JsonProperty("id")].
                        nxtName ??= customAttr.ConstructorArguments.Count > 0 ? customAttr.ConstructorArguments[0].Value as string : null;

                        if (nxtName != null)
                        {
                            break;
                        }
                    }
                }

                if (flag)
                {
                    // Add throws on a duplicate, so two members with the same JSON name raise an
                    // exception in the reverse map.
                    dictJsonPropStc.Add(prop.Name, prop);

                    if (nxtName != null)
                    {
                        dictJsonTranslateFwd.Add(prop.Name, nxtName);
                        dictJsonTranslateRev.Add(nxtName, prop.Name);
                    }
                }
            }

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
                        // The name is the constructor argument or the named PropertyName argument.
                        nxtName = customAttr.ConstructorArguments.Count > 0 ? customAttr.ConstructorArguments[0].Value as string
                            : customAttr.NamedArguments.FirstOrDefault(a => a.MemberName == "PropertyName").TypedValue.Value as string;
                    }
                }

                if (flag)
                {
                    var key = fld.Name;
                    dictJsonFieldStc.Add(key, fld);

                    if (nxtName != null)
                    {
                        dictJsonTranslateFwd.Add(key, nxtName);
                        dictJsonTranslateRev.Add(nxtName, key);
                    }
                }
            }
        }
    }

    public class Reflektor2
    {
        public readonly Dictionary<string, bool> dictJsonProp = [];
        public readonly Dictionary<string, bool> dictJsonField = [];
    }

}
