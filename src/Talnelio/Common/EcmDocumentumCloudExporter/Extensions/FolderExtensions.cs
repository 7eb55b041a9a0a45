/*
 * Walks a folder and adds document counts and content sizes to a shared report, once for current
 * versions only and once including all versions. It optionally descends into subfolders.
 */
using System.Linq;
using Emc.Documentum.Rest.DataModel;
using Emc.Documentum.Rest.Net;
using Talnelio.Common.EcmExporter;
using Document = Emc.Documentum.Rest.DataModel.Document;
using Folder = Emc.Documentum.Rest.DataModel.Folder;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Extensions
{
   public static class FolderExtensions
   {
      public static void Analyze(this Folder folder, AnalysisReport report, bool recursive)
      {
         // Limits each entry to the two attributes read below; the same options are reused for
         // version feeds.
         var getOptions = new FeedGetOptions { View = string.Join(",",
            new[]
            {
               "r_content_size",
               "r_version_label"
            })
         };

         var documents = folder.GetDocuments<Document>(getOptions).GetAllEntries().ToArray();
         report.ItemCountWithoutVersion += documents.Length;
         report.SizeWithOutVersion += documents.Sum(x => (long)x.Content.GetPropertyValue("r_content_size"));

         // get all versions of each document
         foreach (var document in documents)
         {
            // multi-version documents
            if (GetVersionFromLabel(document.Content) > 1)
            {
               var versions = document.Content.Fetch<Document>().GetAllVersions<Document>(getOptions).GetAllEntries().ToList();
               report.ItemCountWithVersion += versions.Count;
               report.SizeWithVersion += versions.Sum(x => (long)x.Content.GetPropertyValue("r_content_size"));
            }
            else // single version documents
            {
               report.ItemCountWithVersion++;
               report.SizeWithVersion += (long)document.Content.GetPropertyValue("r_content_size");
            }
         }

         if (recursive == false)
            return;

         // Subfolders are each counted and then analysed recursively; the folder passed in is not
         // itself counted.
         foreach (var entry in folder.GetFolders<Folder>(new FeedGetOptions()).GetAllEntries())
         {
            // count sub folder
            report.FolderCount++;
            Analyze(entry.Content, report, true);
         }
      }

      public static void Analyze(this Document virtualDocument, AnalysisReport report, bool recursive)
      {
      }

      private static float GetVersionFromLabel(PersistentObject document)
      {
         // Only the first label value is read.
         if (!float.TryParse(document.GetRepeatingString("r_version_label", 0), out float version))
            version = 1.0f;
         return version;
      }
   }
}
