/*
 * Contract for a filter helper that exposes its result list as Data.
 */
using Newtonsoft.Json.Linq;
using Shopware_6.Data.Singular;
using Shopware_6.Base;
using System.Collections.Generic;
using System.Net.Http;

namespace Shopware_6.Data.Filter
{
    public interface ISwFilterHelper<T>
    {
        List<T> Data { get; }
    }
}
