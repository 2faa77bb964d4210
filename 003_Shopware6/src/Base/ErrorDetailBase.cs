/*
 * Maps the shared fields of one JSON error entry; absent keys keep the empty defaults below
 * instead of null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Shopware_6.Base
{
	public class ErrorDetailBase : IErrorDetailBase
	{
		[JsonProperty("code")]
		public string Code { get; set; } = "";

		[JsonProperty("status")]
		public string Status { get; set; } = "";

		[JsonProperty("detail")]
		public string Detail { get; set; } = "";

		[JsonProperty("meta")]
		public JObject Meta { get; set; } = new JObject();
	}
}
