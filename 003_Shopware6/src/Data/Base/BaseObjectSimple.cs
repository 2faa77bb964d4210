/*
 * Numbers each object of a derived type from one shared counter at construction, starting at 1,
 * and makes each subtype state its cache mode.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Interfaces;
using System.Threading;

namespace Shopware_6.Data.Base
{
    public abstract class BaseObjectSimple
    {
        [JsonIgnore]
        public int UUID { get; } = 0;

        [JsonIgnore]
        private static int uuidCounter = 0;

        [JsonIgnore]
        public abstract CacheMode Cache { get; }

        protected BaseObjectSimple()
        {
            UUID = Interlocked.Increment(ref uuidCounter);
        }

    }
}
