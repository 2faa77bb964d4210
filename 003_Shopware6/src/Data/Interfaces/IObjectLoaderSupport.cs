/*
 * Contract for objects that supply a URL term as text.
 */
using System;

namespace Shopware_6.Data.Interfaces
{
    public interface IObjectLoaderSupport
    {
        String UrlTerm { get; }
    }
}
