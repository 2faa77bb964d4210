/*
 * Holds an errors array of interface entries and exposes its first entry, null when the array
 * itself is null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Shopware_6.Base
{
	public class SwError_BadRequest
	{
		[JsonProperty("errors")]
		public IErrorDetailBase[] Errors;

		public IErrorDetailBase ErsterFehler => Errors?[0];
	}
}
