/*
 * Defines static catalogs of permissions, roles and properties for the Documentum cloud export,
 * filled by explicit Initialize calls rather than by constructors. DocumentumPermissions gives
 * each permission its own power-of-two value, with none as 0, and DocumentumRoles builds its roles
 * from those permission objects. InitializePermissions must therefore run before InitializeRoles,
 * or the roles hold null entries. DocumentumCloudPropertySets keeps case-insensitive maps of known
 * properties and of property sets by id. UpdatePropertyAndPropertySet copies a PersistentObject's
 * properties onto an Item and extends the item's property set the first time that set id is seen.
 */
using System;
using System.Linq;
using Emc.Documentum.Rest.DataModel;
using Talnelio.Common.EcmExporter;
using System.Collections.Generic;

namespace Talnelio.Common.EcmDocumentumCloudExporter.Models
{
	/*
	 
	SingleRole: None
	----------------
	 
	  Browse      : False
	  Read        : False
	  Relate      : False
	  Version     : False
	  Write       : False
	  Delete      : False
	  Execute     : False
	  ChangeLoc   : False
	  ChangePerm  : False
	  ChangeOwner : False
	  ChangeState : False
	  DeleteObject: False
	  ChangeFolderLinks: False

	SingleRole: Read
	----------------
	 
	  Browse      : True
	  Read        : True
	  Relate      : False
	  Version     : False
	  Write       : False
	  Delete      : False
	  Execute     : False
	  ChangeLoc   : False
	  ChangePerm  : False
	  ChangeOwner : False
	  ChangeState : False
	  DeleteObject: False
	  ChangeFolderLinks: False

	SingleRole: ReadEx
	------------------
	 
	  Browse      : True
	  Read        : True
	  Relate      : False
	  Version     : False
	  Write       : False
	  Delete      : False
	  Execute     : True
	  ChangeLoc   : True
	  ChangePerm  : True
	  ChangeOwner : True
	  ChangeState : True
	  DeleteObject: True
	  ChangeFolderLinks: True

	SingleRole: Write
	-----------------
	 
	  Browse      : True
	  Read        : True
	  Relate      : True
	  Version     : True
	  Write       : True
	  Delete      : False
	  Execute     : False
	  ChangeLoc   : False
	  ChangePerm  : False
	  ChangeOwner : False
	  ChangeState : False
	  DeleteObject: False
	  ChangeFolderLinks: False

	SingleRole: WriteEx
	-------------------
	 
	  Browse      : True
	  Read        : True
	  Relate      : True
	  Version     : True
	  Write       : True
	  Delete      : False
	  Execute     : True
	  ChangeLoc   : True
	  ChangePerm  : True
	  ChangeOwner : True
	  ChangeState : True
	  DeleteObject: True
	  ChangeFolderLinks: True

	SingleRole: Delete
	------------------
	 
	  Browse      : True
	  Read        : True
	  Relate      : True
	  Version     : True
	  Write       : True
	  Delete      : True
	  Execute     : False
	  ChangeLoc   : False
	  ChangePerm  : False
	  ChangeOwner : False
	  ChangeState : False
	  DeleteObject: False
	  ChangeFolderLinks: False

	SingleRole: Administrator
	-------------------------
	 
	  Browse      : True
	  Read        : True
	  Relate      : True
	  Version     : True
	  Write       : True
	  Delete      : True
	  Execute     : True
	  ChangeLoc   : True
	  ChangePerm  : True
	  ChangeOwner : True
	  ChangeState : True
	  DeleteObject: True
	  ChangeFolderLinks: True	
	 */

