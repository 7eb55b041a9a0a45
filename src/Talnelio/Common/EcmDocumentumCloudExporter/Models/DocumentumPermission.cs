namespace Talnelio.Common.EcmDocumentumCloudExporter.Models
{
    /// <summary>
    /// this is the basic Access Permission
    /// </summary>
    public enum DocumentumPermission
    {
        /// <summary>
        /// NotDefined (0) means no level was set. Levels from None to Delete are ordered so that a
        /// higher value includes the lower ones.
        /// </summary>
        NotDefined = 0,

        None = 1,
        Browse = 2,
        Read = 3,
        Relate = 4,
        Version = 5,
        Write = 6,
        Delete = 7
    }
}
