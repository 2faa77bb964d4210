/*
 * Checks GuidHelper from Valnefen.HttpSupport: round trips through hex text and byte arrays,
 * reading a Guid from a one-byte-per-character string, converting string and IGuid lists, and the
 * exception thrown for each malformed input.
 */
using System;
using System.Text;
using Valnefen.HttpSupport.Base;
using Valnefen.HttpSupport.Interfaces;
using Xunit;

namespace ValnefenHttpSupport.Tests
{
    public class GuidHelperTests
    {
        private static readonly Guid guid = new Guid("00112233-4455-6677-8899-aabbccddeeff");

        private class MitGuid : IGuid
        {
            public Guid Guid { get; set; }
        }

        [Fact]
        public void HexUndBytes_HinUndZurück()
        {
            Assert.Equal("00112233445566778899aabbccddeeff", GuidHelper.ToHexString(guid));
            // FromHexString accepts an optional 0x prefix and hex digits in either case.
            Assert.Equal(guid, GuidHelper.FromHexString("0x00112233445566778899AABBCCDDEEFF"));
            Assert.Equal(guid, GuidHelper.FromHexString("00112233445566778899aabbccddeeff"));
            Assert.Equal(guid, GuidHelper.FromByteArray(GuidHelper.ToByteArray(guid)));
        }

        [Fact]
        public void BinärerAnsiString_GibtDieGuid()
        {
            // every byte above 0x7f must stay one character
            var binString = Encoding.Latin1.GetString(GuidHelper.ToByteArray(guid));
            // Latin1 maps every byte value 0 to 255 to the character with the same code, so the 16
            // bytes become 16 characters.
            Assert.Equal(guid, GuidHelper.FromBinaryAnsiString(binString));
        }

        [Fact]
        public void ConvertUndGetIDs_GebenDieGuids()
        {
            Assert.Equal(new[] { guid }, GuidHelper.Convert(new[] { "00112233445566778899aabbccddeeff" }));
            // GetIDs reads the Guid property of each IGuid and returns an empty result for null
            // input instead of throwing.
            Assert.Equal(new[] { guid }, GuidHelper.GetIDs(new IGuid[] { new MitGuid { Guid = guid } }));
            Assert.Empty(GuidHelper.GetIDs(null));
        }

        [Fact]
        public void FalscheEingaben_Werfen()
        {
            // A non-hex digit throws ArgumentException. A too-short hex string and a 15-byte array
            // throw ArgumentOutOfRangeException. An empty array gives null rather than an
            // exception.
            Assert.Throws<ArgumentException>(() => GuidHelper.FromHexString("zz112233445566778899aabbccddeeff"));
            Assert.Throws<ArgumentOutOfRangeException>(() => GuidHelper.FromHexString("0x00112233"));
            Assert.Throws<ArgumentOutOfRangeException>(() => GuidHelper.FromByteArray(new byte[15]));
            Assert.Null(GuidHelper.FromByteArray(new byte[0]));
        }
    }
}
