/*
 * Values of one result column, with conversion to a typed list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DatabaseLibrary {
    /// <summary>
    /// Die Werte einer Ergebnisspalte (DbConnection.getSingleColumn).
    /// </summary>
    public class SingleColumn : List<object> {
        /// <summary>
        /// Null maps to default(T), for example 0 for int; a long 5 becomes int 5 through
        /// Convert.ChangeType.
        /// </summary>
        public List<T> ZuListe<T>() {
            return this.Select(wert => wert == null ? default(T) : (T)Convert.ChangeType(wert, typeof(T))).ToList();
        }
    }
}