	internal static class DocumentumPermissions
	{
		/// <summary>
		/// All permission fields stay null until InitializePermissions assigns them; field order
		/// here differs from value order.
		/// </summary>
		internal static Permission PermissionNone;
		internal static Permission PermissionBrowse;
		internal static Permission PermissionRead;
		internal static Permission PermissionRelate;
		internal static Permission PermissionVersion;
		internal static Permission PermissionWrite;
		internal static Permission PermissionDelete;
		internal static Permission PermissionExecuteProcedure;
		internal static Permission PermissionChangeLocation;
		internal static Permission PermissionChangeState;
		internal static Permission PermissionChangePermission;
		internal static Permission PermissionChangeOwnership;
		internal static Permission PermissionDeleteObject;
		internal static Permission PermissionChangeFolderLinks;
		/// <summary>
		/// Lists all fourteen permissions in ascending value order, from None (0) up to
		/// ChangeFolderLinks (4096).
		/// </summary>
		internal static Permission[] Permissions;

		internal static void InitializePermissions()
		{
			// Each non-zero value is a distinct single bit, so any group of these permissions sums
			// to a unique number. For example, Browse + Read + Write = 1 + 2 + 16 = 19.
			PermissionNone = new Permission("none", "None", "No permissions", 0);
			PermissionBrowse = new Permission("browse", "Browse", "Browse", 1);
			PermissionRead = new Permission("read", "Read", "Read", 2);
			PermissionRelate = new Permission("relate", "Relate", "Relate", 4);
			PermissionVersion = new Permission("version", "Version", "Version", 8);
			PermissionWrite = new Permission("write", "Write", "Write", 16);
			PermissionDelete = new Permission("delete", "Delete", "Delete", 32);
			PermissionChangePermission = new Permission("changePermission", "Change Permission", "Change Permission", 64);
			PermissionChangeOwnership = new Permission("changeOwnership", "Change Ownership", "Change Ownership", 128);
			PermissionChangeLocation = new Permission("changeLocation", "Change Location", "Change Location", 256);
			PermissionExecuteProcedure = new Permission("executeProcedure", "Execute Procedure", "Execute Procedure", 512);
			PermissionChangeState = new Permission("changeState", "Change State", "Change State", 1024);
			PermissionDeleteObject = new Permission("deleteObject", "Delete Object", "Delete Object", 2048);
			PermissionChangeFolderLinks = new Permission("changeFolderLinks", "Change Folder Links", "Change Folder Links", 4096);

			Permissions = new[]
						  {
							  PermissionNone, PermissionBrowse, PermissionRead, PermissionRelate, PermissionVersion, PermissionWrite,
							  PermissionDelete, PermissionChangePermission, PermissionChangeOwnership,
							  PermissionChangeLocation, PermissionExecuteProcedure, PermissionChangeState,
							  PermissionDeleteObject, PermissionChangeFolderLinks
						  };
		}
	}
	/// <summary>
	/// Role fields stay null until InitializeRoles runs, and that method reads the
	/// DocumentumPermissions fields, so it depends on InitializePermissions having run first.
	/// </summary>
	internal static class DocumentumRoles
	{
		internal static Role NoneRole;
		internal static Role ReadRole;
		internal static Role ReadExRole;
		internal static Role WriteRole;
		internal static Role WriteExRole;
		internal static Role DeleteRole;
		internal static Role AdministratorRole;
		internal static Role[] AllRoles;

