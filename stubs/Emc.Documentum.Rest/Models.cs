// Stands in for the Documentum REST .NET client's persistent object model (PersistentObject, Folder, Cabinet, Document, User, Group).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Emc.Documentum.Rest.Http.Utility;
using Emc.Documentum.Rest.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Emc.Documentum.Rest.DataModel
{
    public class PersistentObject : Linkable, Executable
    {
        private string _href;
        private Dictionary<string, object> _properties;

        public PersistentObject()
            : this(null)
        {
        }

        public PersistentObject(Dictionary<string, object> properties)
        {
            Properties = properties;
        }

        internal RestController Client { get; private set; }

        /// <summary>The object's URL: the value set, else its "self" link.</summary>
        [JsonIgnore]
        public string Href
        {
            get => _href ?? LinkRelations.FindLinkAsString(Links, LinkRelations.SELF.Rel);
            set => _href = value;
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("definition")]
        public string Definition { get; set; }

        [JsonProperty("properties")]
        public Dictionary<string, object> Properties
        {
            get => _properties;
            set => _properties = value ?? new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        public void SetClient(RestController client)
        {
            Client = client;
        }

        public object GetPropertyValue(string name)
        {
            return Properties.TryGetValue(name, out var value) ? value : null;
        }

        /// <summary>The value as text; a repeating value is joined with ",". Null when missing.</summary>
        public string GetPropertyString(string name)
        {
            var value = GetPropertyValue(name);
            return value is JArray array ? string.Join(",", array.Select(ToText)) : ToText(value);
        }

        /// <summary>The value at index of a repeating attribute (a single value counts as index 0); null when missing or out of range.</summary>
        public string GetRepeatingString(string name, int index = 0)
        {
            var value = GetPropertyValue(name);
            if (value is JArray array)
                return index >= 0 && index < array.Count ? ToText(array[index]) : null;
            return index == 0 ? ToText(value) : null;
        }

        public void SetPropertyValue(string name, object value)
        {
            Properties[name] = value;
        }

        public T Fetch<T>()
        {
            var href = Href ?? throw new InvalidOperationException($"Object '{Name}' has no '{LinkRelations.SELF.Rel}' link.");
            return RestController.Require(Client).Get<T>(href);
        }

        public Feed<T> GetContents<T>(FeedGetOptions options)
        {
            return Follow<T>(LinkRelations.CONTENTS, options);
        }

        protected Feed<T> Follow<T>(LinkRelation relation, FeedGetOptions options)
        {
            return RestController.Require(Client).Follow<Feed<T>>(Links, relation, options);
        }

        private static string ToText(object value)
        {
            if (value is JValue token)
                value = token.Value;
            return value == null ? null : value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public class Folder : PersistentObject
    {
        public Feed<T> GetFolders<T>(FeedGetOptions options)
        {
            return Follow<T>(LinkRelations.FOLDERS, options);
        }

        public Feed<T> GetDocuments<T>(FeedGetOptions options)
        {
            return Follow<T>(LinkRelations.DOCUMENTS, options);
        }
    }

    public class Cabinet : Folder
    {
    }

    public class Document : PersistentObject
    {
        public Feed<T> GetAllVersions<T>(FeedGetOptions options)
        {
            return Follow<T>(LinkRelations.VERSIONS, options);
        }
    }

    public class User : PersistentObject
    {
    }

    public class Group : PersistentObject
    {
        public Feed<T> GetGroupUsers<T>(FeedGetOptions options)
        {
            return Follow<T>(LinkRelations.USERS, options);
        }

        public Feed<T> GetGroupGroups<T>(FeedGetOptions options)
        {
            return Follow<T>(LinkRelations.GROUPS, options);
        }
    }
}
