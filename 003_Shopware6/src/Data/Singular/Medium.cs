/*
 * Represents one media file under the media API alias: name and extension, folder, MIME type,
 * path, size and privacy flag, plus values with private setters such as URL and upload time. Neu
 * builds a new instance from a file path, derives the MIME type from the extension via GetMimeType
 * and can save it straight away. Creation goes through HttpHelper.Speichern_Neu and copies the
 * server's reply back into this object. Changes are sent as a PATCH to media/{id}, and deletion as
 * a DELETE to the same path.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Interfaces;
using Shopware_6.Data.Plural;
using Shopware_6.Json;
using System;
using System.IO;
using System.Linq;

namespace Shopware_6.Data.Singular
{
	public class Medium : Timestamps_CU, IObjectLoaderSupport, ICacher
	{
		// =======================================================

		#region Constructors
		public Medium() { }
		#endregion

		// =======================================================

		#region Fields

		public const string className = "Medium";
		public const string StaticApiAlias = "media";
		public const string StaticOid = "mediaId";

		[JsonProperty("fileExtension")] public string Dateierweiterung;
		[JsonProperty("fileSize")] public long? Dateigröße;
		[JsonProperty("fileName")] public string Dateiname;
		[JsonProperty("mediaFolderId"), JsonConverter(typeof(CompressedGuidConverter))] public Guid MediaFolderId;
		[JsonProperty("mimeType")] public string MimeType = "";
		[JsonProperty("path")] public string Pfad;
		[JsonProperty("private")] public bool Privat;

		/// <summary>
		/// Lower-case lists searched by GetMimeType, so extension matching is case-sensitive.
		/// </summary>
		public static readonly string[] Audio_Extensions = new[] { "m4a", "flac", "ogg", "wav" };
		public static readonly string[] Application_Extensions = new[] { "doc", "docx", "pdf", "rtf", "txt", "xls", "xlsx" };
		public static readonly string[] Image_Extensions = new[] { "gif", "jpg", "jpeg", "png", "ps", "webp" };
		public static readonly string[] Video_Extensions = new[] { "avi", "flv", "mpg", "mpeg" };

		/// <summary>
		/// JSON names of the fields, for search includes.
		/// </summary>
		public static class Fld
		{
			public const string id = C_ObjectID;
			public const string metaData = "metaData";
			public const string mimeType = "mimeType";
			public const string url = "url";
			public const string createdAt = C_CreatedAt;
			public const string updatedAt = C_UpdatedAt;
			public const string uploadedAt = "uploadedAt";
			public const string mediaFolderId = "mediaFolderId";
			public const string path = "path";
			public const string fileName = "fileName";
			public const string fileExtension = "fileExtension";
			public const string fileSize = "fileSize";
		}

		#endregion

		// =======================================================

		#region Properties


		[JsonIgnore] public override string ApiAlias => StaticApiAlias;
		[JsonIgnore] public override CacheMode Cache => CacheMode.None;
		[JsonIgnore] public int CacheRefresh => Medien.CacheRefresh;
		[JsonIgnore]
		public string Filename
		{
			// Example: Dateiname bild and Dateierweiterung png give bild.png; a null extension
			// gives bild. with a trailing dot.
			get { return Dateiname + "." + Dateierweiterung; }
			set
			{
				Dateiname = Path.GetFileNameWithoutExtension(value);
				// Keeps the case of the extension, so photo.JPG stores JPG, unlike Neu, which
				// lowers it.
				Dateierweiterung = Path.GetExtension(value).TrimStart('.');
			}

		}

		[JsonProperty("uploadedAt")] public DateTime? Hochgeladen { get; private set; }
		[JsonProperty("mediaType")] public JObject MedienType { get; set; }
		[JsonProperty("metaData")] public JObject MetaData { get; set; }
		[JsonProperty("url")] public string Url { get; private set; }

		public string UrlTerm => StaticApiAlias;
		#endregion

		// =======================================================

		#region Methods

		protected override bool Speichern_Modifizieren()
		{
			// The PATCH carries the whole object serialized (indented), not only changed fields;
			// null values are left out.
			var _json = SwSerializer(true);

			var httpMessage = Shopware_6.Base.HttpHelper.CreateHttpRequestMessage(HttpRequest.PATCH, $"media/{Id.ToHexString()}", _json, out var urlText);
			var resultCode = HttpHelper.GetHttpResponseMessage_and_Object<Artikel>(httpMessage, urlText, out var returnedObject, out _, out var code, true);
			// A 204 reply means the update was accepted without a body. Otherwise a returned
			// object counts as success only when its Id equals this one.
			if (resultCode == HttpHelper.ResultCode.NoContent)
				return true;
			else if (resultCode != HttpHelper.ResultCode.Error && returnedObject != null)
				return Id == returnedObject.Id;
			else
				return false;
		}


		protected override bool Speichern_Neu()
		{
			// r is the success flag of the create call; neu is the object the server sent back, if
			// any.
			var r = Shopware_6.Base.HttpHelper.Speichern_Neu<Medium>(StaticApiAlias, this, out var neu);
			if (r && neu != null)
			{
				// Refreshes this instance from the returned object so it carries the server's
				// values after creation.
				UpdateFields(neu);
				UpdateTimestamps(neu);
			}
			return r;
		}

		/// <summary>
		/// Loads through AdminApi_Loader with caching enabled.
		/// </summary>
		public static Medium Laden(Guid id) => AdminApi_Loader.Load<Medium>(id, caching: true);

		public static Medium Neu(string dateiname, Guid mediaFolderId, bool autoSave = true)
		{
			var name = Path.GetFileName(dateiname);
			var n = Path.GetFileNameWithoutExtension(name);
			// Example: C:\Bilder\Foto.JPG gives the name Foto and the extension jpg, and therefore
			// the MIME type image/jpg. Pfad is a fixed prefix followed by the name without its
			// extension.
			var ext = Path.GetExtension(name).ToLower().TrimStart(new char[] { '.' });
			var medium = new Medium
			{
				Dateiname = n,
				Dateierweiterung = ext,
				MediaFolderId = mediaFolderId,
				MimeType = GetMimeType(ext),
				Pfad = $"media/3c/2e/62/1758016249/{n}"
			};

			var result = false;
			// The save result is not returned; the medium comes back either way.
			if (autoSave)
			{
				result = medium.Speichern();
			}
			return medium;
		}

		public static string GetMimeType(string value)
		{
			// Checked first because txt is also in Application_Extensions and would otherwise map
			// to application/txt.
			if (value == "txt") return @"text/plain";

			if (Audio_Extensions.Contains(value)) return $"audio/{value}";

			if (Application_Extensions.Contains(value)) return $"application/{value}";

			if (Image_Extensions.Contains(value)) return $"image/{value}";

			if (Video_Extensions.Contains(value)) return $"video/{value}";

			// Any unlisted or differently cased extension, such as PNG, ends here.
			return @"image/unknown";
		}

		public override bool Löschen()
		{
			// Sends a DELETE to media/{id}, with the id in hex form, and returns whether the
			// request succeeded.
			var http = Shopware_6.Base.HttpHelper.CreateHttpRequestMessage(HttpRequest.DELETE, $"{Data.Singular.Medium.StaticApiAlias}/{Id.ToHexString()}", null, out _);
			var b = Shopware_6.Base.HttpHelper.GetHttpResponseMessage(http, out _);

			if (b)
			{
				return true;
			}
			else
				return false;
		}
		#endregion
	}
}
