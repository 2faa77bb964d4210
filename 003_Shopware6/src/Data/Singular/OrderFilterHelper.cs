/*
 * Defines the filter types for order searches. SwFilterHelper is given the order-specific data
 * filter, which adds an orderNumber criterion. OrderFilterInclude lists the order fields to
 * request, by default id and orderNumber.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Filter;
using System.Collections.Generic;

namespace Shopware_6.Data.Singular
{
    public class OrderFilterHelper : SwFilterHelper<OrderDataFilterHelper>
    {
    }
    public class OrderFilterInclude
    {
        /// <summary>
        /// Eigenschaft bei Suchabfragen hinzufügen.
        /// </summary>
        [JsonProperty("order")]
        public List<string> Order = new List<string>
        {
            "id", "orderNumber"
        };
    }
    public class OrderDataFilterHelper : DataFilterHelper
    {
        /// <summary>
        /// Auftrags- oder Bestellnummer
        /// </summary>
        [JsonProperty("orderNumber")]
        public string? Bestellnummer;
    }
}
