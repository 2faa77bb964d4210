/*
 * Contract resolver that leaves out any member marked with NotExportableAttribute or
 * System.NonSerializedAttribute when serializing. Callers use it through the shared Instance.
 */
namespace Shopware_6.Json
 {
  using Newtonsoft.Json;
  using Newtonsoft.Json.Serialization;
  using System.Reflection;

  public class ShouldSerializeContractResolver : DefaultContractResolver
   {
    public static readonly ShouldSerializeContractResolver Instance = new ShouldSerializeContractResolver();

    /// <summary>
    /// Die Exportprüfung nutzt den alten System.NonSerializedAttribute und den
    /// neuen Json.NotExportableAttribute.
    /// </summary>
    /// <param name="member"></param>
    /// <param name="memberSerialization"></param>
    /// <returns></returns>
    protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
     {
      JsonProperty jsonProperty = base.CreateProperty(member, memberSerialization);
      // The test runs each time the member is serialized, and it ignores the instance, so the
      // outcome depends only on the member's attributes.
      jsonProperty.ShouldSerialize = instance =>
       {
        foreach (var attribute in member.CustomAttributes)
         {
          if (attribute?.AttributeType == null)
           continue;

          if (attribute.AttributeType.Equals(typeof(Json.NotExportableAttribute)) ||
           attribute.AttributeType.Equals(typeof(System.NonSerializedAttribute)))
           return false;
         }
        return true;
       };

      return jsonProperty;
     }
   }
 }
