using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Shopware_6;
using Shopware_6.Base;
using Shopware_6.Data.Filter;
using Shopware_6.Data.Singular;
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

        [Fact]
        public void SuchFilter_ErgebenDenSuchkörperDenDieAufruferErwarten()
        {
            var body = JObject.Parse(SearchHelper.Join(new List<string>
            {
                JsonEqualsFilter.CreateFilterString("productId", "abc"),
                JsonSimpleFilter.CreateIDsFilterString("a1", "b2"),
                SearchHelper.CreateIncludes("product", new List<string> { "id", "name" })
            }));

            Assert.Equal("equals", (string)body["filter"][0]["type"]);
            Assert.Equal("productId", (string)body["filter"][0]["field"]);
            Assert.Equal(new[] { "a1", "b2" }, body["ids"].ToObject<string[]>());
            Assert.Equal(new[] { "id", "name" }, body["includes"]["product"].ToObject<string[]>());

            var range = JObject.Parse(DataFilterHelper.Filter_MinMax("createdAt", "2026-01-01", "2999-12-31", 1, 100));
            Assert.Equal("range", (string)range["filter"][0]["type"]);
            Assert.Equal("2026-01-01", (string)range["filter"][0]["parameters"]["gte"]);
        }

        [Fact]
        public void SuchAntwort_DataListeWirdEntpackt()
        {
            var liste = SearchHelper<OrderDataFilterHelper, OrderFilterHelper>.DataArrayEntpacken(
                "{\"total\":1,\"data\":[{\"id\":\"00112233445566778899aabbccddeeff\",\"orderNumber\":\"10001\"}]}");

            Assert.Equal("10001", Assert.Single(liste).Bestellnummer);
            Assert.Empty(SearchHelper<OrderDataFilterHelper, OrderFilterHelper>.DataArrayEntpacken("{}"));
        }
    }
}
