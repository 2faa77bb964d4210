/*
 * Checks that the search bodies built by the filter helpers are applied by the fixture's server,
 * and that the JSON helpers read and write entities in the form the API uses. Namen joins body
 * parts, posts them to the search endpoint of an entity and returns the hit names in order.
 * JsonHelferTests needs no server: it exercises the Guid converter, the contract resolver,
 * Reflektor with JsonKvpWriter, JsonHelper and ObjConverter on Bundesland, Artikelpreis and Land
 * objects.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6;
using Shopware_6.Base;
using Shopware_6.Data.Filter;
using Shopware_6.Data.Singular;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Shopware_6.Data.Filter.JsonRangeFilter;

namespace Shopware6.Tests
{
    [Collection(StandInCollection.Name)]
    public class SucheTests : StandInTest
    {
        public SucheTests(StandInFixture fx) : base(fx) { }

        /// <summary>
        /// SearchHelper.Join merges the parts into one body, and the clone from
        /// CreateHttpRequestMessage goes into the call together with the request. Any result other
        /// than Content fails the test, so a body the server rejects shows up as an assertion
        /// failure here.
        /// </summary>
        private static string[] Namen(string entity, params string[] teile)
        {
            var request = HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, SearchHelper.SearchTerm + entity, SearchHelper.Join(teile.ToList()), out var clone);
            Assert.Equal(HttpHelper.ResultCode.Content, HttpHelper.GetHttpResponseMessage_and_Object(request, clone, out List<JObject> liste, out _, out _));
            return liste.Select(d => (string)d["name"]).ToArray();
        }

        [Fact]
        public void FilterBausteine_WerdenVomStandInAngewandt()
        {
            // Equals matches a whole value, while contains, prefix and suffix match part of it.
            // The lower-case 'satz' finds both names spelled with a capital S, so the server
            // compares without regard to case.
            Assert.Equal(new[] { "Euro" }, Namen("currency", JsonEqualsFilter.CreateFilterString("isoCode", "EUR")));
            Assert.Equal(new[] { "Standard-Satz", "Ermäßigter Satz" }, Namen("tax", JsonSimpleFilter.CreateFilterString(JsonSimpleFilter.Type1.contains, ("name", "satz"))));
            Assert.Equal(new[] { "Deutschland" }, Namen("country", JsonSimpleFilter.CreateFilterString(JsonSimpleFilter.Type1.prefix, ("iso3", "de"))));
            Assert.Equal(new[] { "Österreich" }, Namen("country", JsonSimpleFilter.CreateFilterString(JsonSimpleFilter.Type1.suffix, ("name", "reich"))));
            // equalsAny takes an array and matches every record whose field equals any element,
            // here two state codes from two countries.
            Assert.Equal(new[] { "Bayern", "Wien" }, Namen("country-state", JsonSimpleFilter.CreateFilterString(JsonSimpleFilter.Type2.equalsAny, ("shortCode", new[] { "DE-BY", "AT-9" }))));

            // multi "or" over a range filter, a nested min/max query and a WilderFilter; paged by limit
            string filter = JsonMultiFilter.CreateFilterString(JsonMultiFilter.MultiFilterOp.or, new List<string>
            {
                JsonRangeFilter.CreateFilterString("taxrate", new RangeKeyValue(RangeOp.gt, 5), new RangeKeyValue(RangeOp.lt, 10)),
                DataFilterHelper.Filter_MinMax("createdAt", "2026-01-04T00:00:00", "2999-12-31"),
            }, true);
            // The or filter hits a rate strictly between 5 and 10 (the 7 % tax) or a creation date
            // from the given day on. Dienstleistungen at 19 % can only pass through the date
            // branch, and Standard-Satz passes neither.
            Assert.Equal(new[] { "Ermäßigter Satz", "Dienstleistungen" }, Namen("tax", filter));
            // With limit 1 and page 2, only the second of the two hits comes back, so paging
            // applies after filtering and ordering.
            Assert.Equal(new[] { "Dienstleistungen" }, Namen("tax", filter, "\"limit\":1,\"page\":2"));
            // The WilderFilter range is 19 <= taxrate < 20, with the field prefixed by the entity
            // name. Inside an and multi filter it selects both 19 % taxes.
            string wilder = new WilderFilter { Feld = "tax.taxrate", Parameter_Range = new WfParameter_Range { GrößerGleich = 19, KleinerAls = 20 } }.ToJsonString();
            Assert.Equal(new[] { "Standard-Satz", "Dienstleistungen" }, Namen("tax", JsonMultiFilter.CreateFilterString(JsonMultiFilter.MultiFilterOp.and, new List<string> { wilder }, true)));

            // ids, associations and includes: only the named fields come back, the locale embedded
            Guid deutsch = fx.Id("language", "name", "Deutsch");
            // The ids filter narrows the result to German, the association embeds the locale, and
            // the includes trim each entity to the listed fields. That is why the exact JSON holds
            // only the name and the locale code.
            var request = HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, "search/language", SearchHelper.Join(new List<string>
            {
                JsonSimpleFilter.CreateIDsFilterString(deutsch.ToHexString()),
                BaseObject.CreateAssociations("locale"),
                SearchHelper.CreateIncludes(("language", new List<string> { "name", "locale" }), ("locale", new List<string> { "code" })),
            }), out var clone);
            HttpHelper.GetHttpResponseMessage_and_Object(request, clone, out List<JObject> sprachen, out _, out _);
            Assert.Equal("{\"name\":\"Deutsch\",\"locale\":{\"code\":\"de-DE\"}}", Assert.Single(sprachen).ToString(Formatting.None));

            // AllObjects pages with the query that SwDeliveryRangeUrl renders. With three seed
            // taxes, limit 2 and page 2 leave one record in data.
            var (_, seite) = HttpHelper<Steuer>.AllObjects("tax", new SwDeliveryRangeUrl(2, 2));
            Assert.Equal("?limit=2&page=2", new SwDeliveryRangeUrl(2, 2).ToString());
            Assert.Single((JArray)((JObject)seite)["data"]);
        }
    }

    public class JsonHelferTests
    {
        private static readonly Guid land = new Guid("00112233-4455-6677-8899-aabbccddeeff");

        [Fact]
        public void GuidKonverterUndContractResolver_SchreibenWieDieApiLiest()
        {
            // The Guid converter reads the 32-digit hex form without hyphens, and countryId maps
            // onto LandId.
            var bundesland = JsonConvert.DeserializeObject<Bundesland>("{\"id\":\"0123456789abcdef0123456789abcdef\",\"countryId\":\"00112233445566778899aabbccddeeff\",\"name\":\"Bayern\"}");
            Assert.Equal(land, bundesland.LandId);

            // SwSerializer writes Guids back as 32 lower-case hex digits, omits members marked
            // NotExportable and leaves out null values.
            var json = JObject.Parse(bundesland.SwSerializer(false));
            Assert.Equal("00112233445566778899aabbccddeeff", (string)json["countryId"]);
            Assert.Equal("0123456789abcdef0123456789abcdef", (string)json["id"]);
            Assert.Null(json["apiAlias"]);      // NotExportable
            Assert.Null(json["shortCode"]);     // null is left out
            // A value that is not a hex Guid makes deserialization throw instead of producing some
            // Guid.
            Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<Bundesland>("{\"countryId\":\"kein-guid\"}"));
        }

        [Fact]
        public void ReflektorMitJsonWriterExtra_SchreibtFelderUnterIhremJsonNamen()
        {
            // Reflektor links members to their JSON names. WriteJsonKvp writes one pair into the
            // open object and returns false, writing nothing, for a null value or an unknown name.
            var reflektor = new Reflektor(typeof(Bundesland));
            var jtw = new JTokenWriter();
            jtw.WriteStartObject();
            var writer = new JsonKvpWriter(jtw, new Bundesland { LandId = land, Name = "Bayern" });

            Assert.True(writer.WriteJsonKvp(reflektor, "countryId"));
            Assert.True(writer.WriteJsonKvp(reflektor, "name"));
            Assert.False(writer.WriteJsonKvp(reflektor, "shortCode"));   // null
            Assert.False(writer.WriteJsonKvp(reflektor, "unbekannt"));
            jtw.WriteEndObject();

            Assert.Equal("{\"countryId\":\"00112233445566778899aabbccddeeff\",\"name\":\"Bayern\"}", jtw.Token.ToString(Formatting.None));
            // dictJsonTranslateFwd maps the member name to its JSON name, here Preise to price.
            Assert.Equal("price", Artikelpreis.stcReflektor.dictJsonTranslateFwd["Preise"]);

            // an empty array is written as []
            jtw = new JTokenWriter();
            jtw.WriteStartObject();
            // An empty array is not treated like null: it is written, so the call returns true and
            // the output holds price:[].
            writer = new JsonKvpWriter(jtw, new Artikelpreis { Preise = new ErweiterterArtikelpreis[0], PreisAb = 1 });
            Assert.True(writer.WriteJsonKvp(Artikelpreis.stcReflektor, "price"));
            Assert.True(writer.WriteJsonKvp(Artikelpreis.stcReflektor, "quantityStart"));
            jtw.WriteEndObject();
            Assert.Equal("{\"price\":[],\"quantityStart\":1}", jtw.Token.ToString(Formatting.None));
        }

        [Fact]
        public void JsonHelperUndObjConverter()
        {
            // NicerCompress drops line breaks and indentation, turns single quotes into double
            // quotes and turns the tab inside the value into a space. Joiner_wB wraps the
            // comma-joined parts in braces.
            Assert.Equal("{\"a\":\"x y\"}", JsonHelper.NicerCompress("{\n  'a':\n  'x\ty'\n}"));
            Assert.Equal("{a,b}", JsonHelper.Joiner_wB(new List<string> { "a", "b" }));

            Land ziel = null;
            // Resolve fills a null target and returns true. With the target already set it returns
            // false and keeps Deutschland. ResolveArray makes one element per array entry, empty
            // objects included.
            Assert.True(ObjConverter<Land>.Resolve(JObject.Parse("{\"name\":\"Deutschland\"}"), ref ziel));
            Assert.Equal("Deutschland", ziel.Name);
            Assert.False(ObjConverter<Land>.Resolve(JObject.Parse("{\"name\":\"Österreich\"}"), ref ziel));
            Assert.Equal("Deutschland", ziel.Name);
            Assert.Equal(2, ObjConverter<Land>.ResolveArray(JArray.Parse("[{},{}]"), null).Length);
        }
    }
}
