/*
 * Presents a single Documentum document entry as a folder in the exporter's tree, so a virtual
 * document's parts can be exported as that folder's children. The constructor takes the folder
 * name from the entry's object_name, uses the entry id, and attaches the shared "virtual_document"
 * property set. It then copies the entry's properties and, when requested, its ACL onto the
 * folder. GetSubFolders returns nothing, so the children come only from GetVirtualDocuments. That
 * method yields the document itself, or each of its versions, followed by that object's
 * components, each wrapped in a DocumentumAdapter whose parent is this folder.
 */
namespace Talnelio.Common.EcmDocumentumCloudExporter.Adapters
{
    using System.Collections.Generic;
    using System.Linq;

    using Emc.Documentum.Rest.DataModel;

    using Talnelio.Common.EcmDocumentumCloudExporter.Constants;
    using Talnelio.Common.EcmDocumentumCloudExporter.Extensions;
    using Talnelio.Common.EcmDocumentumCloudExporter.Interfaces;
    using Talnelio.Common.EcmDocumentumCloudExporter.Models;
    using Talnelio.Common.EcmExporter;
    using Document = Emc.Documentum.Rest.DataModel.Document;
    using Folder = Talnelio.Common.EcmExporter.Folder;

    public class VirtualDocumentToFolderAdaper : Folder, IDocumentumFolder
    {
        private readonly Entry<Document> _document;

        public VirtualDocumentToFolderAdaper(
           Entry<Document> document,
           Folder parent,
           bool exportSecurity)
            : base(
          parent,
          document.Content.GetPropertyString("object_name"),
          document.Id,
          DocumentumCloudPropertySets.GetOrCreatePropertySet(
             "virtual_document",
         true))
        {
            this._document = document;

            // This runs after the base constructor has set the name, id and property set, so the
            // update writes onto a fully built folder; exportSecurity decides whether the ACL is
            // carried over too.
            this._document.Content.UpdatePropertiesAndAcl(this, exportSecurity);
        }
        public void Analyze(AnalysisReport report, bool recursive)
        {
        }
        /// <summary>
        /// A virtual document never contributes subfolders; its contents are reached only through
        /// GetVirtualDocuments.
        /// </summary>
        public IEnumerable<Folder> GetSubFolders(CustomOptions options) => Enumerable.Empty<Folder>();

        public IEnumerable<Item> GetVirtualDocuments(PropertyValuePair[] filters, bool useORcondtion, int numberOfItems, CustomOptions options, Repository repository)
        {
            // Because this is an iterator, the checks and repository calls run only when the
            // result is enumerated, not when the method is called; a null options simply yields an
            // empty sequence.
            if (options == null)
            {
                yield break;
            }
            if (!options.ExportVirtualDocuments)
            {
                yield break;
            }

            // With versions enabled, the document is fetched again and its whole version list is
            // walked in full-feed mode. Each version is emitted and then immediately followed by
            // its own components: two versions with three components each give 2 × (1 + 3) = 8
            // items.
            if (options.ExportVersions)
            {
                foreach (var virtualVersion in _document.Content.Fetch<Document>()
              .GetAllVersions<Document>(FeedGetOptionsFactory.Full.Value).GetAllEntries())
                {
                    // Components are looked up by this version's r_object_id, so each version
                    // lists the parts bound to that version rather than to the entry held by the
                    // adapter.
                    string versionDocument = virtualVersion.Content.GetPropertyString(PropertyConstants.ObjectId);

                    yield return new DocumentumAdapter(virtualVersion, this, options.ExportSecurity);

                    foreach (var document in repository.GetVirtualDocument(versionDocument))
                    {
                        // Each component gets r_is_virtual_doc = 1 before it is wrapped, so the
                        // value is already in place when the adapter is built from the entry.
                        document.Content.SetPropertyValue("r_is_virtual_doc", 1);
                        yield return new DocumentumAdapter(document, this, options.ExportSecurity);
                    }
                }
            }
            else
            {
                // Without versions, only the entry held by this adapter and the components found
                // under its own r_object_id are emitted.
                string versionDocument = _document.Content.GetPropertyString(PropertyConstants.ObjectId);

                yield return new DocumentumAdapter(_document, this, options.ExportSecurity);

                foreach (var document in repository.GetVirtualDocument(versionDocument))
                {
                    document.Content.SetPropertyValue("r_is_virtual_doc", 1);
                    yield return new DocumentumAdapter(document, this, options.ExportSecurity);
                }
            }
        }
        public IEnumerable<Item> GetDocuments(PropertyValuePair[] filters, bool useORcondtion, int numberOfItems, CustomOptions options, Folder parent)
        {
            throw new System.NotImplementedException();
        }

        public Item[] getRenditionDocument(CustomOptions customOptions)
        {
            throw new System.NotImplementedException();
        }


        /// <summary>
        /// Property names keep the lowercase, underscored form of repository attribute names
        /// exactly as they stand, including list-valued ones such as parent_id and page.
        /// </summary>
        public class Properties
        {
            public string object_name { get; set; }
            public string r_object_id { get; set; }
            public int rendition { get; set; }
            public string full_format { get; set; }
            public string format { get; set; }
            public double full_content_size { get; set; }
            public System.DateTime set_time { get; set; }
            public int i_vstamp { get; set; }
            public string mime_type { get; set; }
            public string dos_extension { get; set; }
            public string format_name { get; set; }
            public List<string> parent_id { get; set; }
            public List<int> page { get; set; }
            public List<object> page_modifier { get; set; }
        }

        /// <summary>
        /// A single relation entry made of a rel name, its href target and an optional title.
        /// </summary>
        public class Link
        {
            public string rel { get; set; }
            public string href { get; set; }
            public string title { get; set; }
        }

        /// <summary>
        /// A top-level shape that combines a name, one Properties block and any number of Link
        /// entries.
        /// </summary>
        public class Root
        {
            public string name { get; set; }
            public Properties properties { get; set; }
            public List<Link> links { get; set; }
        }
    }
}
