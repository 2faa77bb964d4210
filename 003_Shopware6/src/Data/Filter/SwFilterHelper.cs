using Newtonsoft.Json;
using System.Collections.Generic;

namespace Shopware_6.Data.Filter
{
    /// <summary>
    /// Reply of a search request: the "data" list with the records of type T.
    /// </summary>
    public class SwFilterHelper<T> : ISwFilterHelper<T>
    {
        [JsonProperty("data")] public List<T> Data { get; set; } = new List<T>();
    }
}
