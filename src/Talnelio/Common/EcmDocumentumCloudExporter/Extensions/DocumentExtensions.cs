/*
 * Tags a document entry, or every version of it, with a "weburl" property built from the Webtop
 * base URL, the parent folder path and the entry title. Because this is an iterator, nothing runs,
 * not even the tagging, until the caller enumerates.
 */
using System;
using System.Collections.Generic;
using Emc.Documentum.Rest.DataModel;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Talnelio.Common.EcmExporter;
using Document = Emc.Documentum.Rest.DataModel.Document;
using Folder = Talnelio.Common.EcmExporter.Folder;


namespace Talnelio.Common.EcmDocumentumCloudExporter.Extensions
{
   public static class DocumentExtensions
   {
      public static IEnumerable<Entry<Document>> GetAllVersions(this Entry<Document> document, CustomOptions options, Folder parent)
      {
         // create webtop url
         var webTopUrl = options?.WebtopUrl;
         var folderPathText = parent.GetPropertyValue("r_folder_path").ToString();
         // Strips the bracket, newline and quote wrapping that the folder path text carries when
         // rendered as a one-element list, leaving the bare path.
         var path = folderPathText.Replace("[" + Environment.NewLine + "  \"", "");
         var webpath = path.Replace("\"" + Environment.NewLine + "]","");
        
         // With base B, path /C/D and title T this gives "B/C/D/T"; with no base configured the
         // value is empty.
         document.Content.SetPropertyValue("weburl", string.IsNullOrEmpty(webTopUrl) ? string.Empty : webTopUrl + webpath + "/" + document.Title);
         if (options == null || options.ExportVersions == false)
         {
            yield return document;
            yield break;
         }

         // The version feed uses the ":all" view and is paged lazily through GetAllEntries.
         var versions = document.Content.Fetch<Document>()
                            .GetAllVersions<Document>(FeedGetOptionsFactory.Full.Value)
                            .GetAllEntries();

         foreach (var version in versions)
         {
            version.Content.SetPropertyValue("weburl", string.IsNullOrEmpty(webTopUrl) ? string.Empty : webTopUrl + webpath + "/" + version.Title);
            yield return version;
         }
      }
   }
}
