namespace Emc.Documentum.Rest.DataModel
{
    /// <summary>
    ///    This enumeration lists out the types of history that can be
    ///    returned via the API
    /// </summary>
    public enum HistoryType
    {
        /// <summary>
        /// FULLVERSIONTREE covers every version of a document, while THISDOCUMENTONLY covers the
        /// single object.
        /// </summary>
        FULLVERSIONTREE, THISDOCUMENTONLY
    } ;
}
