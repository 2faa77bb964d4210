/*
 * Json.NET converter that writes a Guid or a string with its hyphens removed and in lowercase. It
 * reads JSON strings back into Guid or Guid?. Everything else ends in a
 * JsonSerializationException.
 */
namespace Shopware_6.Json
 {
  using System;
  using Newtonsoft.Json;

  public class CompressedGuidConverter : JsonConverter
   {
    [JsonIgnore]
    public const string className = nameof(CompressedGuidConverter);

    public CompressedGuidConverter() { }

    public override void WriteJson(
     JsonWriter writer, object value, JsonSerializer serializer)
     {
      switch (value)
       {
        // A null value is written as JSON null. A string is only stripped and lowercased, not
        // checked: "A1B2-C3" gives "a1b2c3".
        case null: writer.WriteNull(); return;

        case Guid g:
         writer.WriteValue(g.ToString().Replace("-", "").ToLower());
         return;

        case string s:
         writer.WriteValue(s.Replace("-", "").ToLower());
         return;

        default:
         throw new JsonSerializationException(
          string.Format("Der Wert {0} ist nicht per 'CompressedGuidConverter' " +
           "serialisierbar.", value));
       }
     }

    public override object? ReadJson(
     JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
     {
      // A JSON null returns null whatever the target type is.
      if (reader.TokenType == JsonToken.Null) return null;

      bool isNullable = false;
      string objTypeName = objectType.ToString();
      // A Nullable<> target is recognised by its type name, and t becomes the underlying type.
      if (objTypeName.Contains("System.Nullable"))
       isNullable = true;

      Type t = isNullable ? Nullable.GetUnderlyingType(objectType) : objectType;

      try
       {
        // Only a Guid target produces a value; any other token type or target type reaches the
        // throw below.
        if (reader.TokenType == JsonToken.String)
         {
          // An empty string returns null only for Guid?; for Guid it reaches new Guid(""), whose
          // exception is caught and replaced by the throw below.
          string? s = reader.Value?.ToString();

          // Aufruf für nullable?
          if (s == null || string.IsNullOrEmpty(s) && isNullable) return null;

          // Aufruf von einem Guid-Wert?
          if (t.Equals(typeof(Guid)))
           return new Guid(s);
         }
       }
      catch (Exception)
       {
        // is handled by the throw statement below
       }

      // The message reads "CompressedGuidConverter::ReadJson".
      throw new JsonSerializationException(MethodNameHelper.CallerMemberName(className));
     }

    /// <summary>
    /// Accepts Guid, Guid? and string, matched by the text of the type name.
    /// </summary>
    public override bool CanConvert(Type objectType)
     {
      // Der Type ist entweder vom Typ t oder Nullable<t>...
      Type t = (objectType.ToString().Contains("System.Nullable"))
       ? Nullable.GetUnderlyingType(objectType)
       : objectType;

      string ot = t.ToString();
      // String im Json, anschließend Guid-Konversion
      return ot.Contains("System.Guid") || ot.Contains("System.String");
     }
   }
 }
