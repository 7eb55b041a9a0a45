using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentumRestServer;
using Talnelio.Common.EcmDocumentumCloudExporter;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Talnelio.Common.EcmExporter;
using Xunit;
using Xunit.Abstractions;

// The exporter can be created only once in a process and keeps its repository in a static field, so the
// tests share one instance and run one at a time: the tests of a fresh exporter first, close and dispose last.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("EcmDocumentumCloudExporter.Tests.LifecycleOrder", "EcmDocumentumCloudExporter.Tests")]

namespace EcmDocumentumCloudExporter.Tests
{
    /// <summary>
    /// The exporter as the host creates it, and the REST service stand-in with its sample repository,
    /// started in-process on a free loopback port with a page size of two so that every feed pages.
    /// </summary>
    public static class Shared
    {
        public const string User = "dmadmin";
        public const string Password = "demo-secret";

        private static readonly Lazy<RestServer> LazyServer = new Lazy<RestServer>(() =>
        {
            var server = new RestServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "repository.json"), pageSize: 2);
            server.Start();
            return server;
        });

        public static readonly DocumentumCloudExporter Exporter = new DocumentumCloudExporter();

        static Shared()
        {
            // The connection panel keeps its settings under the local application data folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "exporter-tests-" + Guid.NewGuid().ToString("N"))).FullName);
        }

        public static RestServer Server => LazyServer.Value;

        public static CustomOptions Options(bool security = true, bool versions = true, bool virtualDocuments = true, bool renditions = true, string docBase = "demo", string password = Password, string directRoots = "")
        {
            return new CustomOptions
            {
                WebtopUrl = Server.ServiceUrl, Username = User, Password = password, DocBase = docBase, DirectRoots = directRoots,
                ExportSecurity = security, ExportVersions = versions, ExportVirtualDocuments = virtualDocuments, ExportRenditions = renditions
            };
        }

        /// <summary>Sets the options and connects, as the host does before it asks for folders.</summary>
        public static DocumentumCloudExporter Connected(CustomOptions options = null)
        {
            Exporter.CustomOptions = options ?? Options();
            Assert.True(Exporter.Connect(null, null, null, false), string.Join("\n", Exporter.ExecutionReport.Entries));
            return Exporter;
        }

        /// <summary>The folder reached from the repository root through the named subfolders.</summary>
        public static Folder Folder(params string[] path)
        {
            var folder = Exporter.GetRootFolders()[0];
            foreach (var name in path)
                folder = Exporter.GetSubFolders(folder).Single(f => f.Name == name);
            return folder;
        }

        public static string TempFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "exporter-download-" + Guid.NewGuid().ToString("N"))).FullName;
        }
    }

    public class LifecycleOrder : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections
                .OrderBy(c => c.DisplayName.Contains(nameof(FreshExporterTests)) ? 0 : c.DisplayName.Contains(nameof(CloseAndDisposeTests)) ? 2 : 1)
                .ThenBy(c => c.DisplayName, StringComparer.Ordinal);
        }
    }
}
