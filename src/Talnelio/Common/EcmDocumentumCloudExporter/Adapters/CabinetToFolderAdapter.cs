/*
 * Presents a Documentum cabinet as an exporter folder. The constructor passes the cabinet's title,
 * id and a property set for its content type to the base folder, then copies properties and, if
 * asked, the ACL onto it. GetSubFolders returns the child folders and, when CustomOptions enables
 * them, adds virtual documents and documents with renditions as folder-like children. GetDocuments
 * returns the remaining documents, expanded into their versions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Emc.Documentum.Rest.DataModel;
using Talnelio.Common.EcmDocumentumCloudExporter.Constants;
using Talnelio.Common.EcmDocumentumCloudExporter.Extensions;
using Talnelio.Common.EcmDocumentumCloudExporter.Interfaces;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.ExecutionReport;
using Folder = Talnelio.Common.EcmExporter.Folder;
using DocumentumFolder = Emc.Documentum.Rest.DataModel.Folder;
using Document = Emc.Documentum.Rest.DataModel.Document;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Adapters
{
    public class CabinetToFolderAdapter : Folder, IDocumentumFolder
    {
        private readonly Entry<Cabinet> _cabinet;
        /// <summary>
        /// Passed to every child adapter, so the cabinet's security setting applies to the whole
        /// subtree.
        /// </summary>
        private readonly bool _exportSecurity;

        public IExecutionReport ExecutionReport { get; } = new EcmExecutionReport();

        public CabinetToFolderAdapter(Entry<Cabinet> cabinet, Folder parent, bool exportSecurity)
            : base(parent, cabinet.Title, cabinet.Id, DocumentumCloudPropertySets.GetOrCreatePropertySet(cabinet.Content.Type, true))
        {
            _cabinet = cabinet;
            _exportSecurity = exportSecurity;
            cabinet.Content.UpdatePropertiesAndAcl(this, exportSecurity);
        }

        public void Analyze(AnalysisReport report, bool recursive)
        {
            _cabinet.Content.Analyze(report, recursive);
        }

        public IEnumerable<Folder> GetSubFolders(CustomOptions options)
        {
            // ToList<Folder> gives a mutable list, so document-based folders can be appended
            // below.
            var subfolder = _cabinet.Content.GetFolders<DocumentumFolder>(FeedGetOptionsFactory.Full.Value).GetAllEntries()
                .Select(x => new FolderAdapter(x, this, _exportSecurity)).ToList<Folder>();

            // With null options or both flags off, the document feed is never requested.
            if (options == null || (!options.ExportVirtualDocuments && !options.ExportRenditions))
            {
                return subfolder;
            }

            // Documents are fetched once and filtered twice below.
            var allDocs = _cabinet.Content.GetDocuments<Document>(FeedGetOptionsFactory.Full.Value).GetAllEntries().ToList();

            var virtualDocumentFolder = allDocs.Where((Entry<Document> x) => x.Content.IsVirtualDoc()).Select((Entry<Document> x) => new VirtualDocumentToFolderAdaper(x, this, _exportSecurity));
            if (options.ExportVirtualDocuments)
            {
                subfolder.AddRange(virtualDocumentFolder);
            }
            // The two filters are independent, so with both options on, a virtual document that
            // also has a rendition yields two folder adapters.
            var renditionFolder = allDocs.Where((Entry<Document> x) => x.Content.HasRendition()).Select((Entry<Document> x) => new RenditionDocumentToFolderAdapter(x, this, _exportSecurity));
            if (options.ExportRenditions)
            {
                subfolder.AddRange(renditionFolder);
            }

            return subfolder;
        }

        public IEnumerable<Item> GetDocuments(PropertyValuePair[] filters, bool useORcondtion, int numberOfItems,
            CustomOptions options, Folder parent)
        {
            var feed = this._cabinet.Content.GetDocuments<Document>(FeedGetOptionsFactory.Full.Value);
            // Documents that GetSubFolders presents as folders are left out here; with their option
            // off, virtual documents and documents with renditions come as plain documents.
            var result = feed.GetAllEntries().Where((Entry<Document> x) => !x.Content.IsShownAsFolder(options))
                .SelectMany((Entry<Document> x) => x.GetAllVersions(options, parent))
                .Select((Entry<Document> x) => new DocumentumAdapter(x, this, _exportSecurity));

            return result;
        }
    }
}
