/*
 * Exposes an object's identifier as a Guid through the Id property.
 */
using System;

namespace Valnefen.HttpSupport.Interfaces
{
    public interface IObjectId
    {
        Guid Id { get; }
    }
}
