/*
 * Exposes a Guid so GuidHelper.GetIDs can collect the ids of implementing objects into an array.
 */
using System;

namespace Valnefen.HttpSupport.Interfaces
{
    public interface IGuid
    {
        Guid Guid { get; }
    }
}
