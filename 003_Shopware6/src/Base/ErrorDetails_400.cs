/*
 * Adds template, title, source and trace to the shared error entry; these have no defaults, so
 * each stays null when its key is absent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Shopware_6.Base
{
	public class ErrorDetails_400 : ErrorDetailBase
	{
		[JsonProperty("template")]
		public string? Template;

		[JsonProperty("title")]
		public string Titel;

		[JsonProperty("source")]
		public JObject Source;

		[JsonProperty("trace")]
		public JArray Trace;
	}
}
