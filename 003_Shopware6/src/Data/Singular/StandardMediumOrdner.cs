/*
 * Represents a default media folder entry that names the entity it serves. Unlike the cached types
 * beside it, Laden fetches it directly through AdminApi_Loader instead of Cacher. Cache reports
 * Permanent, and CacheRefresh is a fixed 1000 rather than a value from a plural class. All write
 * and delete methods return false.
 */
using Newtonsoft.Json;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using System;

namespace Shopware_6.Data.Singular
{
    public class StandardMediumOrdner : Timestamps_CU, IObjectLoaderSupport, ICacher
    {
        #region Public Fields

        [JsonIgnore] public const string className = "StandardMediumOrdner";
        public const string StaticApiAlias = "media-default-folder";

        #endregion Public Fields

        #region Public Properties

        [JsonIgnore] public int CacheRefresh => 1000;

        [JsonIgnore] public override string ApiAlias => StaticApiAlias;

        #endregion Public Properties

        #region Public Constructors

        public StandardMediumOrdner()
            : base() { }

        #endregion Public Constructors

        #region Public Fields

        [JsonProperty("entity")] public string Entity;

        #endregion Public Fields

        #region Public Properties

        [JsonIgnore] public override CacheMode Cache => CacheMode.Permanent;

        #endregion Public Properties

        #region Protected Methods

        protected override bool Speichern_Modifizieren() => false;

        protected override bool Speichern_Neu() => false;

        #endregion Protected Methods

        #region Method

        public override bool Speichern() => false;

        public override bool Löschen() => false;

        #endregion Method

        #region Public Methods

        public string UrlTerm => StaticApiAlias;

        /// <summary>
        /// Takes a non-nullable id, so callers must resolve a missing id before calling. The second
        /// argument is passed to the loader unchanged.
        /// </summary>
        public static StandardMediumOrdner Laden(Guid id)
        {
            return AdminApi_Loader.Load<StandardMediumOrdner>(id, true);
        }
        #endregion Public Methods
    }
}
