/*
 * Contract for cacheable objects: id, cache mode, refresh value, and creation and update times.
 */
using Shopware_6.Data.Base;
using System;

namespace Shopware_6.Data.Interfaces
{
    public interface ICacher
    {
        DateTime? Aktualisiert { get; }

        CacheMode Cache { get; }

        int CacheRefresh { get; }

        DateTime? Erstellt { get; }

        Guid Id { get; }

        void UpdateId(Guid id);
    }
}
