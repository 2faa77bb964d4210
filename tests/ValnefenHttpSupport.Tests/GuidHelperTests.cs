using System;
using Valnefen.HttpSupport.Base;
using Xunit;

namespace ValnefenHttpSupport.Tests
{
    public class GuidHelperTests
    {
        [Fact]
        public void HexUndBytes_HinUndZurück()
        {
            var guid = new Guid("00112233-4455-6677-8899-aabbccddeeff");
            Assert.Equal("00112233445566778899aabbccddeeff", GuidHelper.ToHexString(guid));
            Assert.Equal(guid, GuidHelper.FromHexString("0x00112233445566778899AABBCCDDEEFF"));
            Assert.Equal(guid, GuidHelper.FromByteArray(GuidHelper.ToByteArray(guid)));
        }
    }
}
