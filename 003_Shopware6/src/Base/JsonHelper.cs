using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Shopware_6.Base
{
    /// <summary>
    /// Hilfsmethoden für die Verarbeitung von Json-Daten. <br/>
    /// Ersatz Singular-Serial-Coder(JSON) <br/>
    /// </summary>
    public class JsonHelper
    {
        /// <summary>
        /// Turns single quotes into double quotes everywhere, including inside values, so text with
        /// apostrophes changes too.
        /// </summary>
        public static String Nicer(string value)
        {
            return value.Replace('\'', '"').Replace("\t", " ").Replace("\r\n", "\n");
        }

        /// <summary>
        /// Concates strings with comma and wrap in braces.
        /// </summary>
        /// <param name="list">List of string to concate.</param>
        /// <returns>String in JSon grammarer.</returns>
        public static String Joiner_wB(List<String> list)
        {
            return "{" + String.Join(",", list) + "}";
        }

        /// <summary>
        /// Trims and joins lines with no separator, so words split across lines run together; null
        /// or blank gives "".
        /// </summary>
        public static String Compress(string value)
        {
            if (String.IsNullOrWhiteSpace(value)) { return ""; }

            string[] lines = value.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

            StringBuilder sb = new StringBuilder();
            foreach (var line in lines)
            {
                sb.Append(line.Trim());
            }
            return sb.ToString();
        }

        public static String NicerCompress(string value)
        {
            return JsonHelper.Compress(JsonHelper.Nicer(value));
        }
    }
}
