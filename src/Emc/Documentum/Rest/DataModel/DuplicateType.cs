namespace Emc.Documentum.Rest.DataModel
{
    /// <summary>
    ///    This enumeration lists out the types of duplicates that can be
    ///    in a system
    /// </summary>
    public enum DuplicateType
    {
        /// <summary>
        /// Duplicity in the folder level
        /// </summary>
        FOLDER, 

        /// <summary>
        /// Duplicity in the system level
        /// </summary>
        SYSTEM
    } ;
}
