using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Emc.Documentum.Rest.DataModel;
using Emc.Documentum.Rest.Net;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.EcmDocumentumCloudExporter.Adapters;
using Talnelio.Common.EcmDocumentumCloudExporter.Models;
using Document = Emc.Documentum.Rest.DataModel.Document;
using Group = Talnelio.Common.EcmExporter.Group;
using User = Talnelio.Common.EcmExporter.User;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Extensions
{
   public static class RepositoryExtensions
   {
      private const string LogName = nameof(RepositoryExtensions);

      /// <summary>
      /// These maps are process-wide and filled once. Initialize must run before any lookup, and
      /// later calls do nothing.
      /// </summary>
      private static IDictionary<string, SecurityEntity> _entities;
      private static IDictionary<string, AccessControlList> _acls;
      private static IDictionary<string, string> _nameMap;

      public static void Initialize(this Repository repository)
      {
         LoadEntityMap(repository);
         LoadAclMap(repository);
      }

      private static void LoadEntityMap(Repository repository)
      {
         if (_entities != null)
            return;

         var options = new FeedGetOptions();
         var users = repository.GetUsers<Emc.Documentum.Rest.DataModel.User>(options)
                           .GetAllEntries()
                           .Select(x => new UserToSecurityEntityAdapter(x))
                           .ToArray();

         var groups = repository.GetGroups<Emc.Documentum.Rest.DataModel.Group>(options)
                           .GetAllEntries()
                           .Select(x => new GroupToSecurityEntityAdapter(x))
                           .ToArray();

         _entities = new ConcurrentDictionary<string, SecurityEntity>(StringComparer.OrdinalIgnoreCase);
         _nameMap = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

         foreach (var user in users)
         {
            // Add throws on a duplicate key, so a user and a group with the same id, compared
            // without case, fail the load. A name shared by several entities keeps its first
            // one, users before groups.
            _entities.Add(user.Id, user);
            if (!user.Id.Equals(user.FullName, StringComparison.OrdinalIgnoreCase) && !_nameMap.ContainsKey(user.FullName))
               _nameMap.Add(user.FullName, user.Id);
         }

         foreach (var group in groups)
         {
            _entities.Add(group.Id, group);
            if (!group.Id.Equals(group.DisplayName, StringComparison.OrdinalIgnoreCase) && !_nameMap.ContainsKey(group.DisplayName))
               _nameMap.Add(group.DisplayName, group.Id);
         }

         // Built-in accessors that are not returned as real users or groups are added by hand.
         // dm_world contains every loaded user.
         var owner = new User("dm_owner", "Owner", "Owner", "owner");
         _entities.Add(owner.Id, owner);

         var dmWorld = new Group("dm_world", "dm_world", "Default group containing all users", users, null);
         _entities.Add(dmWorld.Id, dmWorld);

         var dmGroup = new Group("dm_group", "dm_group", "dm_audit_user");
         _entities.Add(dmGroup.Id, dmGroup);

         var auditUser = new Group("dm_audit_user", "dm_audit_user", "dm_audit_user");
         _entities.Add(auditUser.Id, auditUser);

         // Resolve each group's sub group and sub user
         foreach (var group in groups)
         {
            group.ResolveUsers(users);
            group.ResolveGroups(groups);
         }
      }

      private static void LoadAclMap(Repository repository)
      {
         if (_acls != null)
            return;

         // Only use following props to generate Acl:
         // r_is_internal  - To indicate if the acl created as a result of the creation of a SysObject 
         //                           (all non-internal ACLs should be exported).
         //
         // acl_class      - To indicate the type of the ACL .Value could be any of the below ones:
         //                                   NONE - No rights (invisible) to default/business accl.
         //                                   CABINET_ONLY_ACCESS - Read only access to Cabinets
         //                                   CABINET_ONLY_MANAGEMENT - Control over Cabinets and browse rights on all other objects
         //                                   CABINET_SYSTEM_MANAGEMENT - Supervising rights to Cabinet and browse rights on all other objects
         //                                   CABINET_SYSTEM_ACCESS - Control over Cabinets and browse rights (super user only)
         //                                   SYSTEM_MANAGEMENT - Do not have cabinet rights, but have full ownership (super user only)
         //                                   SYSTEM_ACCESS - Do not have cabinet rights, but have full ownership (super user only)
         //                                   BUSINESS_MANAGEMENT - Default/Business acl that uses BUSINESS_PERM rights mask
         //                                   BUSINESS_ACCESS - Default/business acl that uses ACCESS_PERM rights mask
         //
         // owner_name     - Acl Owner Name.Includes User name/ Group Name
         //
         // object_name    - Acl Name.
         //
         // r_accessor_name - Accessor name (user or group).
         //
         // r_accessor_permit - Basic Permission -BrowsePermit, ReadPermit, etc.
         //
         // r_accessor_xpermit    - Extended Permissions
         //
         _acls = repository
              .ExecuteDQL<PersistentObject>("SELECT r_is_internal, acl_class, object_name, owner_name, r_accessor_name, r_accessor_permit, r_accessor_xpermit FROM dm_acl", new FeedGetOptions())
              .GetAllEntries()
              .GroupBy(x => x.Content.GetPropertyString("owner_name") + ":" + x.Content.GetPropertyString("object_name"))
              .ToDictionary
              (
                 x => x.Key,
                 x => new AccessControlList(GetAclEntries(x).ToArray())
              );
      }

      /// <summary>
      /// Get all children of a virtual document.
      /// </summary>
      /// <param name="repository">A Repository object instance.</param>
      /// <param name="objectId">It is the object id of the virtual document.</param>
      public static IEnumerable<Entry<Document>> GetVirtualDocument(this Repository repository, string objectId)
      {
         // Only non-virtual children are returned. Nested virtual documents are left out here.
         return repository
             .ExecuteDQL<Document>("select distinct d.r_object_id, d.r_modify_date, d.object_name, d.r_lock_owner, d.r_content_size, d.r_creation_date, d.r_creator_name, d.r_modifier" +
             ", d.a_content_type, d.r_version_label,d.i_chronicle_id,d.r_object_type,d.subject,d.resolution_label,d.title,d.owner_name,d.owner_permit,d.group_name,d.group_permit" +
             ",d.world_permit,d.log_entry, d.acl_domain,d.acl_name,d.language_code from dm_document d where r_is_virtual_doc <> 1 " +
             "and i_chronicle_id IN (SELECT component_id FROM dmr_containment WHERE parent_id = '" + EscapeDqlLiteral(objectId) + "')", new FeedGetOptions())
             .GetAllEntries();
      }

      public static string HasRendition(string objectId)
      {
         var feed = DocumentumCloudExporter._repository.ExecuteDQL<Document>("select rendition from dmr_content where any parent_id = '" + EscapeDqlLiteral(objectId) + "' and rendition != 0",
             new FeedGetOptions());

         if (feed.Entries.Count > 0)
         {
            // The rendition value is read from the entry title.
            return feed.Entries[0].Title;
         }

         return "0";
      }

      private static string EscapeDqlLiteral(string value)
      {
         // Single quotes are doubled so the id stays inside the DQL string literal.
         return value?.Replace("'", "''");
      }

      private static IEnumerable<AccessControlEntry> GetAclEntries(IEnumerable<Entry<PersistentObject>> objects)
      {
         foreach (var o in objects)
         {
            if (o == null)
               continue;

            var ownerName = o.Content.GetPropertyString("owner_name");
            // Only index 0 of each repeating accessor attribute is read, so each row yields at
            // most one entry.
            var accessorName = o.Content.GetRepeatingString("r_accessor_name", 0);
            var permit = o.Content.GetRepeatingString("r_accessor_permit", 0);
            var extendedPermit = o.Content.GetRepeatingString("r_accessor_xpermit", 0);

            // dm_owner is replaced by the ACL's owner so it resolves to a real entity.
            if (accessorName.Equals("dm_owner"))
               accessorName = ownerName;

            var basicPermissions = ReadBasicPermission((DocumentumPermission)int.Parse(permit));
            var extendedPermissions = ReadExtendedPermission((XPermsBitField)int.Parse(extendedPermit));
            var permissions = basicPermissions.Concat(extendedPermissions);

            // The masks of all granted permissions are OR-ed together. Aggregate would throw if
            // both lists came back empty.
            var mask = permissions.Select(x => x.Mask).Aggregate((ulong x1, ulong x2) => x1 | x2);

            // Rows whose owner is not a known entity are dropped. The accessor may still resolve
            // to null.
            if (_entities.ContainsKey(ownerName))
               yield return new AccessControlEntry(mask, GetSecurityEntity(accessorName));
         }
      }

      private static IEnumerable<Permission> ReadExtendedPermission(XPermsBitField permit)
      {
         // The first two checks are negated, so a set bit means that permission is withheld; the
         // others grant.
         if (!permit.HasFlag(XPermsBitField.ExecuteProcedure))
            yield return DocumentumPermissions.PermissionExecuteProcedure;
         if (!permit.HasFlag(XPermsBitField.ChangeLocation))
            yield return DocumentumPermissions.PermissionChangeLocation;
         if (permit.HasFlag(XPermsBitField.ChangeState))
            yield return DocumentumPermissions.PermissionChangeState;
         if (permit.HasFlag(XPermsBitField.ChangePermission))
            yield return DocumentumPermissions.PermissionChangePermission;
         if (permit.HasFlag(XPermsBitField.ChangeOwnership))
            yield return DocumentumPermissions.PermissionChangeOwnership;
         if (permit.HasFlag(XPermsBitField.DeleteObject))
            yield return DocumentumPermissions.PermissionDeleteObject;
         if (permit.HasFlag(XPermsBitField.ChangeFolderLinks))
            yield return DocumentumPermissions.PermissionChangeFolderLinks;
      }

      private static IEnumerable<Permission> ReadBasicPermission(DocumentumPermission permit)
      {
         // Basic permits are cumulative: each level grants itself and everything below it. Values
         // above Delete give nothing.
         if (permit > DocumentumPermission.Delete)
            yield break;
         if (permit > DocumentumPermission.Write)
            yield return DocumentumPermissions.PermissionDelete;
         if (permit > DocumentumPermission.Version)
            yield return DocumentumPermissions.PermissionWrite;
         if (permit > DocumentumPermission.Relate)
            yield return DocumentumPermissions.PermissionVersion;
         if (permit > DocumentumPermission.Read)
            yield return DocumentumPermissions.PermissionRelate;
         if (permit > DocumentumPermission.Browse)
            yield return DocumentumPermissions.PermissionRead;
         if (permit > DocumentumPermission.None)
            yield return DocumentumPermissions.PermissionBrowse;
         if (permit > DocumentumPermission.NotDefined)
            yield return DocumentumPermissions.PermissionNone;
      }

      public static SecurityEntity GetSecurityEntity(string id)
      {
         // A name that is not an id is first mapped through the name map. Unknown names are logged
         // and return null.
         if (!_entities.ContainsKey(id) && _nameMap.ContainsKey(id) )
         {
            id = _nameMap[id];
         }

         if (!_entities.TryGetValue(id, out SecurityEntity result))
         {
            Log.DebugWrite(LogName, "Failed to get detail of " + id);
         }
         return result;
      }

      public static AccessControlList GetAccessControlList(string ownerName, string aclName)
      {
         var key = ownerName + ":" + aclName;
         // An unknown key gives a new empty ACL instead of null.
         if (!_acls.TryGetValue(key, out AccessControlList result))
         {
            Log.DebugWrite(LogName, "Failed to get acl of " + key);
            return new AccessControlList();
         }
         return result;
      }
   }
}
