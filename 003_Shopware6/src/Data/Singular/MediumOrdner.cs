/*
 * Represents a media folder from the media-folder API alias, with its name, path, child count and
 * optional parent, configuration and default-folder ids. Instances are loaded through
 * Cacher<MediumOrdner>, using the cache mode and refresh value held by MedienOrdners. Saving and
 * deleting return false.
 */
using Newtonsoft.Json;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using Shopware_6.Json;
using System;

namespace Shopware_6.Data.Singular
{
	public class MediumOrdner : Timestamps_CU, IObjectLoaderSupport, ICacher
	{
		// =======================================================

		#region Constructors

		static MediumOrdner()
		{ }

		#endregion

		// =======================================================

		#region Album

		public const string className = "MediumOrdner";
		public const string StaticApiAlias = "media-folder";
		public const string StaticOid = "mediaFolderId";

		[JsonProperty("childCount")] public int ChildCount;
		/// <summary>
		/// The folder references are nullable, so an absent id stays null instead of becoming
		/// Guid.Empty.
		/// </summary>
		[JsonProperty("configurationId"), JsonConverter(typeof(CompressedGuidConverter))] public Guid? ConfigurationId;
		[JsonProperty("defaultFolderId"), JsonConverter(typeof(CompressedGuidConverter))] public Guid? DefaultFolderId;
		[JsonProperty("name")] public string Name;
		[JsonProperty("parentId"), JsonConverter(typeof(CompressedGuidConverter))] public Guid? ParentId;
		[JsonProperty("path")] public string Pfad;

		[JsonIgnore] public int CacheRefresh => MedienOrdners.CacheRefresh;
		#endregion

		// =======================================================

		#region Properties

		[JsonIgnore] public override string ApiAlias => StaticApiAlias;
		[JsonIgnore] public override CacheMode Cache => MedienOrdners.CacheMode;
		[JsonIgnore] public string UrlTerm => StaticApiAlias;
		#endregion

		// =======================================================

		#region IObjectLoaderSupport

		protected override bool Speichern_Modifizieren() => false;
		protected override bool Speichern_Neu() => false;
		#endregion

		// =======================================================

		#region Methods


		public static MediumOrdner Laden(Guid? id) => Cacher<MediumOrdner>.GetCachedValue_or_Reload(id: id, MedienOrdners.CacheRefresh);
		public override bool Löschen() => false;
		public override bool Speichern() => false;
		#endregion
	}
}
