/*
 * Collects the string keys used to read and write object properties, so a key is spelled in only
 * one place. Lookups match by exact string, so the value, not the constant's name, must equal the
 * key. Two naming styles are mixed: snake_case values such as r_object_id follow repository
 * attribute names, while camelCase values such as chronicleId form a separate key set. The two
 * styles are not interchangeable.
 */
namespace Talnelio.Common.EcmDocumentumCloudExporter.Constants
{
    public static class PropertyConstants
    {
        #region Documentum Properties

        /// <summary>
        /// Values starting with r_ or i_ are repository attribute names. The camelCase values that
        /// follow are not spelled in that form.
        /// </summary>
        public const string ContentSize        = "r_content_size";
        public const string VersionLabel       = "r_version_label";
        public const string Title              = "title";
        /// <summary>
        /// VirtualDocumentToFolderAdaper reads this key to get the id it passes to the
        /// virtual-document component lookup.
        /// </summary>
        public const string ObjectId           = "r_object_id";
        public const string ChronicleId        = "chronicleId";
        public const string DocumentStatus     = "documentStatus";
        public const string Subject            = "subject";
        public const string Created            = "created";
        public const string CreatedBy          = "createdBy";
        public const string Modified           = "modified";
        public const string ModifiedBy         = "modifiedBy";
        public const string Authors            = "authors";
        public const string FileSize           = "fileSize";
        public const string Keywords           = "keywords";
        public const string Owner              = "owner";
        public const string IsHidden           = "isHidden";
        public const string IsVirtualDoc       = "isVirtualDoc";
        public const string Format             = "format";
        public const string FolderPath         = "folderPath";
        public const string UserComments       = "userComments";
        public const string Status             = "status";
        public const string Accessed           = "accessed";
        public const string LockDate           = "lockDate";
        public const string LockOwner          = "lockOwner";
        public const string CurrentState       = "currentState";
        public const string CurrentStateName   = "currentStateName";
        public const string VersionComments    = "versionComments";
        public const string ExpirationDate     = "expirationDate";
        public const string EffectiveDate      = "effectiveDate";
        public const string ParentFolderName   = "parentFolderName";
        public const string CreatorName        = "r_creator_name";
        public const string Modifier           = "r_modifier";
        /// <summary>
        /// This value is entirely lowercase ("documenthistory"), unlike the camelCase keys around
        /// it.
        /// </summary>
        public const string DocumentHistory      = "documenthistory";
        public const string OriginalObjectType = "originalObjectType";
        public const string WebUrl = "weburl";

        /// <summary>
        /// These three keys describe a rendition's parent object by its id, name and format.
        /// </summary>
        public const string RenditionParentObjectIdProperty = "renditionParentObjectIdProperty";
        public const string RenditionParentObjectNameProperty = "renditionParentObjectNameProperty";
        public const string RenditionParentObjectFormatProperty = "renditionParentObjectFormatProperty";

        public const string IsCheckOut = "isCheckedOut";

        /// <summary>
        /// This is a string attribute name, unrelated to the numeric Models.ObjectType enum that
        /// shares its name.
        /// </summary>
        public const string ObjectType = "r_object_type";

        // SysObject Attribute properties Constants
        public const string FolderId= "i_folder_id";
        public const string CreationDate= "r_creation_date";
        public const string ModifyDate= "r_modify_date";

        // User Type attributes Constants
        public const string UserName= "user_name";
        public const string UserLoginName= "user_login_name";
        public const string UserAddress= "user_address";

        // Group Type attributes Constants
        public const string GroupName= "group_name";
        public const string GroupDisplayName = "group_display_name";

        public const string Description = "description";

        public const string AclName = "acl_name";

        public const string ObjectName = "object_name";

        /// <summary>
        /// These three attributes are read together, one value per accessor. The permit levels 1–7
        /// line up with DocumentumPermission, and the extended permissions with the bits of
        /// XPermsBitField.
        /// </summary>
        public const string AccessorName = "r_accessor_name";
        public const string AccessorPermit = "r_accessor_permit";
        public const string AccessorXpermit = "r_accessor_xpermit";
        public const string OwnerName = "owner_name";
    }
   #endregion
}
