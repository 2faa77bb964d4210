/*
 * Contract for objects with a Guid id that can be cleared, as Speichern_Neu does on failure.
 */
using System;
using Newtonsoft.Json;
using Shopware_6.Base;
using Shopware_6.Data.Singular;

namespace Shopware_6.Data.Interfaces
{
    public interface IObjectId
    {
        Guid Id { get; }
        void SetEmptyId();
    }
}
