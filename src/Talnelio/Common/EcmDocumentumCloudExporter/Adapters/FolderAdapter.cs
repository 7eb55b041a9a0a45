/*
 * Adapts a Documentum REST folder entry to the exporter's folder model. The constructor copies the
 * entry's properties, and the ACL when security export is on, onto the new node. GetSubFolders
 * builds child adapters for real subfolders and, depending on the options, for virtual documents
 * and documents with renditions. GetDocuments returns the remaining documents, expanded to
 * versions, as DocumentumAdapter items. Each child gets this folder's exportSecurity flag, so the
 * setting chosen at the root carries through the whole tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.EcmDocumentumCloudExporter.Extensions;
using Talnelio.Common.EcmDocumentumCloudExporter.Interfaces;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Emc.Documentum.Rest.DataModel;
using Emc.Documentum.Rest.Net;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Adapters
{
    public class FolderAdapter : Talnelio.Common.EcmExporter.Folder, IDocumentumFolder
    {
        private readonly Entry<Emc.Documentum.Rest.DataModel.Folder> _folder;
        private readonly bool _exportSecurity;
        private IEnumerable<Item> versions;
        public Talnelio.Common.ExecutionReport.IExecutionReport ExecutionReport { get; } = new Talnelio.Common.EcmExporter.EcmExecutionReport();

        public FolderAdapter(Entry<Emc.Documentum.Rest.DataModel.Folder> folder, Talnelio.Common.EcmExporter.Folder parent, bool exportSecurity)
             : base(parent, folder.Title, folder.Id, DocumentumCloudPropertySets.GetOrCreatePropertySet(folder.Content.Type, true))
        {
            _folder = folder;
            _exportSecurity = exportSecurity;
            // Runs after the base constructor, so the property set chosen from the folder's type
            // already exists on this node when its values are filled in.
            folder.Content.UpdatePropertiesAndAcl(this, exportSecurity);
        }

        public void Analyze(AnalysisReport report, bool recursive)
        {
            _folder.Content.Analyze(report, recursive);
        }

        public IEnumerable<Talnelio.Common.EcmExporter.Folder> GetSubFolders(CustomOptions options)
        {
            List<Talnelio.Common.EcmExporter.Folder> subFolders = _folder.Content.GetFolders<Emc.Documentum.Rest.DataModel.Folder>(FeedGetOptionsFactory.Full.Value)
                .GetAllEntries()
                .Select(x => new FolderAdapter(x, this, _exportSecurity))
                .ToList<Talnelio.Common.EcmExporter.Folder>();
            // With no options, or with both flags off, only real folders are returned and the
            // document listing is never requested.
            if (options == null)
                return subFolders;
            if (!options.ExportVirtualDocuments && !options.ExportRenditions)
                return subFolders;
            // The document feed is read into a list once, so both the virtual-document and
            // rendition filters below work on the same entries without a second request.
            List<Entry<Emc.Documentum.Rest.DataModel.Document>> allDocs = _folder.Content.GetDocuments<Emc.Documentum.Rest.DataModel.Document>(FeedGetOptionsFactory.Full.Value).GetAllEntries().ToList();
            var virtualDocumentFolder = allDocs.Where(x => x.Content.IsVirtualDoc())
                     .Select(x => new VirtualDocumentToFolderAdaper(x, this, _exportSecurity));
            // The Select queries are lazy: adapters are built only when AddRange enumerates them,
            // so a flag that is off creates none.
            if (options.ExportVirtualDocuments)
                subFolders.AddRange(virtualDocumentFolder);
            var renditionFolder = 
                allDocs.Where(x => x.Content.HasRendition()).Select(x => new RenditionDocumentToFolderAdapter(x, this, _exportSecurity));
            if (options.ExportRenditions)
                subFolders.AddRange(renditionFolder);

            return subFolders;
        }

        public IEnumerable<Item> GetDocuments(PropertyValuePair[] filters, bool useORcondtion, int numberOfItems, CustomOptions options, Talnelio.Common.EcmExporter.Folder parent)
        {
            // Documents that GetSubFolders exposes as subfolders are left out here.
            return _folder.Content.GetDocuments<Emc.Documentum.Rest.DataModel.Document>(FeedGetOptionsFactory.Full.Value)
                .GetAllEntries()
                .Where(x => !x.Content.IsShownAsFolder(options))
                .SelectMany(x => x.GetAllVersions(options, parent))
                .Select(x => new DocumentumAdapter(x, this, _exportSecurity));
        }
    }
}
