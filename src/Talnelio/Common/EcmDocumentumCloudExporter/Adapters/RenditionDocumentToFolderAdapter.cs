/*
 * Presents a Documentum document that has renditions as a folder, so the document and its
 * rendition contents can be exported under one node. GetDocuments yields an adapter for the
 * document itself, or one per version when version export is on. getRenditionDocument separately
 * walks every version's content entries and turns each rendition into an item named with the
 * rendition's format as extension, carrying the document's creator, modifier and dates. The node
 * never has subfolders, and the nested Properties, Link and Root classes are plain data shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Emc.Documentum.Rest.DataModel;
using Talnelio.Common.EcmExporter;
using Emc.Documentum.Rest.Net;
using System.IO;

using Talnelio.Common.EcmDocumentumCloudExporter.Extensions;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Talnelio.Common.EcmDocumentumCloudExporter.Interfaces;
using Document = Emc.Documentum.Rest.DataModel.Document;


namespace Talnelio.Common.EcmDocumentumCloudExporter.Adapters
{
    public class RenditionDocumentToFolderAdapter : Talnelio.Common.EcmExporter.Folder, Talnelio.Common.EcmDocumentumCloudExporter.Interfaces.IDocumentumFolder
    {
        private readonly Entry<Emc.Documentum.Rest.DataModel.Document> _document;
        private readonly Emc.Documentum.Rest.DataModel.Entry<Emc.Documentum.Rest.DataModel.Document> renditionDoc = null;
   
        
        public RenditionDocumentToFolderAdapter(Entry<Document> document, Talnelio.Common.EcmExporter.Folder parent, bool exportSecurity)
            : base(parent, document.Content.GetPropertyString("object_name"), document.Id, DocumentumCloudPropertySets.GetOrCreatePropertySet("rendition_document", true))
        {
            _document = document;
            // Properties and ACL are copied onto this node under the fixed rendition_document
            // property set, not one derived from the document's type.
            _document.Content.UpdatePropertiesAndAcl(this, exportSecurity);
        }
        public void Analyze(AnalysisReport report, bool recursive)
        {
            _document.Content.Analyze(report, recursive);
        }

        /// <summary>
        /// Builds a detached plain Folder under the given parent with an empty name and this
        /// document's id.
        /// </summary>
        private static Talnelio.Common.EcmExporter.Folder Change(Talnelio.Common.EcmExporter.Folder parent, Entry<Document> document)
        {
            return new Talnelio.Common.EcmExporter.Folder(parent, "", document.Id, DocumentumCloudPropertySets.GetOrCreatePropertySet("rendition_document", true));
        }

        /// <summary>
        /// Runs as an iterator, so no request is made until the result is enumerated; with non-null
        /// options and ExportRenditions off it yields nothing.
        /// </summary>
        public IEnumerable<Item> GetDocuments(PropertyValuePair[] filters, bool useORcondtion, int numberOfItems, CustomOptions customOptions, Talnelio.Common.EcmExporter.Folder parent)
        {
            // A null options object passes this check; it is read as versions and security off.
            if (customOptions == null || customOptions.ExportRenditions) 
            {
                // Yields exactly one item, wrapping the document entry this adapter was built
                // from.
                if (customOptions?.ExportVersions != true)
                {
                                           
                    var contents = _document.Content.GetContents<Document>(FeedGetOptionsFactory.Full.Value).GetAllEntries();

                   yield return new DocumentumAdapter(_document, this, customOptions?.ExportSecurity == true);
                }

                else
                {
                    // Fetch re-reads the document before its full version list is requested.
                    var versions = _document.Content.Fetch<Document>().GetAllVersions<Document>(FeedGetOptionsFactory.Full.Value).GetAllEntries();
                    foreach (var version in versions)
                    {
                        var contents = version.Content.GetContents<Document>(FeedGetOptionsFactory.Full.Value).GetAllEntries();
                        // Reaching this branch requires ExportVersions to be true, so
                        // customOptions is non-null here.
                        yield return new DocumentumAdapter(version, this, customOptions.ExportSecurity);
                    }
                }
            }
            

        }
        
        /// <summary>
        /// Collects rendition items across every version eagerly; unlike GetDocuments it ignores
        /// ExportRenditions and ExportVersions and reads only ExportSecurity, treating null options
        /// as off.
        /// </summary>
        public Item[] getRenditionDocument(CustomOptions customOptions)
        {
            List<Item> result = new List<Item>();

            var versions = _document.Content.Fetch<Document>().GetAllVersions<Document>(FeedGetOptionsFactory.Full.Value).GetAllEntries();
            
                foreach (var version in versions)
                {
                
                    var contents = version.Content.GetContents<Document>(FeedGetOptionsFactory.Full.Value).GetAllEntries();
                    foreach (var content in contents)
                    {

                        string ext = content.Content.GetPropertyString("full_format");
                        // Keeps only content entries whose rendition value is above zero.
                        // Convert.ToInt64 returns 0 for a null string, so a missing value is
                        // skipped, while a non-numeric one throws FormatException and ends the
                        // whole call.
                        if (Convert.ToInt64(content.Content.GetPropertyString("rendition")) > 0)
                        {

                            // Name, creator, modifier and dates come from the adapter's own
                            // document, not from the version being walked, so every rendition
                            // carries the same values.
                            string fileName = _document.Content.GetPropertyString("object_name");
                            string createdBy = _document.Content.GetPropertyString("r_creator_name");
                            string modifiedBy = _document.Content.GetPropertyString("r_modifier");
                            string modifiedDate = _document.Content.GetPropertyString("r_modify_date");
                            string createdDate = _document.Content.GetPropertyString("r_creation_date");

                            // For example, object_name report.docx with full_format pdf gives
                            // report.pdf; a null format strips the extension, and a null name
                            // gives null, which the next line turns into an empty string.
                            string newFileName = Path.ChangeExtension(fileName, ext);
                            content.Content.SetPropertyValue("object_name", newFileName ?? "");
                            // Creator and modifier are written under the keys createdBy and
                            // modifiedBy; the dates keep their Documentum names.
                            content.Content.SetPropertyValue("createdBy", createdBy ?? "");
                            content.Content.SetPropertyValue("modifiedBy", modifiedBy ?? "");
                            content.Content.SetPropertyValue("r_modify_date", modifiedDate ?? "");
                            content.Content.SetPropertyValue("r_creation_date", createdDate ?? "");


                            result.Add(new DocumentumAdapter(content, this, customOptions?.ExportSecurity == true));
                        }
                    }


                }
    
            return result.ToArray();
        }

        public IEnumerable<Talnelio.Common.EcmExporter.Folder> GetSubFolders(CustomOptions customOptions)
        {
            return Enumerable.Empty<Talnelio.Common.EcmExporter.Folder>();
        }
        public class Properties
        {
            public string object_name { get; set; }
            public string r_object_id { get; set; }
            public int rendition { get; set; }
            public string full_format { get; set; }
            public string format { get; set; }
            public double full_content_size { get; set; }
            public DateTime set_time { get; set; }
            public int i_vstamp { get; set; }
            public string mime_type { get; set; }
            public string dos_extension { get; set; }
            public string format_name { get; set; }
            public List<string> parent_id { get; set; }
            public List<int> page { get; set; }
            public List<object> page_modifier { get; set; }
        }

        public class Link
        {
            public string rel { get; set; }
            public string href { get; set; }
            public string title { get; set; }
        }

        public class Root
        {

            public string name { get; set; }
            public Properties properties { get; set; }
            public List<Link> links { get; set; }
        }
    }
}
