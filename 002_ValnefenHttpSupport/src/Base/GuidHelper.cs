using Valnefen.HttpSupport.Interfaces;
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

namespace Valnefen.HttpSupport.Base
{
    /// <summary>
    /// Converts between .NET Guids and the database's binary and hex forms, whose first three
    /// groups are big-endian.
    /// </summary>
    public class GuidHelper
    {
        /// <summary>
        /// converts a string[] of (some) hexdecimal strings (with length = 32) to the internal Guid[] representation
        /// </summary>
        [DebuggerStepThrough]
        public static Guid[] Convert(string[] array)
        {
            // Null or empty input gives an empty array; each element must be a format accepted by
            // the Guid string constructor or it throws.
            if (array == null || array.Length == 0)
                return Array.Empty<Guid>();

            int Count = array.Length;
            var lst_new = new Guid[Count];
            for (int i = 0; i < Count; i++)
            {
                lst_new[i] = new Guid(array[i]);
            }
            return lst_new;
        }

        /// <summary>
        /// convert GUID in (Mysql) binary format to dotnet Guid
        /// see https://stackoverflow.com/questions/9195551/why-does-guid-tobytearray-order-the-bytes-the-way-it-does
        /// </summary>
        public static Guid? FromBinaryAnsiString(string binString)
        {
            if (string.IsNullOrWhiteSpace(binString))
                return null;

            // Each character must map to exactly one byte to give 16 bytes; Encoding.Default is
            // UTF-8 under .NET, Latin1 keeps one byte per character.
            return FromByteArray(Encoding.Latin1.GetBytes(binString));
        }

        /// <summary>
        /// convert GUID in (Mysql) binary format to dotnet Guid
        /// see https://stackoverflow.com/questions/9195551/why-does-guid-tobytearray-order-the-bytes-the-way-it-does
        /// </summary>
        [DebuggerStepThrough]
        public static Guid? FromByteArray(byte[] array)
        {
            if (array == null || array.Length == 0)
                return null;

            // Anything but exactly 16 bytes throws; null and empty give null instead.
            if (array.Length != 16)
                throw new ArgumentOutOfRangeException();

            // Works on a copy so the caller's array is not reordered.
            var tmpCopy = new byte[16];
            array.CopyTo(tmpCopy, 0);
            // Swaps the 4-, 2- and 2-byte groups between big-endian storage and Guid's
            // little-endian layout.
            Array.Reverse(tmpCopy, 0, 4);
            Array.Reverse(tmpCopy, 4, 2);
            Array.Reverse(tmpCopy, 6, 2);
            return new Guid(tmpCopy);
        }

        /// <summary>
        /// creates a Guid[] from an argument of IGuid[]
        /// </summary>
        [DebuggerStepThrough]
        public static Guid[] GetIDs(IGuid[] array)
        {
            // Null gives an empty array; a null element throws.
            if (array != null)
            {
                var length = array.Length;
                var lstNew = new Guid[length];
                for (int i = 0; i < length; i++)
                {
                    lstNew[i] = array[i].Guid;
                }
                return lstNew;
            }
            return Array.Empty<Guid>();
        }

        /// <summary>
        /// convert dotnet Guid in (Mysql) binary format to byte[16]
        /// see https://stackoverflow.com/questions/9195551/why-does-guid-tobytearray-order-the-bytes-the-way-it-does
        /// </summary>
        [DebuggerStepThrough]
        public static byte[] ToByteArray(Guid guid)
        {
            var array = guid.ToByteArray();
            // Inverse of FromByteArray: the same three group reversals turn Guid bytes into
            // storage order.
            Array.Reverse(array, 0, 4);
            Array.Reverse(array, 4, 2);
            Array.Reverse(array, 6, 2);
            return array;
        }

        /// <summary>
        /// convert dotnet Guid in binary format to a string with the contained hex. values
        /// </summary>
        [DebuggerStepThrough]
        public static string ToHexString(Guid guid)
        {
            // Gives 32 lowercase hex digits in storage byte order, not the Guid.ToString order.
            return ToHexString(ToByteArray(guid));
        }

        /// <summary>
        /// convert a byte array in it's string with the contain hex. values
        /// </summary>
        [DebuggerStepThrough]
        public static string ToHexString(byte[] array)
        {
            StringBuilder strBuff = new StringBuilder();
            foreach (var b in array)
            {
                strBuff.Append(b.ToString("X2"));
            }
            return strBuff.ToString().ToLower();
        }

        /// <summary>
        /// convert a string with the contain hex. values into a Guid instance
        /// </summary>
        [DebuggerStepThrough]
        public static Guid? FromHexString(string val)
        {
            // Empty gives null; whitespace-only reaches the length check and throws.
            if (val == null || val.Length == 0)
                return null;

            string s = val.Trim();
            // Accepts an optional "0x" prefix as written for hex literals.
            if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                s = s.Substring(2);

            // Must be exactly 32 hex digits after trimming and removing the prefix.
            if (s.Length != 32)
                throw new ArgumentOutOfRangeException();

            var tmp = new byte[16];
            for (int i = 0; i < 16; i++)
            {
                if (!byte.TryParse(s.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out byte conv))
                {
                    throw new ArgumentException();
                }
                else
                {
                    tmp[i] = conv;
                }
            }
            // Hex is in storage order, so it goes through the same group reversal as binary input.
            return FromByteArray(tmp);
        }
    }
}
