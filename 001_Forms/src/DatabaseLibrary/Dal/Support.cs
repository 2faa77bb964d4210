/*
 * Maps a lower-case table name to the Table subclass that describes it.
 */
using System;
using DatabaseLibrary.Dal.Schema;

namespace DatabaseLibrary.Dal {
    public static class Support {
        /// <summary>
        /// Die Schema-Klasse zu einem Tabellennamen (klein geschrieben), oder null.
        /// </summary>
        public static Type GetTableType(string tabelle) {
            // The match is exact and case-sensitive, so "Steuersatz", " steuersatz" and null all
            // fall to default and return null.
            switch(tabelle) {
                case "steuersatz":
                    return typeof(Steuersatz);
                case "buchungstext":
                    return typeof(Buchungstext);
                case "postdokumenttyp":
                    return typeof(Postdokumenttyp);
                case "mahnstufe":
                    return typeof(Mahnstufe);
                default:
                    return null;
            }
        }
    }
}
