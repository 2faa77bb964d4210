/*
 * Forward-only reader contract; DataReaderEx implements it over rows it has already fetched, and
 * Dispose comes from IDisposable.
 */
using System;

namespace DatabaseLibrary {
    /// <summary>
    /// Vorwärts lesbares Abfrageergebnis.
    /// </summary>
    public interface IDataReaderEx : IDisposable {
        bool Read();
        string GetString(int index);
        string GetString(string spalte);
        int GetInt32(string spalte);
    }
}
