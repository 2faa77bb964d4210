/*
 * Runs a media search with a caller-supplied filter and a fixed field list, returning the results
 * as an array. Media are not cached, and any failure ends in an empty array rather than null.
 */
using Shopware_6.Base;
using Shopware_6.Data.Base;
using Shopware_6.Data.Singular;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shopware_6.Data.Plural
{
    public class Medien
    {
        public static CacheMode Cache = CacheMode.None;
        public static int CacheRefresh = Cacher.KeinCache;
        public static Singular.Medium[] GetMedien(string filter = "")
        {
            // The includes limit the media objects in the response to these fields; a field left
            // out here is not requested.
            string includes = SearchHelper.CreateIncludes("media", new List<string> {
                Medium.Fld.id ,
                Medium.Fld.metaData ,
                "mediaType",
                Medium.Fld.mimeType ,
                Medium.Fld.url ,
                Medium.Fld.createdAt ,
                Medium.Fld.updatedAt ,
                Medium.Fld.uploadedAt ,
                Medium.Fld.mediaFolderId ,
                Medium.Fld.path,
                Medium.Fld.fileName ,
                Medium.Fld.fileExtension ,
                Medium.Fld.fileSize
            });

            // An exception, a non-content result or a null list all fall through to the empty
            // array, so callers can iterate the result without a null check.
            try
            {
                var reqMsg = HttpHelper.CreateHttpRequestMessage(HttpRequest.POST, "search/media",
                    SearchHelper.Join(new List<string> { filter, includes }), out var httpContent);

                var result = HttpHelper.GetHttpResponseMessage_and_Object(reqMsg, httpContent,
                    out List<Singular.Medium> mediaB, out _, out _, responseThrows: true);

                if (result == HttpHelper.ResultCode.Content)
                {
                    return mediaB?.ToArray() ?? Array.Empty<Singular.Medium>();
                }
            }
            catch (Exception ex)
            {
                var s = ex.Message;
            }
            return Array.Empty<Singular.Medium>();
        }
    }
}