		internal static void InitializeRoles()
		{
			// Every role, including NoneRole, lists PermissionNone as its first entry.
			NoneRole = new Role("none", "None", "None", new[] { DocumentumPermissions.PermissionNone });
			// Read covers Browse and Read only, so its bits sum to 1 + 2 = 3.
			ReadRole = new Role("read", "Read", "Read", new[] { DocumentumPermissions.PermissionNone, DocumentumPermissions.PermissionBrowse, DocumentumPermissions.PermissionRead });
			// ReadEx is Read plus the seven extended permissions, but without Relate, Version,
			// Write or Delete. Its bits sum to 3 + 64 + 128 + 256 + 512 + 1024 + 2048 + 4096 =
			// 8131.
			ReadExRole = new Role("readex", "Read Extended", "Read Extended", new[] { DocumentumPermissions.PermissionNone, DocumentumPermissions.PermissionBrowse, DocumentumPermissions.PermissionRead, DocumentumPermissions.PermissionChangeState, DocumentumPermissions.PermissionChangePermission, DocumentumPermissions.PermissionChangeOwnership, DocumentumPermissions.PermissionChangeLocation, DocumentumPermissions.PermissionExecuteProcedure, DocumentumPermissions.PermissionDeleteObject, DocumentumPermissions.PermissionChangeFolderLinks });
			// Write adds Relate, Version and Write to Read, giving 1 + 2 + 4 + 8 + 16 = 31.
			WriteRole = new Role("write", "Write", "Write", new[] { DocumentumPermissions.PermissionNone, DocumentumPermissions.PermissionBrowse, DocumentumPermissions.PermissionRead, DocumentumPermissions.PermissionRelate, DocumentumPermissions.PermissionVersion, DocumentumPermissions.PermissionWrite });
			// WriteEx is Write plus the seven extended permissions (31 + 8128 = 8159), but it
			// still lacks Delete (32).
			WriteExRole = new Role("writeex", "Write Extended", "Write Extended", new[] { DocumentumPermissions.PermissionNone, DocumentumPermissions.PermissionBrowse, DocumentumPermissions.PermissionRead, DocumentumPermissions.PermissionRelate, DocumentumPermissions.PermissionVersion, DocumentumPermissions.PermissionWrite, DocumentumPermissions.PermissionExecuteProcedure, DocumentumPermissions.PermissionChangeLocation, DocumentumPermissions.PermissionChangeState, DocumentumPermissions.PermissionChangePermission, DocumentumPermissions.PermissionChangeOwnership, DocumentumPermissions.PermissionDeleteObject, DocumentumPermissions.PermissionChangeFolderLinks });
			// Delete is Write plus Delete only, 31 + 32 = 63, so it does not include WriteEx's
			// extended permissions.
			DeleteRole = new Role("delete", "Delete", "Delete", new[] { DocumentumPermissions.PermissionNone, DocumentumPermissions.PermissionBrowse, DocumentumPermissions.PermissionRead, DocumentumPermissions.PermissionRelate, DocumentumPermissions.PermissionVersion, DocumentumPermissions.PermissionWrite, DocumentumPermissions.PermissionDelete });
			// Administrator holds every bit: 8191.
			AdministratorRole = new Role("administrator", "Administrator", "Administrator", new[] { DocumentumPermissions.PermissionNone, DocumentumPermissions.PermissionBrowse, DocumentumPermissions.PermissionRead, DocumentumPermissions.PermissionRelate, DocumentumPermissions.PermissionVersion, DocumentumPermissions.PermissionWrite, DocumentumPermissions.PermissionDelete, DocumentumPermissions.PermissionExecuteProcedure, DocumentumPermissions.PermissionChangeLocation, DocumentumPermissions.PermissionChangeState, DocumentumPermissions.PermissionChangePermission, DocumentumPermissions.PermissionChangeOwnership, DocumentumPermissions.PermissionDeleteObject, DocumentumPermissions.PermissionChangeFolderLinks });

			// Seven roles in declaration order. Because WriteEx lacks Delete and Delete lacks the
			// extended bits, this order is not a strict ranking by permission.
			AllRoles = new[] { NoneRole, ReadRole, ReadExRole, WriteRole, WriteExRole, DeleteRole, AdministratorRole };
		}
	}

	public static class DocumentumCloudPropertySets
	{
		#region INTERNAL PROPERTIES

