/*
 * Maps a category from the admin API, including its place in the tree (level, parent id,
 * pipe-separated path) and its breadcrumb names. Helper members derive the category kind from Type
 * and the ancestor names and ids from breadcrumb and path. Caching is switched off for single
 * instances, and saving and deleting always return false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using Shopware_6.Json;
using System;
using System.Collections.Generic;

namespace Shopware_6.Data.Singular
{
	public class Kategorie : Timestamps_CU, IObjectLoaderSupport, ICacher
	{
		#region Konstanten

		[JsonIgnore]
		public const string className = nameof(Kategorie);

		public const string StaticApiAlias = $"category";
		public const string StaticKeyAlias = "category";
		public const string StaticOid = "categoryId";

		#endregion

		#region Lokale Propertys

		[JsonProperty("active")]
		public bool Aktiv;

		[JsonProperty("breadcrumb")]
		public JArray breadcrumb = new JArray();

		[JsonProperty("linkType")]
		public string LinkType = string.Empty;

		[JsonProperty("level")]
		public int level;

		[JsonProperty("parentId"), JsonConverter(typeof(CompressedGuidConverter))]
		public Guid? parentId;

		[JsonProperty("path")]
		public string path = string.Empty;

		[JsonProperty("productAssignmentType")]
		public string ProductAssignmentType = string.Empty;

		[JsonProperty("type")]
		public string Type = string.Empty;

		[JsonProperty("visible")]
		public bool Visible;

		#endregion

		#region Erweiterungen

		/// <summary>
		/// Alias für diese API.
		/// </summary>
		[JsonIgnore]
		public override string ApiAlias
		{
			get { return StaticApiAlias; }
		}

		[JsonIgnore]
		public override CacheMode Cache
		{
			get { return CacheMode.None; }
		}

		[JsonIgnore]
		public int CacheRefresh
		{
			// The refresh interval comes from Kategorien even though Cache returns None for this
			// class.
			get { return Kategorien.CacheRefresh; }
		}

        /// <summary>
        /// These are exact, case-sensitive comparisons, so any other Type value makes all three
        /// false.
        /// </summary>
        public bool IsFolder { get => Type == "folder"; }

        public bool IsLink { get => Type == "link"; }

        public bool IsPage { get => Type == "page"; }

        public string[] ParentCategories
        {
            get
            {
                // A null result from ToObject is replaced by an empty list.
                var result = breadcrumb.ToObject<List<string>>() ?? new List<string>();
                if (result.Count > 0)
                {
                    // Drops the last breadcrumb entry, e.g. ["Home","Shoes","Boots"] gives
                    // ["Home","Shoes"]; an empty breadcrumb stays empty.
                    result.RemoveAt(result.Count - 1);
                }
                return result.ToArray();
            }
        }

		public Guid[] ParentCategoriesIds
		{
			get
			{
				// Outer pipes are trimmed and empty pieces are dropped, so a path with two ids
				// between pipes yields two strings and an empty path yields an empty array.
				string[] strIds = path
				.Trim(new char[] { '|' })
				.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

				if (strIds.Length > 0) 
				{
					Guid[] ids = new Guid[strIds.Length];
					for (int i = 0; i < strIds.Length; i++)
					{
						// Guid.Parse accepts the 32-hex-digit form among others and throws
						// FormatException for anything else, so one bad entry makes the whole
						// property throw.
						ids[i] = Guid.Parse(strIds[i]);
					}
					return ids;
				}
				else
				{
					return Array.Empty<Guid>();
				}
			}
		}

		/// <summary>
		/// Url-Term.
		/// </summary>
		[JsonIgnore]
		public string UrlTerm
		{
			get { return $@"{StaticApiAlias}"; }
		}

		#endregion

		#region Methoden

		#region Methoden I

		protected override bool Speichern_Modifizieren()
		{
			return false;
		}

		protected override bool Speichern_Neu()
		{
			return false;
		}

		#endregion

		#region Methoden II

		public override bool Speichern()
		{
			return false;
		}

		public override bool Löschen() => false;

		#endregion

		#endregion

	}
}
