// Stand-in for the host SDK's exporter contracts (Talnelio.Common.EcmExporter): the interfaces a
// plug-in implements for the host.
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Talnelio.Common.EcmExporterWizard;
using Talnelio.Common.ExecutionReport;

namespace Talnelio.Common.EcmExporter
{
    public interface ICustomOptions
    {
    }

    public interface ICustomOptionsParser
    {
        object GetCustomOptions(XmlNode node);
    }

    public interface IFolderByIdResolver
    {
        Folder GetFolderById(string folderId, string folderPath, List<Folder> possibleParentFolders);
    }

    /// <summary>
    /// What the host calls on an exporter plug-in.
    /// </summary>
    public interface IEcmXmlStoreExporter
    {
        string Name { get; }

        object CustomOptions { get; set; }

        IExecutionReport ExecutionReport { get; }

        ImageList IconsImageList { get; }

        void SetMRE(ManualResetEvent mre);

        bool TestConnection(out string errorMessage);

        bool Connect(string connection, string user, string pwd, bool runAsCommandLine);

        PropertySet GetFilterFields();

        Role[] GetRoles();

        Permission[] GetPermissions();

        Folder[] GetRootFolders();

        Folder[] GetSubFolders(Folder parent);

        int GetImageListIconIndex(Item item);

        Item[] GetFolderItems(Folder parent, PropertyValuePair[] filters, bool useORcondtion, int numberOfItems);

        bool DownloadItem(Folder parent, Item item, string destinationPath, string filename, out string errorMessage);

        void GetFoldersize(Folder folder, AnalysisReport analysisReport);

        CustomOptionsWizardPanel[] GetCustomOptionsPanels(object options);

        SecurityEntity GetEntityDetails(string id);

        PropertySet[] GetPropertiesSets();

        IExecutionReport Stop();

        void Close();
    }
}
