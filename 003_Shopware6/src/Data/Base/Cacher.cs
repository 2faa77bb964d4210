/*
 * Declares the three cache modes and named cache lengths in seconds, from -1 for no cache up to
 * Int32.MaxValue.
 */
using Newtonsoft.Json;
using Shopware_6.Base;
using Shopware_6.Data.Singular;
using System;

namespace Shopware_6.Data.Base
{
    public enum CacheMode { None, Temporary, Permanent };

    public static class Cacher
    {
        #region Konstanten

        // CacheDurationInSekunden
        public const int KeinCache = -1;

        public const int MinuteInSekunden = 60;
        public const int ZehnMinuteInSekunden = MinuteInSekunden * 10;
        public const int StundeInSekunden = MinuteInSekunden * 60;
        public const int TagInSekunden = StundeInSekunden * 24;
        public const int WocheInSekunden = TagInSekunden * 7;
        /// <summary>
        /// Int32.MaxValue seconds is about 68 years, so entries with this length stay fresh for
        /// that long.
        /// </summary>
        public const int EwigkeitInSekunden = Int32.MaxValue;

        #endregion Konstanten
    }
}
