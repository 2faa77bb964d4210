/*
 * Generic wrapper for the "errors" array of a JSON error body, typed by the entry class given as
 * T.
 */
using Newtonsoft.Json;

namespace Shopware_6.Base
{
	public class SwErrorBase<T>
	{
		[JsonProperty("errors")]
		public T[] Errors;
	}
}
