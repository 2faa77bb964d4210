using System;

namespace DatabaseLibrary.Base {
    /// <summary>
    /// Ein Insert verletzt einen eindeutigen Schlüssel.
    /// </summary>
    public class FenvitoDuplicateEntryException : Exception {
        public FenvitoDuplicateEntryException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
