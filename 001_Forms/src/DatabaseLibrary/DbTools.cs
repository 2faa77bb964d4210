using System;
using System.Globalization;

namespace DatabaseLibrary {
    public static class DbTools {
        /// <summary>
        /// Schreibt einen Wert als SQL-Literal (Zahlen mit Punkt, Text in Anführungszeichen).
        /// </summary>
        public static string ValueToDBValue(object wert) {
            switch(wert) {
                case null:
                    return "NULL";
                case bool b:
                    return b ? "1" : "0";
                case string s:
                    return "'" + s.Replace("\\", "\\\\").Replace("'", "''") + "'";
                default:
                    return Convert.ToString(wert, CultureInfo.InvariantCulture);
            }
        }
    }
}
