/*
 * Represents a whole Documentum repository as the parentless root folder of the export tree, named
 * after the repository with a Cabinets suffix. Its children are the repository's cabinets, and it
 * holds no documents itself. WithDirectRoots lets a caller start from this root plus a chosen set
 * of cabinets.
 */
using System.Collections.Generic;
using System.Linq;
using Emc.Documentum.Rest.DataModel;
using Talnelio.Common.EcmDocumentumCloudExporter.Extensions;
using Talnelio.Common.EcmDocumentumCloudExporter.Interfaces;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Talnelio.Common.EcmExporter;
using Emc.Documentum.Rest.Net;
using Emc.Documentum.Rest.Http.Utility;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Adapters
{
    public class RepositoryToFolderAdapter : Talnelio.Common.EcmExporter.Folder, IDocumentumFolder
    {
        private readonly Repository _repository;
        private readonly bool _exportSecurity;

        public RepositoryToFolderAdapter(Repository repository, bool exportSecurity) : base(null, $"{repository.Name} Cabinets", repository.Id, DocumentumCloudPropertySets.GetOrCreatePropertySet($"{repository.Name} Cabinets", true))
        {
            _repository = repository;
            _exportSecurity = exportSecurity;
            // Name comes from the base constructor, so a repository called Sales gives the title
            // Sales Cabinets. A synthetic persistent object built from it and the repository's
            // self link lets UpdatePropertiesAndAcl fill this node as it fills real folders.
            var properties = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase) { { "title", Name } };
            var href = LinkRelations.FindLinkAsString(_repository.Links, LinkRelations.SELF.Rel);
            new Emc.Documentum.Rest.DataModel.PersistentObject(properties) { Href = href, Name = _repository.Name, Type = _repository.FolderType, Definition = string.Empty }.UpdatePropertiesAndAcl(this, exportSecurity);
        }

        public void Analyze(AnalysisReport report, bool recursive)
        {
        }

        public IEnumerable<Talnelio.Common.EcmExporter.Folder> GetSubFolders(CustomOptions options)
        {
            return _repository.GetCabinets<Cabinet>(FeedGetOptionsFactory.Full.Value)
                .GetAllEntries()
                .Select(x => new CabinetToFolderAdapter(x, this, _exportSecurity));
        }
        /// <summary>
        /// Always yields the root first; roots are read only when the second element is requested.
        /// Each requested name is matched to a cabinet ignoring case and yielded in request order;
        /// names with no cabinet are skipped, and a repeated name yields its cabinet again.
        /// </summary>
        public IEnumerable<Talnelio.Common.EcmExporter.Folder> WithDirectRoots(IEnumerable<string> roots, CustomOptions options)
        {
            yield return this;
            var array = roots.ToArray();
            if (array.Length == 0)
                yield break;
            // ToDictionary throws ArgumentException if two cabinets' names differ only in case.
            var subFolders = GetSubFolders(options).ToDictionary(x => x.Name, System.StringComparer.OrdinalIgnoreCase);
            foreach (var name in array)
            {
                Talnelio.Common.EcmExporter.Folder folder;
                if (subFolders.TryGetValue(name, out folder))
                    yield return folder;
            }
        }

        public IEnumerable<Item> GetDocuments(PropertyValuePair[] filters, bool useORcondtion, int numberOfItems, CustomOptions options, Talnelio.Common.EcmExporter.Folder parent)
        {
            yield break;
        }
    }
}
