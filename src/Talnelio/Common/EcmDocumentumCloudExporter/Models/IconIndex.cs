namespace Talnelio.Common.EcmDocumentumCloudExporter.Models
{
    /// <summary>
    /// Positions of the icons in DocumentumCloudExporter.IconsImageList, in the order InitImageList adds them.
    /// </summary>
    public enum IconIndex
    {
        Folder,
        Cabinet,
        Repository,
        VDR
    }
}
