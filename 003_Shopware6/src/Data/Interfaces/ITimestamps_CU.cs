/*
 * Contract for objects with settable creation and update times.
 */
using System;

namespace Shopware_6.Data.Interfaces
{
    public interface ITimestamps_CU
    {
        DateTime? Erstellt { get; set; }
        DateTime? Aktualisiert { get; set; }
    }
}
