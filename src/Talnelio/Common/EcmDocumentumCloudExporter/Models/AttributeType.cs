namespace Talnelio.Common.EcmDocumentumCloudExporter.Models
{
    /// <summary>
    /// Represent the attribute type of the DQL statement.
    /// </summary>
    public enum AttributeType
    {
        /// <summary>
        /// Names follow the repository's attribute data types, and DM_UNDEFINED covers any other
        /// type.
        /// </summary>
        DM_BOOLEAN,
        DM_INTEGER,
        DM_STRING,
        DM_ID,
        DM_TIME,
        DM_DOUBLE,
        DM_UNDEFINED
    }
}
