/*
 * Maps Documentum object type names to fixed numeric codes. The members are neither sequential nor
 * in alphabetical order by value, so only the explicit numbers matter. Converting an integer picks
 * the member by value: (ObjectType)9 is DM_DOCUMENT.
 */
namespace Talnelio.Common.EcmDocumentumCloudExporter.Models
{

    /// <summary>
    /// Enumeration containing the list of object supported by Documentum
    /// </summary>
    public enum ObjectType
    {
        /// <summary>
        /// The values span 1 (DM_SESSION) to 77 (DM_WORKFLOW) with gaps such as 4, 7 and 15.
        /// Casting a gap value gives an unnamed enum value whose ToString is just the number, and
        /// Enum.IsDefined returns false for it.
        /// </summary>
        DM_ACL               = 69,
        DM_ACTIVITY          = 76,
        DM_ASSEMBLY          = 13,
        DM_BLOBSTORE         = 64,
        DM_CABINET           = 12,
        DM_CHANGE_RECORD     = 51,
        DM_CONTAINMENT       = 5,
        DM_CONTENT           = 6,
        DM_DIST_COMP_RECORD  = 54,
        DM_DISTRIBUTEDSTORE  = 44,
        DM_DOCBASE_CONFIG    = 60,
        DM_DOCBASEID_MAP     = 68,
        DM_DOCBROKER         = 63,
        DM_DOCUMENT          = 9,
        DM_DUMP_OBJECT_RECORD= 48,
        DM_DUMP_RECORD       = 47,
        DM_EVENT             = 29,
        DM_FILESTORE         = 40,
        DM_FOLDER            = 11,
        DM_FORMAT            = 39,
        DM_FULLTEXT_INDEX    = 59,
        DM_GROUP             = 18,
        DM_INDEX             = 31,
        DM_LINKEDSTORE       = 42,
        DM_LINKRECORD        = 43,
        DM_LOAD_OBJECT_RECORD= 50,
        DM_LOAD_RECORD       = 49,
        DM_LOCATION          = 58,
        DM_METHOD            = 16,
        DM_NETSTORE          = 41,
        DM_NOTE              = 65,
        DM_OBJECT            = 2,
        DM_OUTPUTDEVICE      = 23,
        DM_PARTITION         = 28,
        DM_POLICY            = 70,
        DM_PROCESS           = 75,
        DM_QUERY             = 10,
        DM_QUEUE_ITEM        = 27,
        DM_REGISTERED        = 25,
        DM_REGISTRY          = 38,
        DM_RELATION          = 55,
        DM_RELATIONTYPE      = 56,
        DM_REMOTESTORE       = 66,
        DM_REPLICA_RECORD    = 45,
        DM_ROUTER            = 24,
        DM_SEQUENCE          = 32,
        DM_SERVER_CONFIG     = 61,
        DM_SESSION           = 1,
        DM_STORE             = 14,
        DM_SYSOBJECT         = 8,
        DM_TYPE              = 3,
        DM_TYPE_INFO         = 46,
        DM_USER              = 17,
        DM_WORKFLOW          = 77,
        DM_WORKITEM          = 74,
        DMI_PACKAGE          = 73
    }
}
