/*
 * Base for objects that carry the server's createdAt and updatedAt times, which the cache compares
 * to decide whether a newer copy replaces an older one.
 */
using Newtonsoft.Json;
using Shopware_6.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Json;
using System;

namespace Shopware_6.Data.Base
{
    public abstract class Timestamps_CU : BaseObject, ITimestamps_CU
    {
        public const string C_CreatedAt = "createdAt";
        public const string C_UpdatedAt = "updatedAt";
        public const string C_MaxDate = "2999-12-31";

        /// <summary>
        /// Order puts createdAt first and updatedAt second, ahead of members with default or higher
        /// Order.
        /// </summary>
        [JsonProperty("updatedAt", Order = -1000002)]
        public DateTime? Aktualisiert { get; set; }

        [JsonProperty("createdAt", Order = -1000003)]
        public DateTime? Erstellt { get; set; }

        [JsonProperty("apiAlias"), NotExportable]
        public override string ApiAlias => "";

        public void UpdateTimestamps(ITimestamps_CU value)
        {
            Aktualisiert = value.Aktualisiert;
            Erstellt = value.Erstellt;
        }

    }
}
