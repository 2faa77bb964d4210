/*
 * Base for API objects that carry a Guid id and an optional version id, both serialized through
 * CompressedGuidConverter. Speichern picks between creating and updating from the id alone.
 * Setting Id or VersionId through the properties calls NotifyChanged, which subclasses may
 * override, while the constructors, UpdateFields and SetEmptyId write the fields directly and do
 * not call it. The static helpers build Newtonsoft settings and serializers that use
 * ShouldSerializeContractResolver, drop null values and indent when a debugger is attached.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Json;

using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace Shopware_6.Base
{
    public abstract class BaseObject : BaseObjectSimple, IObjectId, IBaseObject
    {
        [JsonIgnore]
        private Guid id_;
        [JsonIgnore]
        private Guid? versionId;

        public const string C_ApiAlias = "apiAlias";
        public const string C_Associations = "\"associations\":";
        public const string C_DataPath = "data";
        public const string C_DataTerm = "data";
        public const string C_NameTerm = "name";
        public const string C_ObjectID = "id";
        public const string C_TotalPath = "total";
        public const string C_TotalTerm = "total";

        [JsonIgnore]
        public abstract string ApiAlias { get; }

        protected abstract bool Speichern_Modifizieren();

        protected abstract bool Speichern_Neu();

        public abstract bool Löschen();

        protected BaseObject()
        {
            id_ = Guid.Empty;
        }

        /// <summary>
        /// Reads the bytes in the order GuidHelper.FromByteArray expects, with the first three
        /// groups swapped. Input shorter than 16 bytes is zero-padded; a longer one throws.
        /// </summary>
        protected BaseObject(byte[] array)
        {
            id_ = GuidHelper.FromByteArray(array);
        }

        protected BaseObject(Guid guid)
        {
            id_ = guid;
        }

        /// <summary>
        /// Order 10000 writes id after properties with a lower order, while the -1000004 on
        /// versionId writes it before them.
        /// </summary>
        [JsonProperty("id", Order = 10000)]
        [JsonConverter(typeof(CompressedGuidConverter))]
        public Guid Id
        {
            [DebuggerStepThrough]
            get => id_;
            set
            {
                id_ = value;
                NotifyChanged();
            }
        }

        /// <summary>
        /// True while no id is set, as Speichern treats an object as new.
        /// </summary>
        [JsonIgnore]
        public bool IsNew => id_ == Guid.Empty;

        public void UpdateId(Guid id) => Id = id;

        [JsonProperty("versionId", Order = -1000004)]
        [JsonConverter(typeof(CompressedGuidConverter))]
        public Guid? VersionId
        {
            get => versionId;
            set
            {
                versionId = value;
                NotifyChanged();
            }
        }

        protected virtual void NotifyChanged([CallerMemberName] string memberName = "")
        {
        }

        /// <summary>
        /// Copies only the version id and bypasses the property, so no NotifyChanged is raised.
        /// </summary>
        protected void UpdateFields(IBaseObject value)
        {
            versionId = value.VersionId;
        }

        public void SetEmptyId() => id_ = Guid.Empty;

        /// <summary>
        /// The settings default to unindented output and the serializer to indented; an attached
        /// debugger forces indentation in both.
        /// </summary>
        public static JsonSerializerSettings Create_SwSerializerSettings(bool indented = false) =>
            new()
            {
                ContractResolver = new ShouldSerializeContractResolver(),
                Formatting = Debugger.IsAttached || indented ? Formatting.Indented : Newtonsoft.Json.Formatting.None,
                NullValueHandling = NullValueHandling.Ignore
            };

        public static JsonSerializer Create_SwSerializer(bool indented = true) =>
            new()
            {
                ContractResolver = new ShouldSerializeContractResolver(),
                Formatting = Debugger.IsAttached || indented ? Formatting.Indented : Newtonsoft.Json.Formatting.None,
                NullValueHandling = NullValueHandling.Ignore
            };

        public string SwSerializer(bool indented = true)
        {
            JsonSerializer jsonSerializer = Create_SwSerializer(indented);
            var stringBuilder = new StringBuilder();
            // The StringWriter appends straight into the builder, so the builder holds the whole
            // JSON once Serialize returns.
            jsonSerializer.Serialize(new StringWriter(stringBuilder), this);
            return stringBuilder.ToString();
        }


        /// <summary>
        /// Id is assigned before Speichern_Neu runs, so the new object already carries its Guid and
        /// NotifyChanged fires for it. The id stays set even if Speichern_Neu returns false, so the
        /// next call goes to Speichern_Modifizieren.
        /// </summary>
        public virtual bool Speichern()
        {
            if (Id == Guid.Empty)
            {
                Id = Guid.NewGuid();
                return Speichern_Neu();
            }

            return Speichern_Modifizieren();
        }

      

        /// <summary>
        /// Builds a JSON fragment such as "associations":{"a":{},"b":{}}; the closing brace
        /// overwrites the last comma. With no values it gives "associations":{}.
        /// </summary>
        public static string CreateAssociations(params string[] values)
        {
            var b = new StringBuilder(C_Associations).Append("{");
            foreach (var i in values)
            {
                b.Append("\"" + i + "\":").Append("{},");
            }

            // With no values the last character is the opening brace, which must stay, so a
            // closing brace is appended instead of overwriting.
            if (values.Length == 0) b.Append('}'); else b[b.Length - 1] = '}';
            return b.ToString();
        }
    }
}
