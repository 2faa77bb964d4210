/*
 * Adds only the title key to the shared error entry; it stays null if absent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Shopware_6.Base
{
	public class ErrorDetails_401 : ErrorDetailBase
	{
		[JsonProperty("title")]
		public string Titel;
	}
}
