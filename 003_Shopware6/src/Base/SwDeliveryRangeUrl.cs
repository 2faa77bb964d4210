/*
 * Builds the limit and page query string for list requests, and Q500P1 is a shared instance for
 * page 1 with limit 500.
 */
using Newtonsoft.Json;
using System.Text;

namespace Shopware_6.Base
{
	public class SwDeliveryRangeUrl
	{
		[JsonProperty("limit", Order = 1)]
		public int Limit = 1;

		[JsonProperty("page", Order = 0)]
		public int Page = 1;

		public SwDeliveryRangeUrl(int limit = 10, int page = 1)
		{
			Limit = limit;
			Page = page;
		}

		public override string ToString()
		{
			var sb = new StringBuilder("?");

			if (Limit > 0)
			{
				sb.Append($"limit={Limit}&");
			}

			if (Page > 0)
			{
				sb.Append($"page={Page}&");
			}

			// With limit 10 and page 1 the builder holds "?limit=10&page=1&" and
			// "?limit=10&page=1" comes back; if both are zero or below only "?" remains, its
			// length 1 is under 7, and an empty string is returned.
			return sb.Length < 7 ? "" : sb.ToString().TrimEnd('&');
		}

		public static SwDeliveryRangeUrl Q500P1 = new SwDeliveryRangeUrl(500, 1);
	}
}