		/// <summary>
		/// These fields stay null until InitializePropertySets runs InitializeProperties; each is
		/// also registered in PropertyMap under its Id.
		/// </summary>
		internal static Property TitleProperty;
		internal static Property IdProperty;
		internal static Property ChronicleIdProperty;
		internal static Property DocumentStatusProperty;
		internal static Property SubjectProperty;
		internal static Property CreatedProperty;
		internal static Property CreatedByProperty;
		internal static Property ModifiedProperty;
		internal static Property ModifiedByProperty;
		internal static Property AuthorsProperty;
		internal static Property FileSizeProperty;
		internal static Property KeywordsProperty;
		internal static Property OwnerProperty;
		internal static Property IsHiddenProperty;
		internal static Property IsVirtualDocumentProperty;
		internal static Property FormatProperty;
		internal static Property ObjectTypeProperty;
		internal static Property OriginalObjectTypeProperty;
		internal static Property FolderPath;
		internal static Property UserCommentsProperty;
		internal static Property StatusProperty;
		internal static Property AccessedProperty;
		internal static Property LockDateProperty;
		internal static Property LockOwnerProperty;
		internal static Property CurrentStateProperty;
		internal static Property CurrentStateNameProperty;
		internal static Property VersionCommentsProperty;
		internal static Property ExpirationDateProperty;
		internal static Property EffectiveDateProperty;
		internal static Property ParentFolderName;
		internal static Property CreatorNameProperty;
		internal static Property ModifierNameProperty;
		internal static Property DocumentHistory;
		internal static Property WebUrlProperty;
		internal static Property RenditionParentObjectIdProperty;
		internal static Property RenditionParentObjectNameProperty;
		internal static Property RenditionParentObjectFormatProperty;
		internal static Property IsCheckedOut;
		#endregion

		#region PRIVATE PROPERTIES

		/// <summary>
		/// Keyed by Property.Id without regard to case, and filled only by InitializeProperties.
		/// GetOrCreateProperty never adds to it, so a key not registered here gets a fresh Property
		/// instance on every call.
		/// </summary>
		private static readonly IDictionary<string, Property> PropertyMap = new Dictionary<string, Property>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Matching ignores case, so "Test_Document" finds the set created for "test_document".
		/// </summary>
		internal static readonly IDictionary<string, PropertySet> PropertySetMap = new Dictionary<string, PropertySet>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Records the set ids whose property list has already been extended from content. Only the
		/// presence of a key is checked; the stored value is always true.
		/// </summary>
		private static readonly IDictionary<string, bool> PropertySetMapInitializedMap = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Keys skipped when copying content properties. Four of them feed Created, CreatedBy,
		/// Modified and ModifiedBy explicitly in UpdatePropertyAndPropertySet, and title and
		/// i_folder_id are skipped as well. IsNotExcluded compares with string.Equals, so case
		/// matters here: "Title" is not excluded.
		/// </summary>
		private static readonly IEnumerable<string> ExclusionList = new List<string>
																	{
																		"title",
																		"i_folder_id",
																		"r_creation_date",
																		"r_modify_date",
																		"r_modifier",
																		"r_creator_name"
																	};

		#endregion

		#region PRIVATE METHODS

