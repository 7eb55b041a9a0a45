// Stand-in for the host SDK's export model (Talnelio.Common.EcmExporter): items, folders,
// documents, properties, property sets and the analysis report.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talnelio.Common.EcmExporter
{
    public enum PropertyType
    {
        Text,
        MultiLineText,
        Number,
        Date,
        YesNo,
        People,
        FileSize,
        UrlList,
        Json,
        Choice,
        RepeatingChoice,
        MultiSelectList
    }

    public class Property
    {
        public Property(string id, string title, PropertyType propertyType)
            : this(id, title, propertyType, false)
        {
        }

        public Property(string id, string title, PropertyType propertyType, bool readOnly)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Title = title;
            PropertyType = propertyType;
        }

        public Property(string id, string title, PropertyType propertyType, object[] choices)
            : this(id, title, propertyType, false)
        {
            if (choices != null)
                Choices.AddRange(choices);
        }

        public string Id { get; }

        public string Title { get; }

        public PropertyType PropertyType { get; }

        public List<object> Choices { get; } = new List<object>();
    }

    public class PropertySet
    {
        private readonly List<Property> _properties = new List<Property>();

        public PropertySet(string id, string title, bool forFolder)
        {
            Id = id;
            Title = title;
        }

        public string Id { get; }

        public string Title { get; }

        public IReadOnlyList<Property> Properties
        {
            get
            {
                lock (_properties)
                {
                    return _properties.ToArray();
                }
            }
        }

        /// <summary>
        /// A property whose Id the set already holds is ignored.
        /// </summary>
        public void AddProperty(Property property)
        {
            if (property == null)
                throw new ArgumentNullException(nameof(property));
            lock (_properties)
            {
                if (!_properties.Any(x => x.Id == property.Id))
                    _properties.Add(property);
            }
        }
    }

    public class PropertyValuePair
    {
        public PropertyValuePair(Property property, object value)
        {
            Property = property;
            Value = value;
        }

        public Property Property { get; }

        public object Value { get; }
    }

    public class EcmView
    {
    }

    /// <summary>
    /// Something the host exports: it keeps one value per property Id (the last one given).
    /// </summary>
    public class Item
    {
        private readonly Dictionary<string, PropertyValuePair> _values =
            new Dictionary<string, PropertyValuePair>(StringComparer.OrdinalIgnoreCase);

        public Item(Folder parent, string name, string id, PropertySet propertySet)
        {
            Parent = parent;
            Name = name;
            Id = id;
            PropertySet = propertySet;
        }

        public string Id { get; }

        public string Name { get; }

        public Folder Parent { get; }

        public PropertySet PropertySet { get; }

        public AccessControlList ACL { get; set; }

        public bool InheritSecurity { get; set; }

        public string Href { get; set; }

        public void AddPropertyValue(Property property, object value)
        {
            if (property == null)
                throw new ArgumentNullException(nameof(property));
            if (value == null)
                _values.Remove(property.Id);
            else
                _values[property.Id] = new PropertyValuePair(property, value);
        }

        public object GetPropertyValue(string id)
        {
            return id != null && _values.TryGetValue(id, out var pair) ? pair.Value : null;
        }
    }

    public class Folder : Item
    {
        public Folder(Folder parent, string name, string id, PropertySet set)
            : base(parent, name, id, set)
        {
        }

        /// <summary>
        /// Filled by the host with the subfolders it already holds.
        /// </summary>
        public List<Folder> ChildFolders { get; } = new List<Folder>();

        public bool HasChildFolders => ChildFolders.Count > 0;
    }

    public class Document : Item
    {
        public Document(Folder parent, string name, string id, PropertySet set, string path, string version, string comment)
            : base(parent, name, id, set)
        {
            PhysicalPath = path;
            Version = version;
        }

        /// <summary>
        /// Where the content was written by the last download.
        /// </summary>
        public string PhysicalPath { get; set; }

        public string Version { get; }
    }

    public class AnalysisReport
    {
        public long ItemCountWithoutVersion { get; set; }

        public long SizeWithOutVersion { get; set; }

        public long ItemCountWithVersion { get; set; }

        public long SizeWithVersion { get; set; }

        public long FolderCount { get; set; }
    }
}
