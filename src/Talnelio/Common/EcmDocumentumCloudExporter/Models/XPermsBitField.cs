/*
 * Extended permissions as combinable bits: ChangeState | DeleteObject = 589824, and 0 means no bit
 * is set.
 */
namespace Talnelio.Common.EcmDocumentumCloudExporter.Models
{
    using System;

    [Flags]
    public enum XPermsBitField
    {
        NotDefined =0,
        ExecuteProcedure = 1,
        ChangeLocation = 2,
        ChangeState = 65536,
        ChangePermission = 131072,
        ChangeOwnership = 262144,
        DeleteObject = 524288,
        ChangeFolderLinks = 1048576
    }
}