		/// <summary>
		/// Registers 38 properties with Dictionary.Add. Their ids are distinct even ignoring case,
		/// but calling this a second time would throw on the first duplicate key.
		/// </summary>
		private static void InitializeProperties()
		{
			// common properties
			TitleProperty = new Property("title", "Title", PropertyType.Text);
			PropertyMap.Add(TitleProperty.Id, TitleProperty);

			// Registering the repository name r_object_id means an incoming attribute with that
			// key resolves to this shared instance, not to a new Text property.
			IdProperty = new Property("r_object_id", "Object Id", PropertyType.Text);
			PropertyMap.Add(IdProperty.Id, IdProperty);

			ChronicleIdProperty = new Property("chronicleId", "ChronicleId", PropertyType.Text);
			PropertyMap.Add(ChronicleIdProperty.Id, ChronicleIdProperty);

			DocumentStatusProperty = new Property("documentStatus", "Document Status", PropertyType.MultiSelectList);
			PropertyMap.Add(DocumentStatusProperty.Id, DocumentStatusProperty);

			SubjectProperty = new Property("subject", "Subject", PropertyType.Text);
			PropertyMap.Add(SubjectProperty.Id, SubjectProperty);

			CreatedProperty = new Property("created", "Created", PropertyType.Date);
			PropertyMap.Add(CreatedProperty.Id, CreatedProperty);

			CreatedByProperty = new Property("createdBy", "Created By", PropertyType.People);
			PropertyMap.Add(CreatedByProperty.Id, CreatedByProperty);

			ModifiedProperty = new Property("modified", "Modified", PropertyType.Date);
			PropertyMap.Add(ModifiedProperty.Id, ModifiedProperty);

			ModifiedByProperty = new Property("modifiedBy", "Modified By", PropertyType.People);
			PropertyMap.Add(ModifiedByProperty.Id, ModifiedByProperty);

			AuthorsProperty = new Property("authors", "Authors", PropertyType.Text);
			PropertyMap.Add(AuthorsProperty.Id, AuthorsProperty);

			FileSizeProperty = new Property("fileSize", "FileSize", PropertyType.FileSize);
			PropertyMap.Add(FileSizeProperty.Id, FileSizeProperty);

			KeywordsProperty = new Property("keywords", "Keywords", PropertyType.UrlList);
			PropertyMap.Add(KeywordsProperty.Id, KeywordsProperty);

			OwnerProperty = new Property("owner", "Owner", PropertyType.People);
			PropertyMap.Add(OwnerProperty.Id, OwnerProperty);

			IsHiddenProperty = new Property("isHidden", "IsHidden", PropertyType.YesNo);
			PropertyMap.Add(IsHiddenProperty.Id, IsHiddenProperty);

			IsVirtualDocumentProperty = new Property("isVirtualDoc", "IsVirtualDocument", PropertyType.YesNo);
			PropertyMap.Add(IsVirtualDocumentProperty.Id, IsVirtualDocumentProperty);

			FormatProperty = new Property("format", "Format", PropertyType.Text, true);
			PropertyMap.Add(FormatProperty.Id, FormatProperty);

			FolderPath = new Property("folderPath", "Folder Path", PropertyType.MultiLineText);
			PropertyMap.Add(FolderPath.Id, FolderPath);

			UserCommentsProperty = new Property("userComments", "User Comments", PropertyType.MultiLineText);
			PropertyMap.Add(UserCommentsProperty.Id, UserCommentsProperty);

			StatusProperty = new Property("status", "Status", PropertyType.Text);
			PropertyMap.Add(StatusProperty.Id, StatusProperty);

			AccessedProperty = new Property("accessed", "Accessed", PropertyType.Date);
			PropertyMap.Add(AccessedProperty.Id, AccessedProperty);

			LockDateProperty = new Property("lockDate", "LockDate", PropertyType.Date);
			PropertyMap.Add(LockDateProperty.Id, LockDateProperty);

			LockOwnerProperty = new Property("lockOwner", "LockOwner", PropertyType.People);
			PropertyMap.Add(LockOwnerProperty.Id, LockOwnerProperty);

			CurrentStateProperty = new Property("currentState", "State", PropertyType.Number);
			PropertyMap.Add(CurrentStateProperty.Id, CurrentStateProperty);

			CurrentStateNameProperty = new Property("currentStateName", "State Name", PropertyType.Text);
			PropertyMap.Add(CurrentStateNameProperty.Id, CurrentStateNameProperty);

			VersionCommentsProperty = new Property("versionComments", "Version Comments", PropertyType.Text);
			PropertyMap.Add(VersionCommentsProperty.Id, VersionCommentsProperty);

			ExpirationDateProperty = new Property("expirationDate", "Expiration Date", PropertyType.Date);
			PropertyMap.Add(ExpirationDateProperty.Id, ExpirationDateProperty);

			EffectiveDateProperty = new Property("effectiveDate", "Effective Date", PropertyType.Date);
			PropertyMap.Add(EffectiveDateProperty.Id, EffectiveDateProperty);

			ParentFolderName = new Property("parentFolderName", "Parent Folder Name", PropertyType.Text);
			PropertyMap.Add(ParentFolderName.Id, ParentFolderName);

			// This and ModifierNameProperty use repository attribute names, but both names are in
			// ExclusionList, so content values for them flow only into CreatedBy and ModifiedBy.
			CreatorNameProperty = new Property("r_creator_name", "r_creator_name", PropertyType.People);
			PropertyMap.Add(CreatorNameProperty.Id, CreatorNameProperty);

			ModifierNameProperty = new Property("r_modifier", "r_modifier", PropertyType.People);
			PropertyMap.Add(ModifierNameProperty.Id, ModifierNameProperty);

			DocumentHistory = new Property("documenthistory", "Document History", PropertyType.Json);
			PropertyMap.Add(DocumentHistory.Id, DocumentHistory);

			OriginalObjectTypeProperty = new Property("originalObjectType", "Original ObjectType", PropertyType.Text);
			PropertyMap.Add(OriginalObjectTypeProperty.Id, OriginalObjectTypeProperty);

			WebUrlProperty = new Property("weburl", "Web Url", PropertyType.MultiLineText);
			PropertyMap.Add(WebUrlProperty.Id, WebUrlProperty);

			RenditionParentObjectIdProperty = new Property("renditionParentObjectIdProperty", "Object Id of Rendition Parent", PropertyType.Text);
			PropertyMap.Add(RenditionParentObjectIdProperty.Id, RenditionParentObjectIdProperty);

			RenditionParentObjectNameProperty = new Property("renditionParentObjectNameProperty", "Object Name of Rendition Parent", PropertyType.Text);
			PropertyMap.Add(RenditionParentObjectNameProperty.Id, RenditionParentObjectNameProperty);

			RenditionParentObjectFormatProperty = new Property("renditionParentObjectFormatProperty", "Rendition Parent Format", PropertyType.Text);
			PropertyMap.Add(RenditionParentObjectFormatProperty.Id, RenditionParentObjectFormatProperty);

			IsCheckedOut = new Property("isCheckedOut", "Is Checked Out", PropertyType.YesNo);
			PropertyMap.Add(IsCheckedOut.Id, IsCheckedOut);

			// Being a MultiSelectList, this shared property collects each distinct r_object_type
			// value seen across all items into its Choices.
			ObjectTypeProperty = new Property("r_object_type", "Object Type", PropertyType.MultiSelectList);
			PropertyMap.Add(ObjectTypeProperty.Id, ObjectTypeProperty);
		}

