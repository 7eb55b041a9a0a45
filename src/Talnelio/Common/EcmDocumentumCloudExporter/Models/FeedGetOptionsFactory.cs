/*
 * Provides two lazily built feed option sets. Default has no settings, and Full requests the
 * ":all" view. Each is built once, on first Value access.
 */
using Emc.Documentum.Rest.Net;
using System;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Models
{
   public static class FeedGetOptionsFactory
   {
      public static Lazy<FeedGetOptions> Default = new Lazy<FeedGetOptions>(() =>
      {
         return new FeedGetOptions();
      });

      public static Lazy<FeedGetOptions> Full = new Lazy<FeedGetOptions>(() =>
      {
         return new FeedGetOptions() { View = ":all" };
      });
   }
}
