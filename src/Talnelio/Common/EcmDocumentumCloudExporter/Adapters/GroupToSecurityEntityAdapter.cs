/*
 * Wraps a Documentum group as an exporter group, reading its name, display name and description,
 * and storing the member user login names and member group names when constructed. Members are
 * linked later: ResolveUsers and ResolveGroups must be called with the already-built users and
 * groups, and only entries whose Id matches a stored name are added.
 */
using System.Collections.Generic;
using System.Linq;
using Emc.Documentum.Rest.DataModel;
using Emc.Documentum.Rest.Net;
using Talnelio.Common.EcmDocumentumCloudExporter.Extensions;
using Talnelio.Common.EcmExporter;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Adapters
{
    public class GroupToSecurityEntityAdapter : Talnelio.Common.EcmExporter.Group
    {
        private readonly string[] _users;
        private readonly string[] _groups;

        public GroupToSecurityEntityAdapter(Entry<Emc.Documentum.Rest.DataModel.Group> group)
            : base(group.Content.GetPropertyString("group_name"), group.Content.GetPropertyString("group_display_name"), group.Content.GetPropertyString("description"))
        {
            // Both member feeds are read in full here, so each adapter costs two list requests at
            // construction.
            var options = new FeedGetOptions();
            _users = group.Content.GetGroupUsers<Emc.Documentum.Rest.DataModel.User>(options).GetAllEntries().Select(x => x.Content.GetPropertyString("user_login_name")).ToArray();
            _groups = group.Content.GetGroupGroups<Emc.Documentum.Rest.DataModel.Group>(options).GetAllEntries().Select(x => x.Content.GetPropertyString("group_name")).ToArray();
        }

        public void ResolveUsers(IEnumerable<Talnelio.Common.EcmExporter.User> users)
        {
            foreach (var user in users.Where(x => _users.Contains(x.Id)))
                AddUser(user);
        }

        public void ResolveGroups(IEnumerable<Talnelio.Common.EcmExporter.Group> groups)
        {
            foreach (var group in groups.Where(x => _groups.Contains(x.Id)))
                AddGroup(group);
        }
    }
}
