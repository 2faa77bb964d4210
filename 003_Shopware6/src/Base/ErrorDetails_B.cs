/*
 * Takes template, title, source and trace as plain object, so a value of any JSON shape binds
 * without a conversion error.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Shopware_6.Base
{
	public class ErrorDetails_B : ErrorDetailBase
	{
		[JsonProperty("template")]
		public object Template;

		[JsonProperty("title")]
		public object Titel;

		[JsonProperty("source")]
		public object Source;

		[JsonProperty("trace")]
		public object Trace;
	}
}
