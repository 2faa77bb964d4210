/*
 * Builds product price searches filtered by productId, which CompressedGuidConverter writes as a
 * compressed GUID.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Base;
using Shopware_6.Data.Filter;
using Shopware_6.Json;
using System;

namespace Shopware_6.Data.Singular
{
    public class ProductPriceFilterHelper : SwFilterHelper<ProductPriceDataFilterHelper>
    {
    }
    public class ProductPriceDataFilterHelper : DataFilterHelper
    {
        [JsonProperty("productId"), JsonConverter(typeof(CompressedGuidConverter))]
        public Guid ArtikelId;
    }
}
