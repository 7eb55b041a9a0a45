/*
 * Flattens a paged feed into one lazy sequence, following each page's next link until a page has
 * none.
 */
using System.Collections.Generic;
using Emc.Documentum.Rest.DataModel;
using Emc.Documentum.Rest.Http.Utility;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Extensions
{
   public static class FeedExtensions
   {
      public static IEnumerable<Entry<T>> GetAllEntries<T>(this Feed<T> feed)
      {
         while (true)
         {
            foreach (var entry in feed.Entries)
               yield return entry;

            if (!HasNextPage(feed))
               break;

            // The next page is requested only after the caller has consumed every entry of the
            // current one.
            feed = feed.NextPage();
         }
      }

      private static bool HasNextPage(Linkable linkable)
      {
         return LinkRelations.FindLink(linkable.Links, LinkRelations.PAGING_NEXT.Rel) != null;
      }
   }
}
