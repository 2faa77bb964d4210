/*
 * Converts between Guid and a byte and hex form in which the first three Guid fields are
 * big-endian, so the bytes follow the Guid's usual text order. ToByteArray and FromByteArray undo
 * each other by reversing bytes 0-3, 4-5 and 6-7, and ToHexString writes those 16 bytes as 32
 * lowercase hex digits.
 */
using Shopware_6.Data.Interfaces;

using System;
using System.Diagnostics;
using System.Text;

namespace Shopware_6.Base
{
    public static class GuidHelper
    {
        [DebuggerStepThrough]
        public static Guid[] Convert(string[] array)
        {
            // Null and empty input both give an empty array; any string the Guid constructor
            // cannot parse throws.
            if(array is null || array.Length == 0)
            {
                return Array.Empty<Guid>();
            }

            int l = array.Length;
            var retArray = new Guid[l];

            for(int i = 0; i < l; i++)
            {
                retArray[i] = new Guid(array[i]);
            }

            return retArray;
        }

        [DebuggerStepThrough]
        public static Guid FromByteArray(byte[] array)
        {
            // Copying into a fresh 16-byte buffer leaves the caller's array untouched before the
            // reversals.
            var source = new byte[16];
            array.CopyTo(source, 0);

            Array.Reverse(source, 0, 4);
            Array.Reverse(source, 4, 2);
            Array.Reverse(source, 6, 2);

            return new Guid(source);
        }

        [DebuggerStepThrough]
        public static Guid[] GetIDs(IGuid[] array)
        {
            // Null gives an empty array; a null element throws when its Guid is read.
            if (array is not null)
            {
                int length = array.Length;
                var result = new Guid[length];

                for (int i = 0; i < length; i++)
                {
                    result[i] = array[i].Guid;
                }
                return result;
            }

            return Array.Empty<Guid>();
        }

        [DebuggerStepThrough]
        public static byte[] ToByteArray(Guid guid)
        {
            var array = guid.ToByteArray();
            Array.Reverse(array, 0, 4);
            Array.Reverse(array, 4, 2);
            Array.Reverse(array, 6, 2);

            return array;
        }

        [DebuggerStepThrough]
        public static string ToHexString(this Guid guid) => ToHexString(ToByteArray(guid));

        [DebuggerStepThrough]
        public static string ToHexString(byte[] array)
        {
            var sb = new StringBuilder();
            foreach (var item in array)
            {
                sb.Append(item.ToString("X2"));
            }

            // "X2" writes uppercase pairs, so byte 0xAB becomes "AB" and then "ab" here.
            return sb.ToString().ToLower();
        }
    }
}
