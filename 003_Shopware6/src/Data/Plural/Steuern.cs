/*
 * Loads tax entities and keeps a second index from tax rate to the taxes with that rate. Alle must
 * run before the rate lookups, because only it fills that index. Until then GetTaxPerRate and
 * GetPerTaxesRate return null for every rate.
 */
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Plural;
using Shopware_6.Data.Singular;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shopware_6.Data.Plural
{
	public class Steuern : Cacher<Steuer>
	{
		/// <summary>
		/// Keyed by Steuersatz; several taxes can share a rate and are kept in the order Alle
		/// received them.
		/// </summary>
		static Dictionary<decimal, List<Steuer>> _dictTaxes = new Dictionary<decimal, List<Steuer>>();

		public static int CacheRefresh = Cacher.ZehnMinuteInSekunden;
		public static CacheMode CacheMode = CacheMode.Permanent;

		static Steuern()
		{
			LadeItemDlgt = new LadeItemDelegate(dlgt4Laden);
			DictCacheTO.Add(typeof(Steuer), (CacheMode, CacheRefresh));
		}

		static Steuer dlgt4Laden(Guid id, bool caching = true)
		{
			return AdminApi_Loader.Load<Steuer>(id, true);
		}

		public static Steuer[] Alle()
		{
			var (result, codeAndContent) = HttpHelper<Steuer>.AllObjects("tax", SwDeliveryRangeUrl.Q500P1);
			var steuern = GetAllItems((result, codeAndContent));

			// The index is rebuilt from scratch on each Alle call, so rates missing from the
			// latest result disappear from it.
			_dictTaxes.Clear();
			foreach (var steuer in steuern)
			{
				if (!_dictTaxes.TryGetValue(steuer.Steuersatz, out var lstSteuern))
				{
					lstSteuern = new List<Steuer> { steuer };
					_dictTaxes.Add(steuer.Steuersatz, lstSteuern);
				}
				else
				{
					lstSteuern.Add(steuer);
				}
			}
			return steuern;
		}

		public static Steuer? GetTaxPerRate(decimal tax)
		{
			if (_dictTaxes.TryGetValue(tax, out var lstSteuern))
			{
				// Returns the first tax stored under the rate; with two taxes at rate 19, it is
				// the one Alle listed first.
				return lstSteuern.Count == 0 ? null : lstSteuern[0];
			}
			return null;
		}
		public static Steuer[]? GetPerTaxesRate(decimal tax)
		{
			if (_dictTaxes.TryGetValue(tax, out var lstSteuern))
			{
				// ToArray returns a copy, so callers cannot change the list held in the index.
				return lstSteuern.ToArray();
			}
			return null;
		}
	}
}
