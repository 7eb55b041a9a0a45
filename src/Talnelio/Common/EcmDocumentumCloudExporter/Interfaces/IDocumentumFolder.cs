/*
 * Contract for folder-like Documentum objects: analysis into a report, lazy listing of subfolders,
 * and filtered, size-limited document listing; VirtualDocumentToFolderAdaper implements it.
 */
using System.Collections.Generic;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Interfaces
{
    using Talnelio.Common.EcmDocumentumCloudExporter.Models;
    using Talnelio.Common.EcmExporter;

    /// <summary>
    /// Behavior of documentum drive folders
    /// </summary>
    public interface IDocumentumFolder
    {
        void Analyze(AnalysisReport report, bool recursive);

        IEnumerable<Folder> GetSubFolders(CustomOptions customOptions);

        IEnumerable<Item> GetDocuments(PropertyValuePair[] filters, bool useORcondtion, int numberOfItems, CustomOptions options, Folder parent);
    }
}