		#endregion

		#region INTERNAL METHODS

		/// <summary>
		/// Fills PropertyMap first, because GetOrCreatePropertySet adds the static property fields
		/// to the new set and they must not be null. It then pre-creates "test_document" as a
		/// non-folder set.
		/// </summary>
		internal static void InitializePropertySets()
		{
			InitializeProperties();

			GetOrCreatePropertySet("test_document", false);
		}

		/// <summary>
		/// forFolder only matters when the set is created. A cached set is returned as is, so
		/// ("test_document", true) after initialization still yields the document set with
		/// fileSize.
		/// </summary>
		internal static PropertySet GetOrCreatePropertySet(string id, bool forFolder = true)
		{
			PropertySet set;
			if (PropertySetMap.TryGetValue(id, out set))
			{
				return set;
			}

			// The display name is the id plus " properties", e.g. "test_document properties".
			var propertySet = new PropertySet(id, id + " properties", forFolder);

			propertySet.AddProperty(TitleProperty);
			propertySet.AddProperty(CreatedProperty);
			propertySet.AddProperty(CreatedByProperty);
			propertySet.AddProperty(ModifiedProperty);
			propertySet.AddProperty(ModifiedByProperty);
			// Only non-folder sets get FileSize, because folders carry no content size.
			if (!forFolder)
			{
				propertySet.AddProperty(FileSizeProperty);
			}

			PropertySetMap.Add(id, propertySet);

			return propertySet;
		}

