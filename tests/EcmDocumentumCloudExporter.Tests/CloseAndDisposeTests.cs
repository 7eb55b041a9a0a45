/*
 * Checks that closing the shared exporter makes folder calls throw ObjectDisposedException and
 * that disposing clears its image list, with a second Close or Dispose doing nothing.
 */
using System;
using Xunit;

namespace EcmDocumentumCloudExporter.Tests
{
    /// <summary>Job 15. Runs after every other test, since it releases the shared exporter.</summary>
    public class CloseAndDisposeTests
    {
        [Fact]
        public void CloseAndDispose_ReleaseTheClientAndImageList_SecondCallDoesNothing()
        {
            var exporter = Shared.Connected();
            // The root folder is fetched while still connected, so the call after Close has a real
            // folder to fail on.
            var repository = exporter.GetRootFolders()[0];

            exporter.Close();
            Assert.Throws<ObjectDisposedException>(() => exporter.GetSubFolders(repository));
            exporter.Close();

            exporter.Dispose();
            Assert.Null(exporter.IconsImageList);
            exporter.Dispose();
        }
    }
}
