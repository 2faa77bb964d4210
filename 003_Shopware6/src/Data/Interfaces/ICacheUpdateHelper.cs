/*
 * Contract for updating the IETF language tag of a cached value; returns a bool.
 */
using Shopware_6.Data.Singular;

namespace Shopware_6.Data.Interfaces
{
    public interface ICacheUpdateHelper<T>
    {
        bool UpdateIetfLanguageTag(T cachedValue);
    }
}
