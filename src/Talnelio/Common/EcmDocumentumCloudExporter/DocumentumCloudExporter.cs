/*
 * Exports content from a Documentum repository reached over its REST API, showing repositories,
 * cabinets, folders, virtual documents and renditions as the exporter's folder and item model.
 * Options must be supplied through CustomOptions or CustomOptionsData before Connect runs. Connect
 * builds the REST client, reads the home document, opens the configured docbase into the static
 * repository field, fills the Object Type choice list and merges the direct roots from the options
 * and the app settings. The browsing calls then hand the options and repository to adapter types
 * that run the queries. Downloads and rendition listing check the pause signal, which Pause,
 * Resume and Stop set under a lock on the progress indicator.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using Emc.Documentum.Rest.DataModel;
using Emc.Documentum.Rest.Net;
using Talnelio.Common.EcmDocumentumCloudExporter.Adapters;
using Talnelio.Common.EcmDocumentumCloudExporter.Extensions;
using Talnelio.Common.EcmDocumentumCloudExporter.Interfaces;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Talnelio.Common.EcmDocumentumCloudExporter.Panels;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.EcmExporter.Config.CustomFilter;
using Talnelio.Common.EcmExporterWizard;
using Talnelio.Common.ExecutionReport;
using Folder = Talnelio.Common.EcmExporter.Folder;

namespace Talnelio.Common.EcmDocumentumCloudExporter
{
    /// <summary>
    /// Many members give fixed capability answers; the work sits in Connect, the folder and item
    /// methods, DownloadItem and InitObjectTypeProperty.
    /// </summary>
    public class DocumentumCloudExporter : PauseAndResume, IEcmXmlStoreExporter, IFolderByIdResolver, IDisposable
    {
        /// <summary>
        /// Source name given to the log by the custom filter code, in place of the instance used
        /// elsewhere.
        /// </summary>
        private const string LogName = "Documentum Cloud Exporter";

        #region Fields

        /// <summary>
        /// Starts at "1.0.0" and is replaced by the server's major version on each successful
        /// Connect.
        /// </summary>
        public string Version { get; set; } = "1.0.0";

        /// <summary>
        /// REST controller created by Connect; it is null until the first connect, and Close and
        /// Dispose release it.
        /// </summary>
        private RestController _client;

        /// <summary>
        /// Collects the errors, warnings and information entries from connecting, the object type
        /// lookup, downloads and Stop; Stop returns this same instance.
        /// </summary>
        private readonly IExecutionReport _executionReport = new EcmExecutionReport();
        public IExecutionReport ExecutionReport => _executionReport;

        /// <summary>
        /// Pause, resume and stop signal. Writers take a lock on it, while the download and
        /// rendition paths read PausedSignaled without the lock.
        /// </summary>
        private readonly ProgressStatusIndicator _psi = new ProgressStatusIndicator();

        /// <summary>
        /// Static, so every instance shares it: a successful Connect sets it, a failed one clears
        /// it, and IsConnected and GetRootFolders read it.
        /// </summary>
        public static Repository _repository;

        /// <summary>
        /// Keys compare case-insensitively; the shown code only clears this map, on each successful
        /// connect.
        /// </summary>
        private readonly Dictionary<string, Property> _documentumCloudCustomProperties =
            new Dictionary<string, Property>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Null until CustomOptions or CustomOptionsData is set. Connect refuses to run without it,
        /// and GetRootFolders and TestConnection read its members.
        /// </summary>
        private CustomOptions _customOptions;

        #endregion

        #region Constructor

        /// <summary>
        /// The static property set, permission and role tables are initialised again on each
        /// construction, before the icon list is built.
        /// </summary>
        public DocumentumCloudExporter()
        {
            DocumentumCloudPropertySets.InitializePropertySets();
            DocumentumPermissions.InitializePermissions();
            DocumentumRoles.InitializeRoles();
            InitImageList();
        }

        #endregion

        /// <summary>
        /// Only SetRepository writes this; Connect opens the docbase named in the custom options
        /// instead.
        /// </summary>
        public string SelectedRepository { get; set; }

        /// <summary>
        /// Also used as the id of the Object Type filter property built by InitObjectTypeProperty.
        /// </summary>
        public string TypePropertyName => "r_object_type";

        /// <summary>
        /// Always 0; SupportsCounting is false.
        /// </summary>
        public int GetItemCount(Folder parent)
        {
            return 0;
        }

        /// <summary>
        /// Needs a prior successful Connect, because both the repository and the direct root list
        /// passed to WithDirectRoots are set there; the options' ExportSecurity flag goes to the
        /// adapter.
        /// </summary>
        public Folder[] GetRootFolders()
        {
            return new RepositoryToFolderAdapter(_repository, _customOptions.ExportSecurity)
                .WithDirectRoots(_directRoots, _customOptions)
                .ToArray();
        }

        /// <summary>
        /// The parent's type is tested in this order, so virtual document and rendition adapters
        /// take their own branch even if they also match IDocumentumFolder. Any other parent gives
        /// an empty array.
        /// </summary>
        public Item[] GetFolderItems(Folder parent, PropertyValuePair[] filters, bool useORcondtion, int numberOfItems)
        {
            if (parent is VirtualDocumentToFolderAdaper vd)
            {
                return vd.GetVirtualDocuments(filters, useORcondtion, numberOfItems, _customOptions, _repository).ToArray();
            }
            else if(parent is RenditionDocumentToFolderAdapter rd)
            {
                // Rendition entries come first, followed by the documents; the filters and the
                // item limit apply only to the GetDocuments call.
                List<Item> renditionItems = rd.getRenditionDocument(_customOptions).ToList();

                IEnumerable<Item> renditionFiles = rd.GetDocuments(filters, useORcondtion, numberOfItems, _customOptions, parent);
                
                // ToList materialises the documents before the loop, so the pause check below
                // delays only the appending of items already fetched.
                foreach(var renditionFile in renditionFiles.ToList())
                {
                    if (_psi.PausedSignaled)
                    {
                        WaitOne();
                    }
                    renditionItems.Add(renditionFile);
                }

                return renditionItems.ToArray();

            }
            else if (parent is IDocumentumFolder df)
            {
                return df.GetDocuments(filters, useORcondtion, numberOfItems, _customOptions, parent).ToArray();
            }

            return new Item[0];
        }

        public void GetFolder(Folder folder)
        {

        }

        /// <summary>
        /// Both overloads forward to the two-argument GetSubFolders, which returns the same result
        /// for either flag value.
        /// </summary>
        public Folder[] GetSubFoldersLite(Folder parent)
        {
            return GetSubFolders(parent, true);
        }

        public Folder[] GetSubFolders(Folder parent)
        {
            return GetSubFolders(parent, false);
        }

        /// <summary>
        /// Returns the values of the static map filled by the constructor.
        /// </summary>
        public PropertySet[] GetPropertiesSets()
        {
            return DocumentumCloudPropertySets.PropertySetMap.Values.ToArray();
        }

        /// <summary>
        /// Returns null rather than an empty array.
        /// </summary>
        public EcmView[] GetViews()
        {
            return null;
        }

        public bool Init()
        {
            return true;
        }

        /// <summary>
        /// Any exception from disposing is swallowed. _client keeps pointing at the disposed
        /// controller and the static repository is left set, so IsConnected stays true after Close.
        /// Connect calls this before it creates the next controller.
        /// </summary>
        public void Close()
        {
            try
            {
                _client?.Dispose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A paused run is resumed before the stop is signalled, which releases any paused workers.
        /// An Error entry is then added and the shared report is returned.
        /// </summary>
        public IExecutionReport Stop()
        {
            if (_psi.PausedSignaled)
            {
                Resume();
            }
            lock (_psi)
            {
                _psi.SignalStop();
            }
            _executionReport.AddEntry(ExecutionReportEntryType.Error, "Execution stopped by user");
            return _executionReport;
        }

        public bool SupportOrFilteringCondition => true;

        /// <summary>
        /// The second argument is true only when the folder has no child folders loaded. For
        /// example, a folder whose children were already fetched is analysed with false. Folders
        /// that are not Documentum folders are ignored.
        /// </summary>
        public void GetFoldersize(Folder folder, AnalysisReport analysisReport)
        {
            if (folder is IDocumentumFolder documentumFolder)
            {
                documentumFolder.Analyze(analysisReport, !folder.HasChildFolders);
            }
        }

        public void GetAnalysisReportWithFilter(Folder folder, AnalysisReport analysisReport, PropertyValuePair[] filters, bool userOrCondition)
        {
            throw new NotSupportedException();
        }

        public void IsAnalyzableFolder(Folder[] folder)
        {
            return;
        }

        /// <summary>
        /// Returns null for every id.
        /// </summary>
        public Folder GetFolderById(string folderId, string folderPath, List<Folder> possibleParentFolders)
        {
            return null;
        }

        /// <summary>
        /// Child folders already held by the parent are returned without a server call. Otherwise a
        /// Documentum folder queries its subfolders with the current options; any other folder is
        /// logged and gives an empty array.
        /// </summary>
        public Folder[] GetSubFolders(Folder parent, bool lite)
        {
            if (parent.HasChildFolders)
            {
                return parent.ChildFolders.ToArray();
            }

            if (parent is IDocumentumFolder documentumFolder)
            {
                return documentumFolder.GetSubFolders(_customOptions).ToArray();
            }
            ExecutionReport.ERDebug("Failed to get sub folder. Name:{0}", parent.Name);
            Log.DebugWrite(this, "Failed to get subfolder. Name: {0}", parent.Name);
            return new Folder[0];
        }

        public string[] RunningApps => new string[0];

        public bool AppsRunning => false;

        /// <summary>
        /// This reads the static field, so a connect on any instance makes this true for all of
        /// them.
        /// </summary>
        public bool IsConnected => _repository != null;

        public bool IsDBConnected => true;

        public bool IsFolderAnalyzable => true;

        /// <summary>
        /// Uses its own short-lived controller, disposed by the using block, and leaves _client and
        /// the repository untouched. Unlike Connect, it uses the URL untrimmed. If the options are
        /// null, the resulting exception is caught here and its message is returned with false.
        /// </summary>
        public bool TestConnection(out string errorMessage)
        {
            try
            {
                using (var client = new RestController(_customOptions.Username, _customOptions.Password) { JsonSerializer = new JsonDotnetJsonSerializer() })
                {
                    // The repository is only looked up and then dropped; success means that both
                    // the home document and the docbase resolved.
                    client.Get<HomeDocument>(_customOptions.WebtopUrl).GetRepository(_customOptions.DocBase);
                }
            errorMessage = string.Empty;
                return true;
            }

            catch (Exception ex)
            {
            errorMessage  = ex.Message;
                return false;
            }

            
        }

        public void SetRepository(string repo)
        {
            SelectedRepository = repo;
        }

        /// <summary>
        /// Trimmed, lower-cased and duplicate-free root paths; null until the first Connect that
        /// gets this far.
        /// </summary>
        private IEnumerable<string> _directRoots;

        /// <summary>
        /// The credentials, URL and docbase come from the custom options rather than from the
        /// arguments. Every failure after the options check is reported and gives false.
        /// </summary>
        public bool Connect(string connection, string user, string pwd, bool runAsCommandLine)
        {
            if (_customOptions == null)
            {
                Log.WriteLine(LogLevel.Error, this, "No custom options were specified");
                _executionReport.AddEntry(ExecutionReportEntryType.Error, "No custom options were specified");
                return false;
            }
            try
            {
                // A failure to log the options is itself only logged and does not stop the
                // connect.
                Log.WriteLine(LogLevel.Debug, this, "Connect(): Custom options:\r\n'{0}'",
                    _customOptions.GetPasswordFreeCustomOptions());
            }
            catch (Exception ex)
            {
                Log.DebugWrite(this, ex, "Failed to dump connection information");
            }
            try
            {
                // The trimmed URL is written back into the options, so a later TestConnection also
                // sees it trimmed.
                _customOptions.WebtopUrl = _customOptions.WebtopUrl.Trim();

                // For example, an options value of "A; b" and an app setting of "B;c" join to "A;
                // b;B;c", which SplitAndGetParts and Distinct turn into "a", "b" and "c". If both
                // are null, the join gives ";", which yields no parts.
                var roots = string.Join(";", _customOptions.DirectRoots, ConfigurationManager.AppSettings.Get("DocumentumDirectRoots"));
                // ToList evaluates the lazy split once, so later GetRootFolders calls reuse the
                // list.
                _directRoots = SplitAndGetParts(roots).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                var userName = _customOptions.Username;
                var password = _customOptions.Password;
                var webtopUrl = _customOptions.WebtopUrl;
                // Releases the controller from any earlier connect before it is replaced.
                Close();
                _client = new RestController(userName, password);
                _client.JsonSerializer = new JsonDotnetJsonSerializer();
                HomeDocument homeDocument = _client.Get<HomeDocument>(webtopUrl);

                ProductInfo productInfo = homeDocument.GetProductInfo();

                // Version takes the server's major version, which overwrites the default.
                Version = productInfo.Properties.Major;

                Log.DebugWrite(this, "Connected to documentum Version: {0}, Product: {1}", productInfo.Properties.ProductVersion, productInfo.Properties.Product);
                _repository = homeDocument.GetRepository(_customOptions.DocBase);
                // The repository must be assigned and initialised before InitObjectTypeProperty,
                // because that method runs its queries against it.
                _repository.Initialize();
                InitObjectTypeProperty();
                _documentumCloudCustomProperties.Clear();
                return true;
            }
            catch (Exception ex)
            {
                _executionReport.AddEntry(ExecutionReportEntryType.Error, "Failed connecting to Documentum: " + ex.Message);
                Log.WriteLine(LogLevel.Error, this, "Failed connecting to Documentum", ex);
                // A failed connect releases the REST client and drops any repository from an
                // earlier connect, so IsConnected is false.
                _repository = null;
                Close();
                return false;
            }
        }

        /// <summary>
        /// Lazy iterator: null or empty input yields nothing. Each part is trimmed and lower-cased
        /// and empty parts are dropped, so " Foo ;;bar" yields "foo" and "bar".
        /// </summary>
        private static IEnumerable<string> SplitAndGetParts(string roots)
        {
            if (string.IsNullOrEmpty(roots))
            {
                yield break;
            }
            var items = roots.Split(';');
            foreach (var item in items)
            {
                var s = item.Trim().ToLower();
                if (!string.IsNullOrEmpty(s))
                {
                    yield return s;
                }
            }
        }

        public Role[] GetRoles()
        {
            return DocumentumRoles.AllRoles;
        }

        /// <summary>
        /// Returns the ACL already held on the item, without a server call; GetFolderACL does the
        /// same for folders.
        /// </summary>
        public AccessControlList GetItemACL(Item item)
        {
            return item.ACL;
        }

        public Permission[] GetPermissions()
        {
            return DocumentumPermissions.Permissions;
        }

        /// <summary>
        /// Looked up by id through the static RepositoryExtensions helper, not through this
        /// instance's connection.
        /// </summary>
        public SecurityEntity GetEntityDetails(string id)
        {
            return RepositoryExtensions.GetSecurityEntity(id);
        }

        public AccessControlList GetFolderACL(Folder folder)
        {
            return folder.ACL;
        }

        public bool DownloadAttachment(string itemId, string attachmentId, string destinationPath, string filename)
        {
            return true;
        }

        public bool DownloadAttachments(Item item, string destinationBasePath, string destinationFolder, bool useRealNames)
        {
            return true;
        }

        public bool DownloadItem(string uniqueId, string destinationPath, string filename)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The pause check runs before the argument checks. Null arguments throw to the caller
        /// instead of being reported. An item that is not a Documentum document returns false with
        /// an empty error message.
        /// </summary>
        public bool DownloadItem(Folder parent, Item item, string destinationPath, string filename, out string errorMessage)
        {
            if (_psi.PausedSignaled)
            {
                WaitOne();
            }

            errorMessage = string.Empty;
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if (destinationPath == null)
            {
                throw new ArgumentNullException(nameof(destinationPath));
            }
            if (filename == null)
            {
                throw new ArgumentNullException(nameof(filename));
            }
            try
            {
                if (item is IDocumentumDocument docObj)
                {
                    // The document adapter does the transfer itself and sets errorMessage and the
                    // return value; exceptions from it become a warning plus a log entry and
                    // false.
                    return docObj.DownloadItem(destinationPath, filename, out errorMessage, _customOptions, _executionReport, parent);
                }
            }
            catch (Exception ex)
            {
                ExecutionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed downloading item: '{0}'. See log for details.", filename);
                Log.WriteLine(LogLevel.Error, this, "DownloadItem(): Failed downloading item '{0}'", filename, ex);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Fixed capability answers; none of them depends on the connection state or the options.
        /// </summary>
        public bool SupportFullExport => true;

        public bool SupportsRemoteAccess => false;

        public bool RequiresAuthentication => false;

        public bool RequiresOpenAuthentication => false;

        public bool RequiresStaThreadModelExport => false;

        public bool SupplyFilters => true;

        public bool SupportLiteExport => true;

        public bool SupportsFiltering => false;

        public string Name => "Documentum Cloud";

        public bool SupportsCounting => false;

        public bool SupportsThreads => true;

        public bool HasUniqueVersionComments => true;

        /// <summary>
        /// Tries up to four DQL queries, each only if the one before it threw, and collects the
        /// entry titles as the Object Type choices. If all four fail, an error is reported, but the
        /// property is still built from the titles added before the failures, which may be none.
        /// The static ObjectTypeProperty is replaced on every connect.
        /// </summary>
        private void InitObjectTypeProperty()
        {
            var optionValues = new List<object>();
            _executionReport.AddEntry(ExecutionReportEntryType.Information, "Reading Object Type option value");

            try
            {
                try
                {
                    // First attempt: joins the common-info and attribute-info tables with the _s
                    // suffix, keeping types that have an r_object_type attribute.
                    var queryFeed = _repository.ExecuteDQL<PersistentObject>
                            ("SELECT distinct dmi_dd_common_info_s.type_name " +
                             "FROM dmi_dd_common_info_s, dmi_dd_attr_info_s " +
                             "WHERE dmi_dd_common_info_s.r_object_id = dmi_dd_attr_info_s.r_object_id " +
                             "AND dmi_dd_attr_info_s.attr_name ='r_object_type';",
                                new FeedGetOptions());
                    var allEntries = queryFeed.GetAllEntries();
                    foreach (var entry in allEntries)
                    {
                        optionValues.Add(entry.Title);
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLine(LogLevel.Error, this, "InitObjectTypeProperty(): Failed executing query to request list of object types. Trying second request.", ex);
                    try
                    {
                        // Second attempt: the same join over the tables without the _s suffix.
                        var queryFeed = _repository.ExecuteDQL<PersistentObject>
                                ("SELECT distinct dmi_dd_common_info.type_name " +
                                 "FROM dmi_dd_common_info, dmi_dd_attr_info " +
                                 "where dmi_dd_common_info.r_object_id = dmi_dd_attr_info.r_object_id " +
                                 "AND dmi_dd_attr_info.attr_name = 'r_object_type';",
                                    new FeedGetOptions());
                        var allEntries = queryFeed.GetAllEntries();
                        foreach (var entry in allEntries)
                        {
                            optionValues.Add(entry.Title);
                        }
                    }
                    catch (Exception ex2)
                    {
                        Log.WriteLine(LogLevel.Error, this, "InitObjectTypeProperty(): Failed executing query to request list of object types. Trying third request.", ex2);
                        try
                        {
                            // Third attempt: every distinct type name in dmi_dd_type_info, with no
                            // attribute filter.
                            var queryFeed = _repository.ExecuteDQL<PersistentObject>
                                ("SELECT distinct type_name FROM dmi_dd_type_info",
                                    new FeedGetOptions());
                            var allEntries = queryFeed.GetAllEntries();
                            foreach (var entry in allEntries)
                            {
                                optionValues.Add(entry.Title);
                            }
                        }
                        catch (Exception ex3)
                        {
                            Log.WriteLine(LogLevel.Error, this, "InitObjectTypeProperty(): Failed executing query to request list of object types. Trying fourth request.", ex3);
                            try
                            {
                                var queryFeed = _repository.ExecuteDQL<PersistentObject>
                                    ("SELECT distinct type_name FROM dmi_dd_attr_info WHERE dmi_dd_attr_info.attr_name = 'r_object_type'; ",
                                        new FeedGetOptions());
                                var allEntries = queryFeed.GetAllEntries();
                                foreach (var entry in allEntries)
                                {
                                    optionValues.Add(entry.Title);
                                }
                            }
                            catch (Exception ex4)
                            {
                                // Passes the fourth failure to the outer handler, which reports
                                // it.
                                throw ex4;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _executionReport.AddEntry(ExecutionReportEntryType.Error, "Failed reading option values of Object Type property. See log for details.");
                Log.WriteLine(LogLevel.Error, this, "InitObjectTypeProperty(): Failed reading options values of Object Type", ex);
            }
            // Built in every case, as a Choice property whose id is TypePropertyName.
            DocumentumCloudPropertySets.ObjectTypeProperty = new Property(TypePropertyName,
                "Object Type", PropertyType.Choice, optionValues.ToArray());
        }

        /// <summary>
        /// The four built-in properties are always added first; the Object Type choices are those
        /// read at the latest connect. The entries from the custom filter configuration section
        /// follow in their configured order.
        /// </summary>
        public PropertySet GetFilterFields()
        {
            var filter = new PropertySet("filter", "Filter", false);
            filter.AddProperty(DocumentumCloudPropertySets.CreatedByProperty);
            filter.AddProperty(DocumentumCloudPropertySets.ModifiedByProperty);
            filter.AddProperty(DocumentumCloudPropertySets.ObjectTypeProperty);
            filter.AddProperty(DocumentumCloudPropertySets.IdProperty);
            try
            {
                // A missing section leaves only the built-in properties. Entries that fail to
                // build come back null and are skipped. Any other exception is logged as a warning
                // and returns what was added so far.
                var section = ConfigurationManager.GetSection("customFilterPropertySection") as CustomFilterSection;
                if (section != null)
                {
                    foreach (var propertyElement in section.FilterProperties)
                    {
                        var property = CreateCustomFilterProperty((FilterPropertyElement)propertyElement);
                        if (property != null)
                        {

                            filter.AddProperty(property);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.Warning, LogName,
                    "Failed to load the custom filter in Exporter.", ex);
            }
            return filter;
        }

        public string GetFilterXmlForItem(Item item)
        {
            return string.Empty;
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here, so a type of "Choice" parses and "choice" throws. A
        /// failure is logged and gives null. For example, a Choice element with two choice children
        /// becomes a property with two options.
        /// </summary>
        private static Property CreateCustomFilterProperty(FilterPropertyElement element)
        {
            try
            {
                var type = (PropertyType)Enum.Parse(typeof(PropertyType), element.Type);
                if (element.Choices.Count > 0)
                {
                    var choiceArray = new List<object>();
                    foreach (ChoiceElement choiceElement in element.Choices)
                    {
                        choiceArray.Add(choiceElement.choice);
                    }

                    return new Property(element.Id, element.Name, type, choiceArray.ToArray());
                }
                return new Property(element.Id, element.Name, type);
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogLevel.Warning, LogName,
                    "Failed to create Custom Property {0} for the filter.", element.Name, ex);
            }
            return null;
        }

        /// <summary>
        /// Built by the constructor; Dispose releases it and sets it to null.
        /// </summary>
        public ImageList IconsImageList { get; private set; }

        /// <summary>
        /// The int overload always throws.
        /// </summary>
        public int GetImageListIconIndex(int itemType)
        {
            throw new NotSupportedException(nameof(itemType));
        }

        /// <summary>
        /// The IconIndex values act as positions in the list built by InitImageList. Any type other
        /// than the three adapters, documents included, gets the Folder icon.
        /// </summary>
        public int GetImageListIconIndex(Item item)
        {
            if (item is CabinetToFolderAdapter)
            {
                return (int)IconIndex.Cabinet;
            }
            else if (item is RepositoryToFolderAdapter)
            {
                return (int)IconIndex.Repository;
            }
            else if (item is VirtualDocumentToFolderAdaper)
            {
                return (int)IconIndex.VDR;
            }
            else
            {
                return (int)IconIndex.Folder;
            }
        }

        /// <summary>
        /// Images are added in the order Folder, Cabinet, cabinets, virtual_document. Fuchsia is
        /// the transparent colour for each bitmap.
        /// </summary>
        private void InitImageList()
        {
            IconsImageList = new ImageList()
            {
                ColorDepth = ColorDepth.Depth16Bit
            };
            var bit = EmbeddedResourcesManager.GetBitmap(typeof(DocumentumCloudExporter), "Folder");
            IconsImageList.Images.Add(bit, System.Drawing.Color.Fuchsia);
            bit = EmbeddedResourcesManager.GetBitmap(typeof(DocumentumCloudExporter), "Cabinet");
            IconsImageList.Images.Add(bit, System.Drawing.Color.Fuchsia);
            bit = EmbeddedResourcesManager.GetBitmap(typeof(DocumentumCloudExporter), "cabinets");
            IconsImageList.Images.Add(bit, System.Drawing.Color.Fuchsia);
            bit = EmbeddedResourcesManager.GetBitmap(typeof(DocumentumCloudExporter), "virtual_document");
            IconsImageList.Images.Add(bit, System.Drawing.Color.Fuchsia);
        }

        public CustomOptionsWizardPanel[] GetCustomOptionsPanels(object options)
        {
            // A single connection panel is returned. The cast throws for any options object that
            // is not CustomOptions.
            return new[] { new WizardPanelConnection(this, (CustomOptions)options) };
        }

        public string CustomOptionsData
        {
            get
            {
                // Serialised to XML and then Base64 over its UTF-8 bytes; the setter reverses
                // these steps.
                var xml = Utils.SerializeToXml(_customOptions);
                return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(xml));
            }
            set
            {
                // A null value or one that fails to decode or deserialise is ignored, and the
                // current options stay as they were; a failure is reported.
                if (value == null)
                    return;
                try
                {
                    var bytes = Convert.FromBase64String(value);
                    var xml = System.Text.Encoding.UTF8.GetString(bytes);
                    _customOptions = (CustomOptions)Utils.DeserializeFromXml(xml, typeof(CustomOptions));
                }
                catch (Exception ex)
                {
                    _executionReport.AddEntry(ExecutionReportEntryType.Warning, "Failed reading the stored options: " + ex.Message);
                }
            }
        }

        public string ExportSpecData { get; set; }

        public object CustomOptions
        {
            get
            {
                return _customOptions;
            }
            set
            {
                // Null or any other type throws, leaving the current options unchanged.
                _customOptions = value as CustomOptions ?? throw new ArgumentException("Value is not of type CustomOptions", nameof(CustomOptions));
            }
        }

        public bool SupportsCustomOptions => true;

        public Dictionary<string, List<string>> SkippedGroupsWithTheirSubGroupCount { get; set; }

        public Dictionary<string, int> GroupWithMaximumUsers { get; set; }
        public bool SupportsPauseResume => true;
        public bool SuportsPartialMigration => false;
        public string[] FoldersToExport { get; set; }
        public string PreviousRePortLoacation { get; set; }
        public bool IsPartialMigration { get; set; }
        /// <summary>
        /// Raised only by the PauseAndResumeDelegate method below.
        /// </summary>
        public event PauseAndResumeDelegate pauseAndResumeEvent;
        private bool _disposed;
        /// <summary>
        /// After the first full dispose, _disposed makes later calls return at once. The static
        /// repository is not cleared.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            if (IconsImageList != null)
            {
                IconsImageList.Dispose();
                IconsImageList = null;
            }

            try
            {
                _client?.Dispose();
            }
            catch (Exception)
            {
            }
            _disposed = true;
        }
        /// <summary>
        /// Signals the pause under the lock, then pauses the base's workers; Resume does the same
        /// steps in reverse.
        /// </summary>
        public void Pause()
        {
            lock (_psi)
            {
                _psi.SignalPause();
            }
            base.PauseAll();
        }

        public void Resume()
        {
            lock (_psi)
            {
                _psi.SignalResume();
            }
            base.ResumeAll();
        }
        /// <summary>
        /// Raises the event only when there are subscribers.
        /// </summary>
        public void PauseAndResumeDelegate()
        {
            pauseAndResumeEvent?.Invoke();
        }
        #region IEcmXmlStoreExporter Implementation
        /// <summary>
        /// Hands the wait handle to the PauseAndResume base, which drives the pauses.
        /// </summary>
        void IEcmXmlStoreExporter.SetMRE(System.Threading.ManualResetEvent mre)
        {
            base.SetMRE(mre);
        }
        #endregion
    }
}
