/*
 * Describes one filter that serializes to type, field and parameters; the parameter object is
 * chosen by whichever parameter setter ran last.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;

namespace Shopware_6.Data.Filter
{
    public class WfParameter_Range
    {
        public WfParameter_Range()
        {

        }

        /// <summary>
        /// Unset bounds stay null and are dropped by ToJsonString's default settings.
        /// </summary>
        [JsonProperty("gt", Order = 0)] public object GrößerAls { get; set; }
        [JsonProperty("gte", Order = 1)] public object GrößerGleich { get; set; }
        [JsonProperty("lt", Order = 2)] public object KleinerAls { get; set; }
        [JsonProperty("lte", Order = 3)] public object KleinerGleich { get; set; }
    }

    public class WilderFilter
    {
        private WfParameter_Multi parameter_Multi;
        private WfParameter_Range parameter_Range;

        public WilderFilter()
        {

        }

        public enum FilterType
        {
            Multi,
            Range
        }

        /// <summary>
        /// Starts as Multi, the first enum value, until a parameter setter switches it.
        /// </summary>
        [JsonIgnore] public FilterType FilterTyp { get; private set; }

        [JsonIgnore] public WfParameter_Multi Parameter_Multi
        { get => parameter_Multi; set { FilterTyp = FilterType.Multi; parameter_Multi = value; } }

        [JsonIgnore] public WfParameter_Range Parameter_Range
        { get => parameter_Range; set { FilterTyp = FilterType.Range; parameter_Range = value; } }

        /// <summary>
        /// Serialized in place of the two parameter properties; for a new filter whose setters were
        /// never called this is null, so it is left out.
        /// </summary>
        [JsonProperty("parameters", Order = 10)] public object Parameters
        {
            get => FilterTyp switch
            {
                FilterType.Multi => Parameter_Multi,
                FilterType.Range => Parameter_Range,
                _ => Parameter_Range,
            };
        }

        [JsonProperty("field", Order = 1)]
        public string Feld { get; set; } = "";

        [JsonProperty("type", Order = 0)]
        public string Typ { get => FilterTyp.ToString().ToLower(); }

        /// <summary>
        /// The default output is compact with nulls left out, for example
        /// {"type":"range","field":"price","parameters":{"gte":10,"lt":50}}.
        /// </summary>
        public string ToJsonString(JsonSerializerSettings settings = null)
        {
            settings ??= new JsonSerializerSettings()
            {
                Formatting = Formatting.None,
                NullValueHandling = NullValueHandling.Ignore
            };

            return JsonConvert.SerializeObject(this, settings);
        }
    }

    /// <summary>
    /// Has no members, so it serializes as an empty object.
    /// </summary>
    public class WfParameter_Multi
    {
        public WfParameter_Multi()
        {

        }
    }
}