		/// <summary>
		/// Only the first call for a given set id adds properties to the set. Later items with the
		/// same set only record values, so an attribute that first appears on a later item gets a
		/// value but is not added to the set.
		/// </summary>
		internal static void UpdatePropertyAndPropertySet(Item item, PersistentObject content)
		{
			var set = item.PropertySet;
			var initial = !PropertySetMapInitializedMap.ContainsKey(set.Id);
			if (initial)
			{
				PropertySetMapInitializedMap.Add(set.Id, true);
			}

			// These four values come from fixed repository attributes. Those attributes are in
			// ExclusionList, so the loop below does not copy them again.
			item.AddPropertyValue(CreatedProperty, content.GetPropertyValue("r_creation_date"));
			item.AddPropertyValue(CreatedByProperty, content.GetPropertyString("r_creator_name"));
			item.AddPropertyValue(ModifiedProperty, content.GetPropertyValue("r_modify_date"));
			item.AddPropertyValue(ModifiedByProperty, content.GetPropertyString("r_modifier"));

			// Where is lazy, so the filter runs during the foreach.
			var properties = content.Properties.Where(IsNotExcluded);

			foreach (var property in properties)
			{
				var value = property.Value;
				// Known keys reuse the shared instance from PropertyMap; other keys get a new
				// Property whose type comes from the value's runtime type.
				var actualProperty = GetOrCreateProperty(property);

				if (initial)
				{
					set.AddProperty(actualProperty);
				}

				// Only properties from PropertyMap can be MultiSelectList (documentStatus and
				// r_object_type), since GetOrCreateProperty creates only YesNo, Date or Text.
				// Because those instances are shared, Choices grows across all items: two items
				// with types x and y leave both in Choices, each once.
				if (actualProperty.PropertyType == PropertyType.MultiSelectList && !actualProperty.Choices.Contains(property.Value))
				{
					actualProperty.Choices.Add(property.Value);
				}

				item.AddPropertyValue(actualProperty, value);

				// r_content_size is itself copied above as an ordinary property, usually as Text.
				// On every match, not just the first, a new fileSize Property titled "FileSize" is
				// added to the set, while the value is recorded against the shared
				// FileSizeProperty.
				if (property.Key == "r_content_size")
				{
					var newProperty = new Property("fileSize", IdToTitle("fileSize"), PropertyType.FileSize);
					set.AddProperty(newProperty);
					item.AddPropertyValue(FileSizeProperty, value);
				}
			}
		}

		#endregion

		#region PRIVATE HELPERS

		/// <summary>
		/// The comparison is ordinal and case-sensitive, unlike the dictionary lookups elsewhere in
		/// this class.
		/// </summary>
		private static bool IsNotExcluded(KeyValuePair<string, object> pair)
		{
			return !ExclusionList.Any(x => x.Equals(pair.Key));
		}

		/// <summary>
		/// The PropertyMap lookup ignores case. A null value is neither bool nor DateTime, so it
		/// yields a Text property.
		/// </summary>
		private static Property GetOrCreateProperty(KeyValuePair<string, object> property)
		{
			Property newProp;
			if (PropertyMap.TryGetValue(property.Key, out newProp))
			{
				return newProp;
			}

			var value = property.Value;

			if (value is bool)
			{
				return new Property(property.Key, IdToTitle(property.Key), PropertyType.YesNo);
			}

			if (value is DateTime)
			{
				return new Property(property.Key, IdToTitle(property.Key), PropertyType.Date);
			}
			return new Property(property.Key, IdToTitle(property.Key), PropertyType.Text);
		}

		/// <summary>
		/// Splits on underscores and spaces, drops parts of one or zero characters, and capitalizes
		/// each remaining part. For example, "r_object_type" becomes "Object Type", "fileSize"
		/// becomes "FileSize", and "a_b" becomes an empty string.
		/// </summary>
		private static string IdToTitle(string id)
		{
			var parts = id.Split(new[] { '_', ' ' });

			return string.Join(" ", parts.Where((x) => x.Length > 1).Select(FirstUpper));
		}

		/// <summary>
		/// Only the first character changes; the rest keeps its case. IdToTitle passes only parts
		/// longer than one character, so chars[0] always exists.
		/// </summary>
		private static string FirstUpper(string value)
		{
			var chars = value.ToCharArray();

			chars[0] = char.ToUpperInvariant(chars[0]);

			return new string(chars);
		}

		#endregion
	}
}
