/*
 * Checks that a Guid's hex string is its text form without hyphens, and that GuidHelper's byte
 * array conversion turns back into the same Guid.
 */
using System;
using Shopware_6.Base;
using Xunit;

namespace Shopware6.Tests
{
    public class GuidUndFilterTests
    {
        [Fact]
        public void GuidHelper_HexIstDieGuidInSpeicherreihenfolge()
        {
            var guid = new Guid("00112233-4455-6677-8899-aabbccddeeff");
            Assert.Equal("00112233445566778899aabbccddeeff", guid.ToHexString());
            Assert.Equal(guid, GuidHelper.FromByteArray(GuidHelper.ToByteArray(guid)));
        }
    }
}
