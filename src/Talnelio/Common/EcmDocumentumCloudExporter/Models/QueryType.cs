/*
 * Names DQL query modes with their numeric codes. Each DF_ name and its short alias have the same
 * value.
 */
namespace Talnelio.Common.EcmDocumentumCloudExporter.Models
{
    /// <summary>
    /// Represent the query type of the DQL statement.
    /// </summary>
    public enum QueryType
    {
        /// <summary>
        /// Because the pairs share values, ToString on 0 may return either READ_QUERY or
        /// DF_READ_QUERY. Compare by value, not by name.
        /// </summary>
        DF_READ_QUERY       = 0,
        READ_QUERY          = 0,
        DF_QUERY            = 1,
        QUERY               = 1,
        DF_CACHE_QUERY      = 2,
        CACHE_QUERY         = 2,
        DF_EXEC_QUERY       = 3,
        EXEC_QUERY          = 3,
        DF_EXECREAD_QUERY   = 4,
        EXECREAD_QUERY      = 4,
        DF_APPLY            = 5,
        APPLY               = 5,
        DF_GETEVENTS        = 1000,
        DF_GETLASTCOLL      = 1001,
        DF_GETCONTENT       = 1002
    }
}
