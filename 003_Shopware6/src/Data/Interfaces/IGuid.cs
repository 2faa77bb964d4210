/*
 * Contract for objects that expose a Guid value.
 */
using System;

namespace Shopware_6.Data.Interfaces
{
    public interface IGuid
    {
        Guid Guid { get; }
    }
}
