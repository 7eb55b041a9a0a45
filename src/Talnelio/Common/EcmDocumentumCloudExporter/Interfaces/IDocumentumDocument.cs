/*
 * Contract for a Documentum document that saves its content under a destination path and file
 * name, reporting failure by returning false together with an error message.
 */
namespace Talnelio.Common.EcmDocumentumCloudExporter.Interfaces
{
    using Talnelio.Common.EcmDocumentumCloudExporter.Models;
    using Talnelio.Common.EcmExporter;
    using Talnelio.Common.ExecutionReport;

    /// <summary>
    /// The Documentum document interface.
    /// </summary>
    public interface IDocumentumDocument
    {
        bool DownloadItem(
            string destinationPath,
            string filename,
            out string errorMessage,
            CustomOptions options,
            IExecutionReport executionReport,
            Folder parent);
    }
}
