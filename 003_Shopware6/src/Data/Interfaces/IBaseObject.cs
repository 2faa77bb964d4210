/*
 * Contract for objects that expose an optional version id.
 */
using System;

namespace Shopware_6.Data.Interfaces
{
    public interface IBaseObject
    {
        Guid? VersionId { get; }
    }
}
