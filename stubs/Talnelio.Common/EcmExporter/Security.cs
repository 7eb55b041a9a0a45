// Stand-in for the host SDK's security model (Talnelio.Common.EcmExporter): permissions, roles,
// access control lists, users and groups.
using System.Collections.Generic;
using System.Linq;

namespace Talnelio.Common.EcmExporter
{
    public class Permission
    {
        public Permission(string id, string title, string description, ulong mask)
        {
            Id = id;
            Title = title;
            Description = description;
            Mask = mask;
        }

        public string Id { get; }

        public string Title { get; }

        public string Description { get; }

        public ulong Mask { get; }
    }

    public class Role
    {
        public Role(string id, string title, string description, Permission[] permissions)
        {
            Id = id;
            Title = title;
            Description = description;
            Permissions = permissions ?? new Permission[0];
        }

        public string Id { get; }

        public string Title { get; }

        public string Description { get; }

        public Permission[] Permissions { get; }
    }

    public class AccessControlEntry
    {
        public AccessControlEntry(ulong mask, SecurityEntity entity)
        {
            Mask = mask;
            Entity = entity;
        }

        public ulong Mask { get; }

        public SecurityEntity Entity { get; }
    }

    public class AccessControlList
    {
        public AccessControlList()
        {
        }

        public AccessControlList(AccessControlEntry[] entries)
        {
            if (entries != null)
                Entries.AddRange(entries);
        }

        public List<AccessControlEntry> Entries { get; } = new List<AccessControlEntry>();
    }

    public abstract class SecurityEntity
    {
        protected SecurityEntity(string id, string displayName, string description)
        {
            Id = id;
            DisplayName = displayName;
            Description = description;
        }

        public string Id { get; }

        public string DisplayName { get; }

        public string Description { get; }
    }

    public class User : SecurityEntity
    {
        public User(string id, string loginName, string fullName, string email)
            : base(id, fullName, email)
        {
            FullName = fullName;
        }

        public string FullName { get; }
    }

    public class Group : SecurityEntity
    {
        private readonly List<User> _users = new List<User>();
        private readonly List<Group> _groups = new List<Group>();

        public Group(string id, string displayName, string description)
            : base(id, displayName, description)
        {
        }

        public Group(string id, string displayName, string description, IEnumerable<User> users, IEnumerable<Group> groups)
            : this(id, displayName, description)
        {
            foreach (var user in users ?? Enumerable.Empty<User>())
                AddUser(user);
            foreach (var group in groups ?? Enumerable.Empty<Group>())
                AddGroup(group);
        }

        public IReadOnlyList<User> Users => _users;

        public IReadOnlyList<Group> Groups => _groups;

        /// <summary>
        /// A user already held is not added twice.
        /// </summary>
        public void AddUser(User user)
        {
            if (user != null && !_users.Contains(user))
                _users.Add(user);
        }

        public void AddGroup(Group group)
        {
            if (group != null && !_groups.Contains(group))
                _groups.Add(group);
        }
    }
}
